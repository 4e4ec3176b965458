/*
 * Checks the API end to end over HTTP against the shared factory. It covers both login routes,
 * password refusals on the version-1 calls, body validation, refreshing the clients cache, and
 * each memory cache loading from the seeded rows. Post and Login are public and static so that the
 * other test classes reuse them through using static. Post builds a fresh client for every call
 * and returns the status together with the parsed JSON body.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Application.MemoryCache.Shared;
using Application.Contracts.Infrastructure.Panel;
using Application.Extentions.Shared;
using Domain.Models.Partners;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Tests;

[Collection("api")]
public class ApiStartTests
{
    /// <summary>
    /// A JSON fragment without braces, so callers can splice it beside other fields, as in "{" +
    /// Credentials + ",\"Origin\":...}". Routes without the v1.1 prefix take credentials in the
    /// body, while v1.1 routes take a bearer token.
    /// </summary>
    public const string Credentials = "\"Username\":\"agency\",\"Password\":\"agency-pass\"";
    private readonly ApiFactory _api;

    public ApiStartTests(ApiFactory api)
    {
        _api = api;
    }

    public static async Task<(HttpStatusCode, JsonElement)> Post(ApiFactory api, string path, string json, string token = null)
    {
        using var client = api.CreateClient();
        // A null token leaves the Authorization header unset.
        client.DefaultRequestHeaders.Authorization = token == null ? null : new AuthenticationHeaderValue("Bearer", token);
        var response = await client.PostAsync(path, new StringContent(json, System.Text.Encoding.UTF8, "application/json"));
        var body = await response.Content.ReadAsStringAsync();
        // An empty body gives a default JsonElement. Calling GetProperty on it throws, so callers
        // read properties only where they expect a body.
        return (response.StatusCode, body.Length == 0 ? default : JsonDocument.Parse(body).RootElement);
    }

    public static async Task<string> Login(ApiFactory api)
    {
        var (_, body) = await Post(api, "/Authentication", "{" + Credentials + "}");
        // Throws when the reply has no "token", so a failed login fails the calling test at once.
        return body.GetProperty("token").GetString();
    }

    /// <summary>
    /// The unprefixed and /api/v1 paths are both exercised. A wrong password, or the unknown access
    /// key "key-9", must give 401.
    /// </summary>
    [Theory]
    [InlineData("/Authentication", "{" + Credentials + "}", HttpStatusCode.OK)]
    [InlineData("/api/v1/Authentication", "{\"Username\":\"agency\",\"Password\":\"wrong\"}", HttpStatusCode.Unauthorized)]
    [InlineData("/AuthenticationWithAccessKey", "{\"AccessKey\":\"key-1\"}", HttpStatusCode.OK)]
    [InlineData("/api/v1/AuthenticationWithAccessKey", "{\"AccessKey\":\"key-9\"}", HttpStatusCode.Unauthorized)]
    public async Task Login_gives_a_token_or_refuses_with_a_SysResult(string path, string json, HttpStatusCode expected)
    {
        var (status, body) = await Post(_api, path, json);

        Assert.Equal(expected, status);
        if (expected == HttpStatusCode.OK)
        {
            // Only the shape is checked: three dot-separated parts, as in a JWT.
            Assert.Equal(3, body.GetProperty("token").GetString().Split('.').Length);
        }
        else
        {
            // Refusals still carry a JSON body, and its isSuccess is false.
            Assert.False(body.GetProperty("isSuccess").GetBoolean());
        }
    }

    [Theory]
    [InlineData("/FlightSearch", "\"Origin\":\"THR\",\"Destination\":\"MHD\",\"DepartureDate\":\"2027-01-10\"")]
    [InlineData("/FlightBook", "\"ProviderId\":1,\"FlightProposalReference\":\"a ^ b | T100\",\"Passengers\":[{\"FirstName\":\"A\",\"LastName\":\"B\"}]")]
    public async Task V1_calls_refuse_a_wrong_password(string path, string fields)
    {
        // Every other field is valid, so the 401 comes from the password alone, on both the search
        // and the booking route.
        var (status, _) = await Post(_api, path, "{\"Username\":\"agency\",\"Password\":\"wrong\"," + fields + "}");

        Assert.Equal(HttpStatusCode.Unauthorized, status);
    }

    [Fact]
    public async Task A_body_with_an_empty_required_field_is_refused()
    {
        // Origin is present but empty, and the test expects 400 rather than an attempted search.
        var (status, body) = await Post(_api, "/FlightSearch", "{" + Credentials + ",\"Origin\":\"\",\"Destination\":\"MHD\",\"DepartureDate\":\"2027-01-10\"}");

        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.False(body.GetProperty("isSuccess").GetBoolean());
    }

    [Fact]
    public async Task UpdateClient_refreshes_the_clients_cache_and_refuses_an_expired_hash()
    {
        // Resolved from the running app's provider. GetAll loads the cache now, so the client
        // added next is not in it.
        var cache = _api.Services.GetRequiredService<IClientsMemoryCache>();
        await cache.GetAll();
        using (var db = _api.NewDbContext())
        {
            // Written straight to the database, bypassing the app, so only a refresh can make it
            // visible. Id 3 is free because Seed uses 1 and 2.
            db.Add(new ClientsModel { Id = 3, Name = "New agency", APIUsername = "new", APIPasswordHash = MD5Encryption.HashMD5("new-pass"), CurrencyId = 1 });
            db.SaveChanges();
        }
        // Before the refresh, looking up "new" is expected to throw, which shows the cache still
        // holds the older list.
        await Assert.ThrowsAnyAsync<Exception>(() => cache.GetClientId("new", "new-pass"));

        using (var scope = _api.Services.CreateScope())
        {
            // Resolved inside a scope so that its scoped dependencies can be created. It must
            // return true for the refresh to count.
            Assert.True(await scope.ServiceProvider.GetRequiredService<IUpdateClientParametersRestClient>().SendRequestToServer());
        }

        // After the refresh, client 3 resolves from its username and password.
        Assert.Equal(3, await cache.GetClientId("new", "new-pass"));
        // The hash holds a Unix time five seconds in the past, encrypted with
        // EncriptWithDESAlgoritm. UpdateClient is expected to reject it with 500 and isSuccess
        // false, so an accepted hash has to be newer than that.
        var expired = DateTime.UtcNow.AddSeconds(-5).ToUnixDateTime().ToString().EncriptWithDESAlgoritm(false);
        var (status, body) = await Post(_api, "/UpdateClient", JsonSerializer.Serialize(new { HashId = expired }));
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.False(body.GetProperty("isSuccess").GetBoolean());
    }

    [Fact]
    public async Task Memory_caches_load_through_their_queries()
    {
        var services = _api.Services;

        var client = await services.GetRequiredService<IClientsMemoryCache>().Find(1);
        // Ordering by ProviderId (1, 2, 3) matches the seed order, and each link carries its
        // loaded Provider row.
        Assert.Equal(new[] { "Turna", "Airtour", "Travelist" }, client.ClientProviders.OrderBy(c => c.ProviderId).Select(c => c.Provider.Name));
        Assert.Equal("IRR", (await services.GetRequiredService<ICurrenciesMemoryCache>().Find(Domain.Enums.CurrencyType.IRR)).Code);
        // Lowercase "ika" finds airport IKA, and the result carries its city's code and id (THR,
        // 1).
        var airport = await services.GetRequiredService<IAirportsMemoryCache>().Find("ika");
        Assert.Equal(("THR", 1), (airport.CityCode, airport.CityId));
        // Each rule cache holds exactly the one default row that Seed added.
        Assert.Single(await services.GetRequiredService<IFlightSearchRulesMemoryCache>().GetAll());
        Assert.Single(await services.GetRequiredService<IFlightFareRulesMemoryCache>().GetAll());
        Assert.Single(await services.GetRequiredService<IFlightSearchOutputRulesMemoryCache>().GetAll());
        Assert.Single(await services.GetRequiredService<ICurrencyExchangeRateRulesMemoryCache>().GetAll());
    }
}
