// Stand-in replacing the program's remote loyalty API server: the in-memory store (seeded from
// seed.json and changed in place by the calls) and the helpers every endpoint file uses.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace LoyaltyApi;

/// <summary>Thrown by a handler to answer with a status and a JSON body.</summary>
public class ApiError(int status, JsonNode body) : Exception
{
    public int Status { get; } = status;
    public JsonNode Body { get; } = body;
}

public static class S
{
    public static JsonObject D;
    public static readonly Dictionary<string, string> Tokens = new(), RefreshTokens = new(), SsoSessions = new();
    public static readonly Dictionary<string, JsonObject> Otps = new();
    public static readonly string[] MemberRoles = { "Authorised Retailer", "Authorised Mechanic" };
    static readonly JsonSerializerOptions Opts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Load(string path)
    {
        // Seed dates are written relative to the day the server starts ("today", "today-30"), so
        // the statements, goal windows and reports always hold current data.
        var text = Regex.Replace(File.ReadAllText(path), "\"today([+-]\\d+)?\"", m => "\"" + DateTime.Today
            .AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0).ToString("yyyy-MM-ddTHH:mm:ss") + "\"");
        D = JsonNode.Parse(text).AsObject();
    }

    // ---- JSON access ----
    public static JsonArray Arr(string key) => D[key].AsArray();
    public static IEnumerable<JsonObject> All(string key) => Arr(key).Select(n => n.AsObject());
    public static string Str(this JsonNode o, string f) => o?[f] is JsonValue v ? v.ToString() : null;
    public static int Int(this JsonNode o, string f) => (int)Num(o, f);
    public static double Num(this JsonNode o, string f) =>
        o?[f] is JsonValue v && double.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    public static bool Bool(this JsonNode o, string f) => o?[f] is JsonValue v && v.TryGetValue(out bool b) && b;
    public static DateTime? Date(this JsonNode o, string f) => ParseDate(o.Str(f));
    public static bool Eq(string a, string b) => a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    public static bool Has(string text, string part) => string.IsNullOrWhiteSpace(part) || (text ?? "").Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);
    public static JsonObject Find(string key, string field, string value) =>
        string.IsNullOrWhiteSpace(value) ? null : All(key).FirstOrDefault(o => Eq(o.Str(field), value));
    public static JsonObject Pick(this JsonNode o, params string[] keys)
    {
        var r = new JsonObject();
        foreach (var k in keys) r[k] = o?[k]?.DeepClone();
        return r;
    }
    public static JsonArray ToArr(this IEnumerable<JsonNode> items) => new(items.Select(n => n?.Parent == null ? n : n.DeepClone()).ToArray());
    public static string NewId() => Guid.NewGuid().ToString();
    public static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
    public static string Iso(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss");

    /// <summary>Dates arrive as ISO text with a literal Z (local time), as dd/MM/yyyy, or in a
    /// device's short-date form; all are read as local times.</summary>
    public static DateTime? ParseDate(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return null;
        s = s.Trim().TrimEnd('Z');
        if (DateTime.TryParseExact(s, new[] { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss", "d/M/yyyy H:mm:ss", "dd-MM-yyyy" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
        if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
        return DateTime.TryParse(s, new CultureInfo("en-GB"), DateTimeStyles.None, out d) ? d : null;
    }
    /// <summary>True when d lies in [from, to]; a "to" at midnight counts the whole day.</summary>
    public static bool In(DateTime? d, DateTime? from, DateTime? to) =>
        d != null && (from == null || d >= from) && (to == null || d <= (to.Value.TimeOfDay == TimeSpan.Zero ? to.Value.AddDays(1).AddTicks(-1) : to.Value));

    // ---- requests and answers ----
    public static string Q(this HttpContext c, string k) => c.Request.Query[k].ToString();
    public static string F(this HttpContext c, string k) => c.Request.HasFormContentType ? c.Request.Form[k].ToString() : "";
    public static string P(this HttpContext c, string k) => c.Request.RouteValues[k]?.ToString() ?? "";
    public static string Base(this HttpContext c) => c.Request.Scheme + "://" + c.Request.Host;
    public static IResult Json(JsonNode n, int status = 200) =>
        Results.Text(n == null ? "null" : n.ToJsonString(Opts), "application/json", Encoding.UTF8, status);
    public static ApiError Message(int status, string msg) => new(status, new JsonObject { ["message"] = msg });
    /// <summary>400 with the ValidateErrorResponse body: {message, modelState:{key:[text]}}.</summary>
    public static ApiError Invalid(params (string key, string text)[] errors)
    {
        var ms = new JsonObject();
        foreach (var (key, text) in errors) ms[key] = new JsonArray(text);
        return new ApiError(400, new JsonObject { ["message"] = "The request is invalid.", ["modelState"] = ms });
    }
    /// <summary>The ErrorList body: {errors:[{propertyName, errorMessage, attemptedValue, severity}]}.</summary>
    public static ApiError Errors(int status, string property, string text, string attempted) =>
        new(status, new JsonObject { ["errors"] = new JsonArray(new JsonObject {
            ["propertyName"] = property, ["errorMessage"] = text, ["attemptedValue"] = attempted, ["severity"] = 0 }) });
    /// <summary>{totalNumberOfItems, items} for one page; a page size of 0 or none means all rows.</summary>
    public static JsonObject Page(IEnumerable<JsonObject> rows, string itemsPerPage, string pageNumber)
    {
        var list = rows.ToList();
        var size = int.TryParse(itemsPerPage, out var n) && n > 0 ? n : Math.Max(list.Count, 1);
        var page = int.TryParse(pageNumber, out var p) && p > 0 ? p : 1;
        return new JsonObject { ["totalNumberOfItems"] = list.Count, ["items"] = list.Skip((page - 1) * size).Take(size).ToArr() };
    }
    public static string RandomToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

    /// <summary>The user named by an id from the path, query or form; without one, the bearer
    /// token's user (401 when there is neither).</summary>
    public static JsonObject Me(this HttpContext c, string id = null)
    {
        if (!string.IsNullOrWhiteSpace(id)) return Find("users", "id", id) ?? throw Message(404, "User not found.");
        return c.Items["user"] as JsonObject ?? throw Message(401, "Authorization has been denied for this request.");
    }
    public static JsonObject FindLogin(string type, string id) => (type ?? "").ToLowerInvariant() switch
    {
        "mobile" => Find("users", "mobileNumber", id),
        "email" => Find("users", "email", id),
        "username" => Find("users", "username", id),
        _ => Find("users", "username", id) ?? Find("users", "mobileNumber", id) ?? Find("users", "email", id),
    };
    public static string FullName(JsonObject u) => (u.Str("firstName") + " " + u.Str("lastName")).Trim();
    public static bool IsMember(JsonObject u) => MemberRoles.Contains(u.Str("role"));

    // ---- OTPs, printed as the SMS the phone would receive ----
    public static JsonObject NewOtp(JsonObject u, string requestType)
    {
        var code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
        var otp = new JsonObject { ["referenceID"] = NewId(), ["userId"] = u.Str("id"), ["otp"] = code, ["requestType"] = requestType,
            ["expiryTime"] = Iso(DateTime.Now.AddMinutes(10)), ["used"] = false };
        Otps[otp.Str("referenceID")] = otp;
        Sms(u, $"<#> Your OTP is {code} FendaRexApp");
        return otp;
    }
    public static void Sms(JsonObject u, string text) => Console.WriteLine($"SMS to {u.Str("mobileNumber")}: {text}");
    /// <summary>Checks and uses up an OTP: null when good, else "invalid" or "expired".</summary>
    public static string UseOtp(string referenceId, JsonObject u, string code)
    {
        if (referenceId == null || !Otps.TryGetValue(referenceId, out var otp) || otp.Str("userId") != u.Str("id") || otp.Bool("used") || otp.Str("otp") != code?.Trim())
            return "invalid";
        if (otp.Date("expiryTime") < DateTime.Now) return "expired";
        otp["used"] = true;
        return null;
    }

    // ---- the file library (seeded images, uploads) ----
    public static string TypeOf(string name, byte[] bytes) =>
        bytes.Length > 3 && bytes[0] == 0x89 && bytes[1] == 0x50 ? "image/png"
        : bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? "image/jpeg"
        : bytes.Length > 3 && bytes[0] == 0x25 && bytes[1] == 0x50 ? "application/pdf"
        : "application/octet-stream";
    public static string SaveFile(string name, byte[] bytes)
    {
        var token = NewId();
        Arr("files").Add(new JsonObject { ["token"] = token, ["fileName"] = name, ["contentType"] = TypeOf(name, bytes), ["data"] = Convert.ToBase64String(bytes) });
        return token;
    }

    // ---- points ----
    public static IEnumerable<JsonObject> Tx(string userId) => All("transactions").Where(t => t.Str("userId") == userId);
    public static int Earned(string userId, DateTime? from = null, DateTime? to = null) =>
        Tx(userId).Where(t => t.Int("points") > 0 && In(t.Date("date"), from, to)).Sum(t => t.Int("points"));
    public static int Redeemed(string userId) => -Tx(userId).Where(t => t.Int("points") < 0).Sum(t => t.Int("points"));
    public static int Balance(string userId) => Tx(userId).Sum(t => t.Int("points"));
    public static void AddTx(string userId, int points, string promotionId, string description, string couponCode = null, string partNo = null) =>
        Arr("transactions").Add(new JsonObject { ["id"] = NewId(), ["userId"] = userId, ["date"] = Now(), ["points"] = points,
            ["batchId"] = "B" + DateTime.Now.ToString("yyyyMMdd"), ["promotionId"] = promotionId, ["description"] = description,
            ["couponCode"] = couponCode, ["partNo"] = partNo });

    // ---- the sales network: MSR -> sub-distributor -> distributor -> region/state/RPM ----
    public record Chain(JsonObject Msr, JsonObject Sub, JsonObject Dist, JsonObject Region, JsonObject State, JsonObject Rpm);
    public static Chain ChainOf(JsonObject msr, JsonObject sub = null, JsonObject dist = null)
    {
        sub ??= Find("subdistributors", "subdistributorCode", msr.Str("subdistributorCode"));
        dist ??= Find("distributors", "distributorCode", sub.Str("distributorCode"));
        return new Chain(msr, sub, dist, Find("regions", "id", dist.Str("regionId")), Find("states", "stateID", dist.Str("stateId")),
            Find("users", "id", dist.Str("rpmId")));
    }
    public static Chain MemberChain(JsonObject member) => Find("msrs", "msrId", member.Str("msrId")) is { } msr ? ChainOf(msr) : null;
    /// <summary>The members (retailers, mechanics) a user answers for: MSR, sub-distributor,
    /// distributor and RPM through the network; ASM, TSO, controllers and admins see all.</summary>
    public static IEnumerable<JsonObject> Members(JsonObject manager)
    {
        var id = manager.Str("id");
        var all = manager.Bool("isAdmin") || new[] { "ASM", "TSO", "Program Controller - India" }.Contains(manager.Str("role"));
        return All("users").Where(IsMember).Where(m =>
        {
            if (m.Str("id") == id || all) return true;
            var ch = MemberChain(m);
            return ch != null && (ch.Msr.Str("msrId") == id || ch.Sub.Str("userId") == id || ch.Dist.Str("userId") == id || ch.Dist.Str("rpmId") == id);
        });
    }
}
