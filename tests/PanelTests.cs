/*
 * Runs the panel's queries through MediatR on services from panel::Panel.PanelServices.Build.
 * xUnit builds a new instance for every test, so each test gets its own seeded SQLite file with
 * five extra request rows, and its own provider, disposed afterwards. It checks the dashboard
 * counts, the airline filters, provider grouping, Sepehr's active routes and delivery of an email.
 * The extern alias keeps the panel assembly's Panel namespace apart from identically named types.
 */
extern alias panel;

using System.Globalization;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Panel.VairableDefinitions;
using Application.Enums.Panel;
using Application.Objects.Shared;
using Application.UseCases.Panel.Partners.Providers.Queries;
using Application.UseCases.Panel.System.Dashboard.Queries;
using Application.UseCases.Panel.VairableDefinitions.ActiveRoutes.Queries;
using Application.UseCases.Panel.VairableDefinitions.Airlines.Queries;
using Domain.Models.Bookings;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Persistence;
using Xunit;

namespace Tests;

/// <summary>
/// The panel's calls through MediatR, with the services built as the example builds them, over a database of
/// their own.
/// </summary>
public class PanelTests : IDisposable
{
    /// <summary>
    /// Defaults to port 2526 when SMTP_PORT is unset.
    /// </summary>
    private static readonly string SmtpPort = Environment.GetEnvironmentVariable("SMTP_PORT") ?? "2526";
    private readonly ServiceProvider _services;
    private readonly IServiceScope _scope;
    private readonly IMediator _mediator;

    public PanelTests()
    {
        var connectionString = $"Data Source={Path.Combine(Path.GetTempPath(), $"panel-{Guid.NewGuid():N}.db")}";
        using (var db = new ApplicationDbContext(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(connectionString).Options))
        {
            db.Database.EnsureCreated();
            ApiFactory.Seed(db, ApiFactory.SuppliersUrl);
            // Pairs are (ClientId, RequestStatusTypeId). Client 1 gets statuses 1, 4 and 5, and
            // client 2 gets 2 and 6. The dashboard test reads its counts from these rows.
            foreach (var (clientId, status) in new[] { (1, 1), (1, 4), (1, 5), (2, 2), (2, 6) })
            {
                db.Add(new RequestsModel { ClientId = clientId, ProviderId = 1, RequestStatusTypeId = status, RegDateTime = DateTime.UtcNow });
            }
            db.SaveChanges();
        }

        _services = panel::Panel.PanelServices.Build(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:Default"] = connectionString,
            ["AppConfig:emailAddress"] = "panel@localhost",
            ["AppConfig:emailHost"] = "localhost",
            ["AppConfig:emailPort"] = SmtpPort
        }).Build());
        // One scope serves the whole test, and Dispose releases it before the provider.
        _scope = _services.CreateScope();
        _mediator = _scope.ServiceProvider.GetRequiredService<IMediator>();
    }

    public void Dispose()
    {
        _scope.Dispose();
        _services.Dispose();
    }

    [Fact]
    public async Task Dashboard_for_an_admin_and_for_a_clients_user()
    {
        // Invariant culture fixes the credit format, so 1234567.5 reads "1,234,567.50".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        var admin = (await _mediator.Send(new GetDashboardQuery { userId = 1, userGroup = UserGroup.Admin })).Value;
        var user = (await _mediator.Send(new GetDashboardQuery { userId = 2, userGroup = UserGroup.Client })).Value;

        // The admin has no client, so name and credit are "-", while each of the five counts is 1.
        Assert.Equal(("-", "-", 1, 1, 1, 1, 1), (admin.ClientName, admin.ClientCreditAmount, admin.ReserveSucceedCount, admin.ReserveCancelledCount, admin.IssueSucceedCount, admin.IssueQueuedCount, admin.IssueFailedCount));
        // User 2 belongs to client 1, so it sees that client's name and credit. The currency shows
        // as its symbol followed by its code in parentheses.
        Assert.Equal(("Sample agency", "1,234,567.50", "﷼ (IRR)", 1, 0, 0, 0, 0), (user.ClientName, user.ClientCreditAmount, user.ClientCurrencyExpr, user.ReserveSucceedCount, user.ReserveCancelledCount, user.IssueSucceedCount, user.IssueQueuedCount, user.IssueFailedCount));
        // Expects a word, a day number, a word and a year from 1400 to 1499.
        Assert.Matches(@"^\w+ \d+ \w+ 14\d\d$", user.CurrSolarDate);
    }

    /// <summary>
    /// -1 means no filter on status or country. Status 0 keeps inactive airlines and 1 keeps active
    /// ones, and country 2 leaves only TK. "Mahan" matches W5 by name.
    /// </summary>
    [Theory]
    [InlineData(-1, -1, null, "IR,W5,TK")]
    [InlineData(0, -1, null, "TK")]
    [InlineData(1, -1, null, "IR,W5")]
    [InlineData(-1, 2, null, "TK")]
    [InlineData(-1, -1, "Mahan", "W5")]
    public async Task Airlines_list_filters(int status, int countryId, string searchValue, string codes)
    {
        var result = await _mediator.Send(new GetAirlinesListQuery { airlinesRequestFilters = new AirlinesRequestFilters { Status = status, CountryId = countryId, SearchValue = searchValue } });

        Assert.Equal(codes, string.Join(",", ((IEnumerable<AirlinesDTOModel>)result.Value).Select(c => c.Code)));
    }

    [Theory]
    [InlineData(false, "Turna:Turna|Airtour:Airtour|Travelist:Travelist|Sepehr:Sepehr")]
    [InlineData(true, "Turna:Turna|Airtour:Airtour|Sepehr:Sepehr")]
    public async Task Providers_grouped_by_type(bool excludeMultiCurrency, string groups)
    {
        // Each seeded provider has its own ProviderTypeId, so each forms a group of one named
        // after it. Excluding multi-currency providers drops Travelist.
        var result = await _mediator.Send(new GetProvidersForComboBoxQuery { IsExcludeMultiCurrencyProvider = excludeMultiCurrency });

        Assert.Equal(groups, string.Join("|", result.Value.Select(g => g.Text + ":" + string.Join(",", g.Items.Select(c => c.Text)))));
    }

    [Fact]
    public async Task Active_routes_are_city_pairs_without_unknown_airports()
    {
        // Provider 4 is the only seeded provider with HasActiveRouteSync. Its routes are expected
        // to reduce to one city pair, City_1 to City_3, while provider 1 reports no route sync.
        var info = await _mediator.Send(new GetProviderInfoForActiveRoutesQuery { ProviderId = 4 });
        var routes = await _mediator.Send(new SepehrGetActiveRoutesQuery { ProviderInfoForActiveRoutes = info });

        Assert.True(info.HasActiveRouteSync);
        Assert.Equal(new[] { "City_1>City_3" }, routes.Select(c => c.Origin + ">" + c.Destination));
        Assert.False((await _mediator.Send(new GetProviderInfoForActiveRoutesQuery { ProviderId = 1 })).HasActiveRouteSync);
    }

    [Fact]
    public async Task Email_reaches_the_smtp_server()
    {
        var subject = "Report " + Guid.NewGuid();

        // Sends through the SMTP server configured in the constructor. Success is checked both in
        // the result and by finding the unique subject in a file under the maildir's "new" folder.
        var result = await _scope.ServiceProvider.GetRequiredService<IEmailService>().Send(new EmailSettingObject { Receiver = "admin@localhost", Subject = subject, Message = "Body" });

        Assert.True(result.IsSuccess);
        var mailDir = Path.Combine(Environment.GetEnvironmentVariable("SMTP_MAILDIR") ?? "/tmp/smtp/mail", "new");
        Assert.Contains(Directory.GetFiles(mailDir), f => File.ReadAllText(f).Contains(subject));
    }
}
