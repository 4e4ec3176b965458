/*
 * Splits a reference string into the two Turna session request headers.
 */
using System.Collections.Generic;

namespace Infrastructure.Extentions
{
    public static class TurnaExtentions
    {
        /// <summary>
        /// Expects "id ^ token | rest": for "abc ^ tok | x" the id is "abc" and the token "tok"; a
        /// missing separator makes the slicing throw.
        /// </summary>
        public static List<KeyValuePair<string, string>> ToTurnaRequestHeaders(this string flightProposalReferenceEx)
        {
            return new()
            {
                new("Turna-Session-Id", flightProposalReferenceEx[..flightProposalReferenceEx.IndexOf(" ^ ")].Trim()),
                new("Turna-Session-Token", flightProposalReferenceEx.Substring(flightProposalReferenceEx.IndexOf(" ^ ") + 3, flightProposalReferenceEx.IndexOf(" | ") - flightProposalReferenceEx.IndexOf(" ^ ") - 3).Trim())
            };

        }
    }
}
