/*
 * Drives reservations through the shared API. It covers Turna from search to ticket over v1.1
 * bearer routes, Travelist once a background job has set its API key, and refusals for another
 * client's reservation, a second issue and an Airtour booking. It also covers a supplier reply
 * lacking a message, and the background services logging failed runs. Reference, Call and Book
 * wrap Post so each test writes only the fields it sends. Call chooses the route version from
 * whether a token is given. Reply statuses are read as plain integers.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Text.Json;
using Api.Infrastracture.BackgroundServices;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Application.Services.Api;
using Application.Contracts.Application.Services.Api.SystemServices;
using Application.Contracts.Infrastructure.Api.Flights.Travelist;
using Application.DTOs.Api.Flights.Travelist.Issue.Book;
using Application.DTOs.Api.Partners;
using Domain.Models.Partners;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;
using static Tests.ApiStartTests;

namespace Tests;

[Collection("api")]
public class BookingTests
{
    /// <summary>
    /// Passenger fragment spliced into every booking body.
    /// </summary>
    private const string Passengers = "\"Passengers\":[{\"FirstName\":\"Sara\",\"LastName\":\"Ahmadi\"}]";
    private readonly ApiFactory _api;

    public BookingTests(ApiFactory api)
    {
        _api = api;
    }

    /// <summary>
    /// Searches THR to MHD with body credentials and returns the proposal reference of the one
    /// flight with this number. Single throws if none match, or if several do.
    /// </summary>
    private async Task<string> Reference(string flightNumber)
    {
        var (_, body) = await Post(_api, "/FlightSearch", "{" + Credentials + ",\"Origin\":\"THR\",\"Destination\":\"MHD\",\"DepartureDate\":\"2027-01-10\"}");
        return body.GetProperty("flights").EnumerateArray().Single(c => c.GetProperty("flightNumber").GetString() == flightNumber)
                   .GetProperty("flightProposalReference").GetString();
    }

    private async Task<JsonElement> Call(string path, string fields, string token = null, HttpStatusCode expected = HttpStatusCode.OK)
    {
        // With a token, the path gets the "/api/v1.1" prefix and the body has no credentials.
        // Without one, Call("/IssueTicket", id) posts {Username, Password, ReservationId} to
        // /IssueTicket.
        var (status, body) = await Post(_api, token == null ? path : "/api/v1.1" + path, "{" + (token == null ? Credentials + "," : "") + fields + "}", token);
        // The status is asserted before returning, so a wrong status fails here and not at a later
        // property read.
        Assert.Equal(expected, status);
        return body;
    }

    private async Task<string> Book(int providerId, string reference)
    {
        var body = await Call("/FlightBook", $"\"ProviderId\":{providerId},\"FlightProposalReference\":\"{reference}\"," + Passengers);
        return body.GetProperty("reservationId").GetString();
    }

    private static int Status(JsonElement body) => body.GetProperty("status").GetInt32();

    [Fact]
    public async Task Turna_reservation_from_search_to_ticket()
    {
        var token = await Login(_api);
        var booked = await Call("/FlightBook", $"\"ProviderId\":1,\"FlightProposalReference\":\"{await Reference("W5 1061")}\"," + Passengers, token);
        var id = $"\"ReservationId\":\"{booked.GetProperty("reservationId").GetString()}\"";
        // For this flight the booking is expected to come back as status 3 with isPriceChanged
        // true at 950000. That change is confirmed before issuing.
        Assert.Equal((3, true, 950000m), (Status(booked), booked.GetProperty("isPriceChanged").GetBoolean(), booked.GetProperty("price").GetDecimal()));

        // Confirming moves the status to 1 and keeps the price.
        var confirmed = await Call("/FlightBookWithConfirmPriceChange", id, token);
        Assert.Equal((1, 950000m), (Status(confirmed), confirmed.GetProperty("price").GetDecimal()));

        // Issuing answers 4 first; the loop below waits for it to reach 5.
        Assert.Equal(4, Status(await Call("/IssueTicket", id, token)));

        // The first retrieve uses body credentials and the later ones use the token, so both
        // routes must see the same reservation.
        var retrieved = await Call("/RetrieveRequest", id);
        // Polls at most 40 times, 500 ms apart, which is about 20 seconds, while the status stays
        // 4. Any other status ends the loop and is then checked.
        for (var i = 0; i < 40 && Status(retrieved) == 4; i++)
        {
            await Task.Delay(500);
            retrieved = await Call("/RetrieveRequest", id, token);
        }
        Assert.Equal(5, Status(retrieved));
        // The PNR starts with "T200", and the single passenger has exactly one ticket number.
        Assert.StartsWith("T200", retrieved.GetProperty("pnr").GetString());
        Assert.Single(retrieved.GetProperty("ticketNumbers").EnumerateArray());
    }

    [Fact]
    public async Task Travelist_reservation_with_the_background_updated_api_key()
    {
        var cache = _api.Services.GetRequiredService<IClientsMemoryCache>();
        // Waits up to 50 × 200 ms = 10 s for Travelist's APIKey to appear in client 1's cached
        // providers. The test goes on even if it never does.
        for (var i = 0; i < 50 && string.IsNullOrEmpty((await cache.Find(1)).ClientProviders.Single(c => c.ProviderId == 3).Provider.APIKey); i++)
        {
            await Task.Delay(200);
        }

        // The reference is passed directly, with no search first.
        var id = await Book(3, "BUY-1001");
        var issued = await Call("/IssueTicket", $"\"ReservationId\":\"{id}\"");

        // Travelist is expected to reach 5 straight from the issue call, with no intermediate 4.
        Assert.Equal(5, Status(issued));
        Assert.Equal(5, Status(await Call("/RetrieveRequest", $"\"ReservationId\":\"{id}\"")));
    }

    [Fact]
    public async Task Refusals_of_another_clients_reservation_an_unreserved_issue_and_an_airtour_booking()
    {
        var id = await Book(1, await Reference("IR 452"));
        var other = "\"Username\":\"other\",\"Password\":\"other-pass\"";

        // Client 2 tries to issue client 1's reservation and gets 400. In the interpolated string,
        // "}}" yields a single closing brace.
        var (status, _) = await Post(_api, "/IssueTicket", "{" + other + $",\"ReservationId\":\"{id}\"}}");
        Assert.Equal(HttpStatusCode.BadRequest, status);

        // The owner's first issue gives 4, and a second issue of the same reservation is refused
        // with 400.
        Assert.Equal(4, Status(await Call("/IssueTicket", $"\"ReservationId\":\"{id}\"")));
        await Call("/IssueTicket", $"\"ReservationId\":\"{id}\"", expected: HttpStatusCode.BadRequest);
        // Airtour booking is refused with 400 even with "A300", the reference its search returns.
        await Call("/FlightBook", "\"ProviderId\":2,\"FlightProposalReference\":\"A300\"," + Passengers, expected: HttpStatusCode.BadRequest);
    }

    [Fact]
    public async Task Travelist_booking_fails_on_a_reply_without_a_message()
    {
        // A separate web app on port 5102 answers POST /flight/book with {"data":{"id":7}} and no
        // message. await using stops and disposes it when the test ends.
        await using var supplier = WebApplication.Create();
        supplier.Urls.Add("http://127.0.0.1:5102");
        supplier.MapPost("/flight/book", () => new { data = new { id = 7 } });
        await supplier.StartAsync();
        using var scope = _api.Services.CreateScope();

        // Calls the rest client directly with a provider aimed at that app. The expected result is
        // HTTP 200 with IsSuccess false, so a reply without a message counts as failed even on
        // 200.
        var booking = await scope.ServiceProvider.GetRequiredService<ITravelistBookingRestClient>().SendRequest("1", new TravelistBookingRequestDTOModel(),
            new ClientProvidersDTOModel { ClientId = 1, ProviderId = 3, Provider = new ProvidersModel { URL = "http://127.0.0.1:5102" } });

        Assert.Equal((HttpStatusCode.OK, false), (booking.StatusCode, booking.IsSuccess));
    }

    /// <summary>
    /// One object stands in for both services' work and for the logger. Every run throws, and every
    /// logged exception is queued.
    /// </summary>
    private class FailingService : IVerifyRequestsService, IUpdateProvidersApiKeyService, ISystemBackgroundworkerExceptionLogger
    {
        /// <summary>
        /// Concurrent, because the two workers may log from different threads.
        /// </summary>
        public readonly ConcurrentQueue<Exception> Logged = new();
        public Task Handle() => throw new InvalidOperationException("database error");
        public Task ExecuteAsync(int? providerId) => throw new HttpRequestException("provider is down");
        public void Write(Exception ex) => Logged.Enqueue(ex);
    }

    [Fact]
    public async Task Background_services_log_a_failed_run_and_wait_before_the_next()
    {
        var failing = new FailingService();
        var services = new ServiceCollection().AddSingleton<IVerifyRequestsService>(failing).AddSingleton<IUpdateProvidersApiKeyService>(failing).BuildServiceProvider();
        var workers = new BackgroundService[] { new VerifyRequestsBackgroundService(services, failing), new UpdateProvidersAPIKeyBackgroundService(services, failing, null) };

        foreach (var worker in workers)
        {
            await worker.StartAsync(default);
        }
        // One second is enough for each worker to run once. The assert expects exactly one entry
        // per worker, so neither may run again within that second after its failure.
        await Task.Delay(1000);
        foreach (var worker in workers)
        {
            await worker.StopAsync(default);
        }

        // Sorting the messages makes the result independent of which worker logged first.
        Assert.Equal(new[] { "database error", "provider is down" }, failing.Logged.Select(c => c.Message).Order());
    }
}
