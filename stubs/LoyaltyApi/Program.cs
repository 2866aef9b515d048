// Stand-in replacing the program's remote loyalty REST API server (the host behind
// AppConstants.Urls.TestServicesRoot / the ServicesRoot setting, and Data.InstanceInfo.ApiInstanceUrl).
// In-memory, seeded from seed.json beside it; it listens on 127.0.0.1 only.
//   Run: dotnet run --project stubs/LoyaltyApi [-- --urls http://127.0.0.1:5080]
// Paths are matched case-insensitively and '//' in a path is collapsed. OTPs and activation codes
// are printed on the console as the SMS the phone would receive.
//
// Paths chosen here for the ChannelSmart calls whose server paths the program's AppConstants don't give:
//   GET  /v1.0/promotion/GetAllPromotionByPromotionType?promotionType=ImageContest
//   GET  /v1.0/promotion/GetImageContestPromotionDetails?promotionId={0}&userId={1}
//   GET  /v1.0/Reports/GetEarnHistoryReport?userId={0}&range={1}&fromDate={2}&toDate={3}
//   POST /v1.0/participant/updateTncStatus            (form: userId)
//   POST /v1.0/promotion/UploadPromotionPicture       (multipart: file[0], promotionId, promotionCode, imageBoxOrder)
//   POST /v1.0/promotion/SaveImageContestPromotionData (form: promotionId, promotionCode, itemType, itemOrder, itemValue)
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using LoyaltyApi;

var builder = WebApplication.CreateBuilder(args);
var urls = builder.Configuration["urls"];
if (string.IsNullOrWhiteSpace(urls)) builder.WebHost.UseUrls(urls = "http://127.0.0.1:5080");
foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
    if (new Uri(url).Host != "127.0.0.1") throw new ArgumentException("This stand-in listens on 127.0.0.1 only, not on " + url);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

var app = builder.Build();
S.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
var gate = new SemaphoreSlim(1, 1);

app.Use(async (c, next) =>
{
    // "v1.0//claims" and "//v1.0/..." (a root ending in '/') reach the same endpoints.
    c.Request.Path = new PathString(Regex.Replace(c.Request.Path.Value ?? "/", "/{2,}", "/"));
    await gate.WaitAsync();   // one call at a time: the store is plain JSON nodes
    try
    {
        if (c.Request.HasFormContentType) await c.Request.ReadFormAsync();
        else if (c.Request.ContentType?.Contains("json") == true)
            c.Items["body"] = await JsonNode.ParseAsync(c.Request.Body);
        // A bearer token this server issued names the user; an unknown one (a stale header left on
        // the shared client) names nobody, so only the calls that need a user answer 401 (c.Me()),
        // while sign-in, activation and the other anonymous calls go through.
        var auth = c.Request.Headers.Authorization.ToString().Trim();
        var sp = auth.IndexOf(' ');
        if (sp > 0 && auth[..sp].Equals("bearer", StringComparison.OrdinalIgnoreCase)
            && S.Tokens.TryGetValue(auth[(sp + 1)..].Trim(), out var userId))
            c.Items["user"] = S.Find("users", "id", userId);
        await next(c);
    }
    catch (ApiError e)
    {
        await S.Json(e.Body, e.Status).ExecuteAsync(c);
    }
    finally
    {
        gate.Release();
    }
});
app.UseRouting();

AuthApi.Map(app);
LookupApi.Map(app);
ContentApi.Map(app);
ClaimsApi.Map(app);
app.Run();
