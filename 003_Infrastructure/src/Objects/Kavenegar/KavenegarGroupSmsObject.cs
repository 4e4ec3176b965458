/*
 * Holds parallel lists of receptors, senders and messages for a Kavenegar group SMS.
 */
using System.Collections.Generic;

namespace Infrastructure.Objects.Kavenegar
{
    public class KavenegarGroupSmsObject
    {
        public List<string> receptor { get; set; }
        public List<string> sender { get; set; }
        public List<string> message { get; set; }
    }
}
