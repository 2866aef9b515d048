// Stand-in replacing the program's remote loyalty API server: system settings, the org-instance
// lookup and every lookup list (countries, states, districts, cities, job roles, organisations and
// the RPM -> region -> state -> distributor -> sub-distributor -> MSR network).
using System.Text.Json.Nodes;

namespace LoyaltyApi;

public static class LookupApi
{
    const string P = "/v1.0/participant";

    public static void Map(WebApplication app)
    {
        void Get(string path, Func<HttpContext, IResult> h) => app.MapGet(path, h);

        Get("/v1.0/SystemSettings/current", c => S.Json(S.D["settings"].DeepClone()));
        Get("/v1.0/appinstance/code/{orgCode}", c =>
        {
            var inst = (S.Find("instances", "code", c.P("orgCode")) ?? throw S.Message(404, "Unknown organisation code.")).DeepClone();
            if (string.IsNullOrEmpty(inst.Str("apiInstanceURL"))) inst["apiInstanceURL"] = c.Base();
            return S.Json(inst);
        });

        Get(P + "/GetAllCountries", c => S.Json(S.All("countries").Select(x => x.Pick("isoCode", "fullName", "isoCode2")).ToArr()));
        Get(P + "/GetStatesByCountryId", c => S.Json(new JsonObject { ["stateList"] = States(s => S.Eq(s.Str("countryIso"), c.Q("isoCode"))) }));
        Get(P + "/GetStateByMsrId", c =>
        {
            // An MSR sees the states of the region its distributor serves (a bare array here).
            var msr = S.Find("msrs", "msrId", c.Q("MsrId"));
            var region = msr == null ? null : S.ChainOf(msr).Dist.Str("regionId");
            return S.Json(States(s => S.Eq(s.Str("countryIso"), c.Q("IsoCode")) && (region == null || s.Str("regionId") == region)));
        });
        Get(P + "/getStatesByRegionId/{id}", c => S.Json(new JsonObject { ["stateList"] = States(s => S.Eq(s.Str("regionId"), c.P("id"))) }));
        Get(P + "/GetDistrictsByStateId/{id}", c => S.Json(new JsonObject { ["districtList"] =
            S.All("districts").Where(d => S.Eq(d.Str("stateId"), c.P("id"))).Select(d => d.Pick("districtID", "districtName")).ToArr() }));
        Get(P + "/GetCitiesByDistrictId/{id}", c => S.Json(new JsonObject { ["cityList"] =
            S.All("cities").Where(x => S.Eq(x.Str("districtId"), c.P("id"))).Select(x => x.Pick("cityID", "cityName")).ToArr() }));
        Get(P + "/GetAllJobRoles", c => S.Json(Roles(false)));
        Get(P + "/GetJobRolesForRegister", c => S.Json(Roles(true)));
        Get(P + "/GetAllOrganisations", c => S.Json(S.All("organisations").ToArr()));

        Get(P + "/GetAllRpmList", c => S.Json(S.All("users").Where(u => u.Str("role") == "RPM")
            .Select(u => new JsonObject { ["id"] = u.Str("id"), ["name"] = S.FullName(u) }).ToArr()));
        Get(P + "/GetAllRegionbyRpmIdEarn", c => S.Json(S.All("regions")
            .Where(r => Is(c.Q("Country"), r.Str("countryCode")) && Is(c.Q("RPM"), r.Str("rpmId")))
            .Select(r => r.Pick("id", "countryCode", "regionName")).ToArr()));
        Get(P + "/GetDistributerDetailsByRegionIdEarn", c => S.Json(new JsonObject { ["distributorList"] = S.All("distributors")
            .Where(d => Is(c.Q("RPM"), d.Str("rpmId")) && Is(c.Q("Region"), d.Str("regionId")) && Is(c.Q("State"), d.Str("stateId")))
            .Select(d => d.Pick("distributorId", "rpmId", "distributorCode", "distributorName", "distributorPhoneNo", "distributorEmail")).ToArr() }));
        // The filter page sends names where codes are expected, so a code, name or id all match.
        Get(P + "/GetSubdistributerDetailsByDistributorCode/{code}", c =>
        {
            var d = Entity("distributors", c.P("code"), "distributorCode", "distributorName", "distributorId");
            return S.Json(new JsonObject { ["subdistributorList"] = S.All("subdistributors")
                .Where(s => d != null && s.Str("distributorCode") == d.Str("distributorCode"))
                .Select(s => s.Pick("distributorCode", "subDistributorId", "subdistributorCode", "subdistributorName", "subdistributorPhoneNo", "subdistributorEmail")).ToArr() });
        });
        Get(P + "/GetMSRDetailsBySubdistributorCode/{code}", c =>
        {
            var sub = Entity("subdistributors", c.P("code"), "subdistributorCode", "subdistributorName", "subDistributorId");
            return S.Json(new JsonObject { ["msrList"] = S.All("msrs").Where(m => sub != null && m.Str("subdistributorCode") == sub.Str("subdistributorCode"))
                .Select(m =>
                {
                    var u = S.Find("users", "id", m.Str("msrId"));
                    return new JsonObject { ["subDistributorId"] = sub.Str("subDistributorId"), ["msrId"] = m.Str("msrId"), ["msrCode"] = m.Str("msrCode"),
                        ["msrName"] = m.Str("msrName"), ["msrMobileNo"] = u.Str("mobileNumber"), ["msrEmail"] = u.Str("email") };
                }).ToArr() });
        });
        Get(P + "/GetMSRRPMEarn", c => S.Json(S.All("msrs").Where(m => S.Eq(m.Str("msrId"), c.Q("userId"))).Select(m => Row(S.ChainOf(m))).ToArr()));
        Get(P + "/GetSubDistributorRPMEarn", c => S.Json(S.All("subdistributors").Where(s => S.Eq(s.Str("userId"), c.Q("userId")))
            .Select(s => Row(S.ChainOf(null, s))).ToArr()));
        Get(P + "/GetDistributorRPMEarn", c => S.Json(S.All("distributors").Where(d => S.Eq(d.Str("userId"), c.Q("userId")))
            .Select(d => Row(S.ChainOf(null, null, d))).ToArr()));
    }

    static JsonArray States(Func<JsonObject, bool> where) => S.All("states").Where(where).Select(s => s.Pick("stateID", "stateName")).ToArr();
    static JsonArray Roles(bool forRegister) => S.All("jobRoles").Where(r => !forRegister || r.Bool("forRegister"))
        .Select(r => r.Pick("id", "description", "accessLevelId", "accessLevelDescription", "brand", "comments", "isAttachedToUserOrAudience")).ToArr();
    static bool Is(string filter, string value) => string.IsNullOrWhiteSpace(filter) || S.Eq(filter, value);
    public static JsonObject Entity(string key, string value, params string[] fields) =>
        fields.Select(f => S.Find(key, f, value)).FirstOrDefault(e => e != null);

    /// <summary>An EarnPointModelforFilter row: the user's place in the network, ids and names.</summary>
    static JsonObject Row(S.Chain ch) => new()
    {
        ["rpmid"] = ch.Dist.Str("rpmId"), ["msrid"] = ch.Msr.Str("msrId"), ["subdsitributorID"] = ch.Sub.Str("subDistributorId"),
        ["distributorId"] = ch.Dist.Str("distributorId"), ["stateID"] = ch.State.Str("stateID"), ["regionid"] = ch.Region.Str("id"),
        ["msrname"] = ch.Msr.Str("msrName"), ["subdistributorName"] = ch.Sub.Str("subdistributorName"),
        ["distributorname"] = ch.Dist.Str("distributorName"), ["stateName"] = ch.State.Str("stateName"),
        ["regionname"] = ch.Region.Str("regionName"), ["rpmname"] = ch.Rpm == null ? null : S.FullName(ch.Rpm),
    };
}
