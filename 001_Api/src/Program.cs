/*
 * Builds and starts the web host. It loads NLog settings and registers the application,
 * infrastructure and persistence services, a memory cache and two hosted background services. It
 * then sets up versioned controllers, Swagger for two API versions and JWT bearer authentication.
 * After building, it makes sure the database exists, installs an exception handler that answers
 * with a SysResult body, and maps the controllers.
 */
using System.Text;
using Api.Infrastracture.BackgroundServices;
using Application;
using Application.Exceptions.Api;
using Application.Objects.Panel;
using Application.Objects.Shared;
using Asp.Versioning;
using Infrastructure;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OpenApi;
using NLog;
using Persistence;

var builder = WebApplication.CreateBuilder(args);

// The NLog file is read from the output folder, not the working directory, so nlog.config has to
// sit beside the binaries.
LogManager.Setup().LoadConfigurationFromFile(Path.Combine(AppContext.BaseDirectory, "nlog.config"));

builder.Services.Configure<AppConfig>(builder.Configuration.GetSection("AppConfig"));
builder.Services.ConfigureApplicationServices(typeof(Program).Assembly, typeof(InfrastructureServicesRegistration).Assembly);
builder.Services.ConfigureInfrastructureServices(builder.Configuration);
builder.Services.ConfigurePersistenceServices(builder.Configuration);
builder.Services.AddMemoryCache();
builder.Services.AddHttpContextAccessor();
builder.Services.AddHostedService<VerifyRequestsBackgroundService>();
builder.Services.AddHostedService<UpdateProvidersAPIKeyBackgroundService>();

// ModelValidatorAsync, not the framework's filter, refuses an invalid body.
builder.Services.AddControllers().ConfigureApiBehaviorOptions(options => options.SuppressModelStateInvalidFilter = true);
builder.Services.AddApiVersioning(options =>
{
    options.DefaultApiVersion = new ApiVersion(1, 0);
    // A request that names no version is served as version 1.0.
    options.AssumeDefaultVersionWhenUnspecified = true;
}).AddMvc().AddApiExplorer(options =>
{
    // 'v'VVV renders version 1.0 as v1 and 1.1 as v1.1, which matches the two SwaggerDoc names and
    // the two endpoints listed for the UI.
    options.GroupNameFormat = "'v'VVV";
    options.SubstituteApiVersionInUrl = true;
});
builder.Services.AddSwaggerGen(options =>
{
    options.EnableAnnotations();
    options.SwaggerDoc("v1", new OpenApiInfo { Title = "Flight API", Version = "1" });
    options.SwaggerDoc("v1.1", new OpenApiInfo { Title = "Flight API", Version = "1.1" });
});

builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    // Tokens are checked against the signing key built from the ASCII bytes of
    // AppConfig:jwtTokenKey, while issuer and audience are not checked at all.
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuerSigningKey = true,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(builder.Configuration["AppConfig:jwtTokenKey"])),
        ValidateIssuer = false,
        ValidateAudience = false
    };
});

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the database and schema from the model only when the database is
    // missing; an existing database is left as it is.
    scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();
}

// Registered before the other middleware so it catches exceptions thrown by every later middleware
// and controller.
app.UseExceptionHandler(handler => handler.Run(async context =>
{
    var exception = context.Features.Get<IExceptionHandlerFeature>()?.Error;
    // Only these two exception types get client-error codes; every other exception, and a missing
    // error feature, yields 500.
    context.Response.StatusCode = exception switch
    {
        UnauthorizedException => StatusCodes.Status401Unauthorized,
        InvalidInputParametersException => StatusCodes.Status400BadRequest,
        _ => StatusCodes.Status500InternalServerError
    };
    await context.Response.WriteAsJsonAsync(new SysResult { IsSuccess = false, Message = exception?.Message });
}));

app.UseSwagger();
app.UseSwaggerUI(options =>
{
    options.SwaggerEndpoint("/swagger/v1/swagger.json", "v1");
    options.SwaggerEndpoint("/swagger/v1.1/swagger.json", "v1.1");
});
// Authentication has to run before authorization so the user is known when policies are checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();

public partial class Program
{
}
