/*
 * Starts the whole application on a real Kestrel port against a new SQLite file, which the
 * constructor creates and seeds before the server starts. ApiCollection shares one ApiFactory
 * across every test class marked [Collection("api")]. Those classes therefore run one after
 * another against the same server and database, and rows one test adds stay visible to the others.
 * NewDbContext opens extra contexts on the same file for tests that write directly. Seed is public
 * and static so PanelTests can fill its own database the same way.
 */
using Application.Extentions.Shared;
using Domain.Models.Partners;
using Domain.Models.VairableDefinitions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Persistence;
using Xunit;

namespace Tests;

/// <summary>
/// The real Program on a real port (UpdateClientParametersRestClient calls it over HTTP), over a new SQLite
/// file seeded before the start, so the background services find the providers. The suppliers' stand-in
/// must run at SUPPLIERS_URL (tests/run.sh starts it).
/// </summary>
public class ApiFactory : WebApplicationFactory<Program>
{
    public static readonly string SuppliersUrl = Environment.GetEnvironmentVariable("SUPPLIERS_URL") ?? "http://127.0.0.1:5100";
    public readonly string Url = "http://localhost:" + (Environment.GetEnvironmentVariable("API_TEST_PORT") ?? "5055");
    /// <summary>
    /// A new GUID per factory gives each run its own file in the temp folder, so no earlier run's
    /// rows are found in it.
    /// </summary>
    public readonly string ConnectionString = $"Data Source={Path.Combine(Path.GetTempPath(), $"flights-{Guid.NewGuid():N}.db")}";

    public ApiFactory()
    {
        using (var db = NewDbContext())
        {
            // EnsureCreated builds the schema straight from the model, with no migrations. It must
            // run before Seed, and Seed's SaveChanges completes before StartServer is reached.
            db.Database.EnsureCreated();
            Seed(db, SuppliersUrl);
        }

        // Passing a port makes the factory listen on a real socket instead of the in-memory test
        // server. The port is parsed back out of Url so the two never disagree.
        UseKestrel(new Uri(Url).Port);
        // Started eagerly, so the host is already running before any test asks for a client or for
        // Services.
        StartServer();
    }

    /// <summary>
    /// Each call returns a new context that the caller must dispose. It shares only the database
    /// file with the app, not the app's tracked entities or caches.
    /// </summary>
    public ApplicationDbContext NewDbContext() => new(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(ConnectionString).Options);

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // These keys override the app's own configuration, pointing it at this file and at this
        // server's address.
        builder.UseSetting("ConnectionStrings:Default", ConnectionString);
        builder.UseSetting("AppConfig:webServiceUrl", Url);
    }

    /// <summary>
    /// Client 1 books through Turna, Airtour and Travelist; client 2 through Turna alone. User 1 is an admin,
    /// user 2 belongs to client 1.
    /// </summary>
    public static void Seed(ApplicationDbContext db, string suppliersUrl)
    {
        // Ids are set explicitly so that tests can name them, such as client 1 or provider 3.
        // Provider 4 (Sepehr) is linked to no client and is the only one with HasActiveRouteSync,
        // Travelist is the only multi-currency provider, and TK is the only inactive airline.
        // Passwords are stored through HashMD5, so tests send the plain text "agency-pass". Each
        // of the four rule tables gets exactly one default row.
        db.Add(new CurrenciesModel { Id = 1, Code = "IRR", Symbol = "﷼" });
        db.AddRange(new CountriesModel { Id = 1, Name = "Iran" }, new CountriesModel { Id = 2, Name = "Turkey" });
        db.AddRange(new CitiesModel { Id = 1, Code = "THR" }, new CitiesModel { Id = 2, Code = "MHD" }, new CitiesModel { Id = 3, Code = "KIH" });
        db.AddRange(new AirportsModel { Code = "THR", CityId = 1 }, new AirportsModel { Code = "IKA", CityId = 1 },
                    new AirportsModel { Code = "MHD", CityId = 2 }, new AirportsModel { Code = "KIH", CityId = 3 });
        db.AddRange(new AirlinesModel { Code = "IR", Name = "Iran Air", IsActive = true, CountryId = 1 },
                    new AirlinesModel { Code = "W5", Name = "Mahan Air", IsActive = true, CountryId = 1 },
                    new AirlinesModel { Code = "TK", Name = "Turkish Airlines", IsActive = false, CountryId = 2 });
        db.AddRange(new ProvidersModel { Id = 1, Name = "Turna", ProviderTypeId = 1, URL = suppliersUrl + "/turna", IsActive = true },
                    new ProvidersModel { Id = 2, Name = "Airtour", ProviderTypeId = 2, URL = suppliersUrl + "/airtour", Username = "agent", Password = "agent-pass", IsActive = true },
                    new ProvidersModel { Id = 3, Name = "Travelist", ProviderTypeId = 3, URL = suppliersUrl + "/travelist", Username = "agent", Password = "agent-pass", IsActive = true, IsMultiCurrency = true },
                    new ProvidersModel { Id = 4, Name = "Sepehr", ProviderTypeId = 4, URL = suppliersUrl + "/sepehr", Username = "agent", Password = "agent-pass", IsActive = true, HasActiveRouteSync = true });
        db.AddRange(new ClientsModel { Id = 1, Name = "Sample agency", APIUsername = "agency", APIPasswordHash = MD5Encryption.HashMD5("agency-pass"), APIAccessKey = "key-1", CreditAmount = 1234567.5m, CurrencyId = 1 },
                    new ClientsModel { Id = 2, Name = "Other agency", APIUsername = "other", APIPasswordHash = MD5Encryption.HashMD5("other-pass"), APIAccessKey = "key-2", CurrencyId = 1 });
        db.AddRange(new ClientProvidersModel { ClientId = 1, ProviderId = 1 }, new ClientProvidersModel { ClientId = 1, ProviderId = 2 },
                    new ClientProvidersModel { ClientId = 1, ProviderId = 3 }, new ClientProvidersModel { ClientId = 2, ProviderId = 1 });
        db.AddRange(new UsersModel { Id = 1 }, new UsersModel { Id = 2, ClientId = 1 });
        db.AddRange(new FlightSearchRulesModel(), new FlightFareRulesModel(), new FlightSearchOutputRulesModel(), new CurrencyExchangeRateRulesModel());
        db.SaveChanges();
    }
}

/// <summary>
/// The name "api" is what each test class's [Collection] attribute uses to receive this shared
/// factory.
/// </summary>
[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFactory>
{
}
