/*
 * Maps the domain models to tables through one DbSet each. OnModelCreating configures the
 * client-to-links relationship and seeds the two lookup tables. The seeded Ids are set by hand and
 * never generated, so they are the same in every database built from this model.
 */
using Domain.Models.Bookings;
using Domain.Models.ConstDefinitions;
using Domain.Models.Partners;
using Domain.Models.VairableDefinitions;
using Microsoft.EntityFrameworkCore;

namespace Persistence;

public class ApplicationDbContext : DbContext
{
    public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
    {
    }

    public DbSet<ProviderTypesModel> ProviderTypes { get; set; }
    public DbSet<ProvidersModel> Providers { get; set; }
    public DbSet<ClientsModel> Clients { get; set; }
    public DbSet<ClientProvidersModel> ClientProviders { get; set; }
    public DbSet<UsersModel> Users { get; set; }
    public DbSet<CurrenciesModel> Currencies { get; set; }
    public DbSet<CountriesModel> Countries { get; set; }
    public DbSet<CitiesModel> Cities { get; set; }
    public DbSet<AirportsModel> Airports { get; set; }
    public DbSet<AirlinesModel> Airlines { get; set; }
    public DbSet<RequestsModel> Requests { get; set; }
    public DbSet<RequestStatusTypesModel> RequestStatusTypes { get; set; }
    public DbSet<FlightSearchRulesModel> FlightSearchRules { get; set; }
    public DbSet<FlightFareRulesModel> FlightFareRules { get; set; }
    public DbSet<FlightSearchOutputRulesModel> FlightSearchOutputRules { get; set; }
    public DbSet<CurrencyExchangeRateRulesModel> CurrencyExchangeRateRules { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Clients own their ClientProviders through ClientId. WithOne() takes no argument, so no
        // navigation from a link back to its client is configured here.
        modelBuilder.Entity<ClientsModel>().HasMany(c => c.ClientProviders).WithOne().HasForeignKey(c => c.ClientId);

        // The reference rows: one for each ProviderType and each request status the code sets.
        modelBuilder.Entity<ProviderTypesModel>().Property(c => c.Id).ValueGeneratedNever();
        // HasData rows go into migrations, so changing or removing a row here makes the next
        // migration update or delete it in the database. Only type 4 is seeded with
        // IsSupportActiveRouteSync set to true.
        modelBuilder.Entity<ProviderTypesModel>().HasData(
            new ProviderTypesModel { Id = 1, Name = "Turna", IsSupportActiveRouteSync = false },
            new ProviderTypesModel { Id = 2, Name = "Airtour", IsSupportActiveRouteSync = false },
            new ProviderTypesModel { Id = 3, Name = "Travelist", IsSupportActiveRouteSync = false },
            new ProviderTypesModel { Id = 4, Name = "Sepehr", IsSupportActiveRouteSync = true });

        // Ids are given rather than generated, as for the provider types, so ids 1 to 6 stay the
        // same in every database.
        modelBuilder.Entity<RequestStatusTypesModel>().Property(c => c.Id).ValueGeneratedNever();
        modelBuilder.Entity<RequestStatusTypesModel>().HasData(
            new RequestStatusTypesModel { Id = 1, Name = "Reserve succeeded" },
            new RequestStatusTypesModel { Id = 2, Name = "Reserve cancelled" },
            new RequestStatusTypesModel { Id = 3, Name = "Reserve price changed" },
            new RequestStatusTypesModel { Id = 4, Name = "Issue queued" },
            new RequestStatusTypesModel { Id = 5, Name = "Issue succeeded" },
            new RequestStatusTypesModel { Id = 6, Name = "Issue failed" });
    }
}
