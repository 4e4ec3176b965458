// Stand-in for the suppliers' APIs that the rest clients in 003_Infrastructure call: Turna (search,
// allocate, reserve, checkout, makebalancepayment, getBasket), Airtour (Air_Available), Travelist
// (user/login, flight/check, flight/book) and Sepehr (GetActiveRoutes). It is not any supplier's code.
// Flights come from flights.json beside it; sessions, baskets, offers and tokens live in memory.
// A flight whose CurrentPrice differs from its quoted Price makes its first reserve report IsPriceChanged.
// Start: dotnet run --project stubs/Suppliers --urls http://127.0.0.1:5100
using System.Collections.Concurrent;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var data = JsonSerializer.Deserialize<SupplierData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "flights.json")));
var sessions = new ConcurrentDictionary<string, Session>();
var baskets = new ConcurrentDictionary<long, Basket>();
var tokens = new ConcurrentDictionary<string, bool>();
var offers = new ConcurrentDictionary<string, Flight>();
long lastId = 1000;

IEnumerable<Flight> Of(string supplier) => data.Flights.Where(c => c.Supplier == supplier);
bool IsAgent(string username, string password) => username == data.Username && password == data.Password;
bool HasToken(HttpRequest request) => tokens.ContainsKey(request.Headers.Authorization.ToString().Replace("Bearer ", ""));
IEnumerable<Flight> OnRoute(string supplier, RouteQuery q) => Of(supplier).Where(c => c.Origin == q.Origin && c.Destination == q.Destination
                                                                   && c.DepartureDateTime.ToString("yyyy-MM-dd") == q.DepartureDate);

// The session headers must name a live session, and the basket (when asked for) must belong to it.
Basket FindBasket(HttpRequest request, long basketId)
{
    var session = sessions.GetValueOrDefault(request.Headers["Turna-Session-Id"].ToString());
    if (session == null || session.Token != request.Headers["Turna-Session-Token"].ToString())
    {
        return null;
    }

    var basket = baskets.GetValueOrDefault(basketId);
    return basket?.SessionId == session.Id ? basket : null;
}

var turna = app.MapGroup("/turna/flight/booking");
turna.MapPost("/search", (RouteQuery q) =>
{
    var session = new Session(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), OnRoute("Turna", q).ToList());
    sessions[session.Id] = session;
    return Results.Ok(new
    {
        SessionId = session.Id,
        SessionToken = session.Token,
        Proposals = session.Flights.Select(c => new { ProposalId = c.Id, c.Airline, c.FlightNumber, c.Origin, c.Destination, c.DepartureDateTime, c.Price })
    });
});
turna.MapPost("/allocate", (HttpRequest request, AllocateBody body) =>
{
    var session = sessions.GetValueOrDefault(request.Headers["Turna-Session-Id"].ToString());
    var flight = session?.Token == request.Headers["Turna-Session-Token"].ToString() ? session.Flights.FirstOrDefault(c => c.Id == body.ProposalId) : null;
    if (flight == null)
    {
        return Results.Unauthorized();
    }

    var basket = new Basket(Interlocked.Increment(ref lastId), session.Id, flight) { Status = "Allocated" };
    baskets[basket.Id] = basket;
    return Results.Ok(new { BasketId = basket.Id, flight.Price });
});
turna.MapPost("/reserve", (HttpRequest request, BasketBody body) =>
{
    var basket = FindBasket(request, body.BasketId);
    if (basket == null || body.Passengers is not { Count: > 0 } || basket.Status is not ("Allocated" or "Reserved"))
    {
        return Results.BadRequest(new { Message = "invalid basket or passengers" });
    }

    var isPriceChanged = basket.Flight.CurrentPrice != basket.Flight.Price && !basket.PriceChangeReported;
    basket.PriceChangeReported = true;
    basket.Status = isPriceChanged ? "Allocated" : "Reserved";
    return Results.Ok(new { BasketId = basket.Id, IsReservationCanceled = false, IsPriceChanged = isPriceChanged, TotalPrice = basket.Flight.CurrentPrice * body.Passengers.Count });
});
IResult MoveBasket(HttpRequest request, BasketBody body, string from, string to)
{
    var basket = FindBasket(request, body.BasketId);
    if (basket?.Status != from)
    {
        return Results.BadRequest(new { Message = $"basket is not {from}" });
    }

    basket.Status = to;
    return Results.Ok(new { BasketId = basket.Id });
}
turna.MapPost("/checkout", (HttpRequest request, BasketBody body) => MoveBasket(request, body, "Reserved", "CheckedOut"));
turna.MapPost("/makebalancepayment", (HttpRequest request, BasketBody body) => MoveBasket(request, body, "CheckedOut", "Paid"));
// A paid basket is ticketed by the time anyone asks for it.
turna.MapPost("/getBasket", (HttpRequest request, BasketBody body) =>
{
    var basket = FindBasket(request, body.BasketId);
    if (basket == null)
    {
        return Results.NotFound();
    }

    if (basket.Status == "Paid")
    {
        basket.Status = "Ticketed";
        basket.PNR = basket.Flight.Id + basket.Id;
    }

    return Results.Ok(new { BasketId = basket.Id, basket.Status, basket.PNR, TicketNumbers = basket.PNR == null ? new List<string>() : new List<string> { $"{basket.Flight.Airline}-{basket.Id}" } });
});

app.MapPost("/airtour/Air_Available", (AirtourQuery q) => !IsAgent(q.Username, q.Password)
    ? Results.Json(new { Success = false }, statusCode: 401)
    : Results.Ok(new { Success = true, Flights = OnRoute("Airtour", q).Select(c => new { FlightId = c.Id, c.Airline, c.FlightNumber, c.Origin, c.Destination, c.DepartureDateTime, c.Price }) }));

app.MapPost("/travelist/user/login", (LoginBody body) =>
{
    if (!IsAgent(body.username, body.password))
    {
        return Results.Json(new { message = "invalid credentials" }, statusCode: 401);
    }

    var token = Guid.NewGuid().ToString("N");
    tokens[token] = true;
    return Results.Ok(new { message = "success", data = new { token } });
});
app.MapGet("/travelist/flight/check", (HttpRequest request, string buy_id) =>
{
    var flight = Of("Travelist").FirstOrDefault(c => c.Id == buy_id);
    if (!HasToken(request) || flight == null)
    {
        return HasToken(request) ? Results.NotFound(new { message = "no such offer" }) : Results.Unauthorized();
    }

    var reservationId = "R" + Interlocked.Increment(ref lastId);
    offers[reservationId] = flight;
    return Results.Ok(new { message = "ok", data = new { reservation_id = reservationId, price = flight.CurrentPrice } });
});
app.MapPost("/travelist/flight/book", (HttpRequest request, TravelistBookBody body) =>
{
    if (!HasToken(request) || body.passengers is not { Count: > 0 } || !offers.TryRemove(body.reservation_id ?? "", out _))
    {
        return HasToken(request) ? Results.BadRequest(new { message = "invalid reservation" }) : Results.Unauthorized();
    }

    return Results.Ok(new { message = "success", data = new { id = Interlocked.Increment(ref lastId) } });
});

app.MapPost("/sepehr/api/Partners/Flight/Availability/V17/GetActiveRoutes", (SepehrQuery q) => !IsAgent(q.UserName, q.Password)
    ? Results.Unauthorized()
    : Results.Ok(new { ActiveRouteList = Of("Sepehr").Select(c => new { OriginIataCode = c.Origin, DestinationIataCode = c.Destination }).Distinct() }));

app.Run();

record SupplierData(string Username, string Password, List<Flight> Flights);
record Flight(string Supplier, string Id, string Airline, string FlightNumber, string Origin, string Destination, DateTime DepartureDateTime, decimal Price, decimal CurrentPrice);
record Session(string Id, string Token, List<Flight> Flights);
record RouteQuery(string Origin, string Destination, string DepartureDate);
record AirtourQuery(string Username, string Password, string Origin, string Destination, string DepartureDate) : RouteQuery(Origin, Destination, DepartureDate);
record AllocateBody(string ProposalId);
record Passenger(string FirstName, string LastName);
record BasketBody(long BasketId, List<Passenger> Passengers);
record LoginBody(string username, string password);
record TravelistBookBody(string reservation_id, List<Passenger> passengers);
record SepehrQuery(string UserName, string Password);

class Basket(long id, string sessionId, Flight flight)
{
    public long Id { get; } = id;
    public string SessionId { get; } = sessionId;
    public Flight Flight { get; } = flight;
    public string Status { get; set; }
    public bool PriceChangeReported { get; set; }
    public string PNR { get; set; }
}
