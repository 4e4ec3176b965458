/*
 * Covers flight search over all three route versions, a route with no flights, and a tampered
 * bearer token. It also checks that the Turna and Airtour search clients report a failed reply and
 * write it to the error logger. Flights come from the suppliers' server at SUPPLIERS_URL, through
 * the shared factory.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Infrastructure.Api.Flights.Airtour;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Airtour.Search.Air_Available;
using Application.DTOs.Api.Flights.Turna.FlightSearch;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Models.Partners;
using Infrastructure.WebServices.Api.FlightServices.Airtour;
using Infrastructure.WebServices.Api.FlightServices.Turna;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static Tests.ApiStartTests;

namespace Tests;

[Collection("api")]
public class FlightSearchTests
{
    /// <summary>
    /// Same route and date as in BookingTests, so both test classes see the same flights.
    /// </summary>
    private const string Route = "\"Origin\":\"THR\",\"Destination\":\"MHD\",\"DepartureDate\":\"2027-01-10\"";
    private readonly ApiFactory _api;

    public FlightSearchTests(ApiFactory api)
    {
        _api = api;
    }

    [Theory]
    [InlineData("/FlightSearch")]
    [InlineData("/api/v1/FlightSearch")]
    [InlineData("/api/v1.1/FlightSearch")]
    public async Task Search_returns_the_flights_of_both_suppliers(string path)
    {
        // Only the v1.1 path gets a token; the others send credentials in the body.
        var token = path.Contains("1.1") ? await Login(_api) : null;
        var (status, body) = await Post(_api, path, "{" + (token == null ? Credentials + "," : "") + Route + "}", token);

        Assert.Equal(HttpStatusCode.OK, status);
        var flights = body.GetProperty("flights").EnumerateArray().ToList();
        // Sorting removes any dependence on the order in which suppliers answer.
        Assert.Equal(new[] { "EP 3101", "IR 452", "W5 1061" }, flights.Select(c => c.GetProperty("flightNumber").GetString()).Order());
        var turna = flights.First(c => c.GetProperty("providerId").GetInt32() == 1).GetProperty("flightProposalReference").GetString();
        // A Turna reference has the form "word ^ word | T<digits>", the same form as "a ^ b |
        // T100" in ApiStartTests.
        Assert.Matches(@"^\w+ \^ \w+ \| T\d+$", turna);
        // Airtour returns exactly one flight, with reference "A300".
        Assert.Equal("A300", flights.Single(c => c.GetProperty("providerId").GetInt32() == 2).GetProperty("flightProposalReference").GetString());
    }

    [Fact]
    public async Task A_route_with_no_flights_gives_an_empty_list()
    {
        // MHD to KIH has no flights, and the reply is 200 with an empty array rather than an
        // error.
        var (status, body) = await Post(_api, "/FlightSearch", "{" + Credentials + ",\"Origin\":\"MHD\",\"Destination\":\"KIH\",\"DepartureDate\":\"2027-01-10\"}");

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(0, body.GetProperty("flights").GetArrayLength());
    }

    [Fact]
    public async Task A_wrong_bearer_token_is_refused()
    {
        var token = await Login(_api);

        // Replacing the last two characters alters the token's final, signature part, so it must
        // be refused with 401.
        var (status, _) = await Post(_api, "/api/v1.1/FlightSearch", "{" + Route + "}", token[..^2] + "xx");

        Assert.Equal(HttpStatusCode.Unauthorized, status);
    }

    /// <summary>
    /// Records only the error text of each failed reply, so the test can count them.
    /// </summary>
    private class ErrorLog : IProviderSearchErrorLogger
    {
        public readonly List<string> Errors = new();
        public void Write(ApiRequest request, string errorResponse, ClientProvidersDTOModel clientProvider) => Errors.Add(errorResponse);
    }

    [Fact]
    public async Task Search_clients_fail_and_log_a_failed_reply()
    {
        using var scope = _api.Services.CreateScope();
        var http = scope.ServiceProvider.GetRequiredService<IHttpRestClient>();
        var log = new ErrorLog();
        // Builds client 1's link to a provider at the given path. Both calls use ProviderId 2, and
        // only the URL and password differ.
        ClientProvidersDTOModel Provider(string path, string password) => new() { ClientId = 1, ProviderId = 2, Provider = new ProvidersModel { URL = ApiFactory.SuppliersUrl + path, Username = "agent", Password = password } };

        // Airtour gets a wrong password and is expected to answer 401. Turna is aimed at
        // "/nowhere", which the suppliers' server does not serve, and is expected to get 404.
        var airtour = await new AirtourSearchRestClient(http, log).SendRequest(Provider("/airtour", "wrong"),
            new AirtourFlightSearchRequestDTOModel { Username = "agent", Password = "wrong", Origin = "THR", Destination = "MHD", DepartureDate = "2027-01-10" }, 5000);
        var turna = await new TurnaSearchRestClient(http, log).SendRequest(Provider("/nowhere", ""),
            new TurnaFlightSearchRequestDTOModel { Origin = "THR", Destination = "MHD", DepartureDate = "2027-01-10" }, 5000);

        Assert.False(airtour.IsSuccess);
        Assert.Equal(HttpStatusCode.Unauthorized, airtour.StatusCode);
        Assert.False(turna.IsSuccess);
        Assert.Equal(HttpStatusCode.NotFound, turna.StatusCode);
        // One entry per failed reply, two in all.
        Assert.Equal(2, log.Errors.Count);
    }
}
