// The library's example: it does the admin panel's part (the panel is not in this project). It builds the
// services as the panel does, makes each panel call against the API's database and prints what each returns.
// Run from the repository root while the API (for UpdateClient), the suppliers' stand-in (for the Sepehr
// routes) and an SMTP server (for the email) run; the settings are in appsettings.json beside it.
using System.Text.Encodings.Web;
using System.Text.Json;
using Application.Contracts.Infrastructure.Panel;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Panel.Partners;
using Application.DTOs.Panel.VairableDefinitions;
using Application.Enums.Panel;
using Application.Objects.Shared;
using Application.UseCases.Panel.Partners.Providers.Queries;
using Application.UseCases.Panel.Partners.ProviderTypes.Queries;
using Application.UseCases.Panel.System.Dashboard.Queries;
using Application.UseCases.Panel.VairableDefinitions.ActiveRoutes.Queries;
using Application.UseCases.Panel.VairableDefinitions.Airlines.Queries;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Panel;

var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
                                              .AddEnvironmentVariables().AddCommandLine(args).Build();
using var services = PanelServices.Build(configuration);
using var scope = services.CreateScope();
var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
var jsonOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
void Print(string call, object value) => Console.WriteLine($"{call}:\n{JsonSerializer.Serialize(value, jsonOptions)}\n");

Print("Provider types", await mediator.Send(new GetProviderTypesForComboBoxQuery()));
Print("Providers by type, without multi-currency ones", await mediator.Send(new GetProvidersForComboBoxQuery { IsExcludeMultiCurrencyProvider = true }));
Print("Providers for flight search", await mediator.Send(new GetProvidersForFlightSearchQuery()));
var providers = await mediator.Send(new GetProvidersListQuery());
Print("Providers", providers);
var sepehr = ((List<ProvidersDTOModel>)providers.Value).FirstOrDefault(c => c.ProviderTypeId == (int)Domain.Enums.ProviderType.Sepehr);
Print("Provider", await mediator.Send(new GetProvidersQuery { Id = sepehr?.Id ?? 1 }));
if (sepehr != null)
{
    var info = await mediator.Send(new GetProviderInfoForActiveRoutesQuery { ProviderId = sepehr.Id });
    Print("Sepehr provider for active routes", info);
    Print("Sepehr active routes", await mediator.Send(new SepehrGetActiveRoutesQuery { ProviderInfoForActiveRoutes = info }));
}

// The result holds a query, which runs here, where it is enumerated.
var airlines = ((IEnumerable<AirlinesDTOModel>)(await mediator.Send(new GetAirlinesListQuery { airlinesRequestFilters = new AirlinesRequestFilters { Status = 1 } })).Value).ToList();
Print("Active airlines", airlines);
Print("Dashboard of an admin", await mediator.Send(new GetDashboardQuery { userId = configuration.GetValue("Panel:UserId", 1), userGroup = UserGroup.Admin }));

var excel = scope.ServiceProvider.GetRequiredService<IConvertDTOModelToExcel>()
                 .GenerateExcel(LanguageDirection.Rtl, airlines);
File.WriteAllBytes(excel.FileName, excel.FileContent);
Print("Airlines as Excel", new { excel.FileName, Bytes = excel.FileContent.Length });
Print("Email", await scope.ServiceProvider.GetRequiredService<IEmailService>().Send(new EmailSettingObject
{
    Receiver = configuration["Panel:EmailReceiver"],
    Subject = "Panel example",
    Message = "Sent by the panel example."
}));
Print("UpdateClient", await scope.ServiceProvider.GetRequiredService<IUpdateClientParametersRestClient>().SendRequestToServer());
