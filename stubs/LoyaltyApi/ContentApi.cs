// Stand-in replacing the program's remote loyalty API server: the drawer menu, hub pages, goal
// quests, points (summaries, statements, reports, earn history), CMS pages, articles and files.
using System.Text.Json.Nodes;

namespace LoyaltyApi;

public static class ContentApi
{
    public static void Map(WebApplication app)
    {
        void Get(string path, Func<HttpContext, IResult> h) => app.MapGet(path, h);

        Get("/v1.0/menu/platform", c => S.Json(S.Arr("menus").DeepClone()));
        Get("/v1.0/home/hub", c => S.Json(new JsonObject { ["id"] = S.D["homeHubId"]?.DeepClone() }));
        Get("/v1.0/hubpages/{hubId}/culture/{culture}", Hub);

        Get("/v1.0/goalquestpages/{id}/culture/{userCulture}/{platformCulture}", c =>
        {
            var u = c.Me();
            var gq = S.Find("goalQuests", "id", c.P("id")) ?? throw S.Message(404, "Goal quest page not found.");
            var sel = Selected(gq, u);
            var mq = gq["minimumQualifier"];
            return S.Json(new JsonObject
            {
                ["goalQuestPromotion"] = new JsonObject
                {
                    ["displayName"] = gq.Str("displayName"), ["canChooseReward"] = SelectionOpen(gq), ["showDetailedRewards"] = true,
                    ["promotionStartDate"] = gq.Str("promotionStartDate"), ["promotionEndDate"] = gq.Str("promotionEndDate"),
                    ["goalSelectionStartDate"] = gq.Str("goalSelectionStartDate"), ["goalSelectionEndDate"] = gq.Str("goalSelectionEndDate"),
                    ["rewards"] = gq["rewards"].AsArray().Select(r =>
                    {
                        var x = r.DeepClone().AsObject();
                        x["Selected"] = sel != null && sel.Str("Id") == r.Str("Id");
                        return (JsonNode)x;
                    }).ToArr(),
                    ["achievement"] = Achievement(gq, u), ["lastUpdated"] = S.Now(), ["htmlContent"] = gq.Str("htmlContent"),
                    ["includeBaseline"] = false, ["baseline"] = 0, ["enableMinimumQualifier"] = mq != null, ["minimumQualifierId"] = mq.Str("Id"),
                },
                ["minimumQualifier"] = mq?.DeepClone(),
            });
        });
        app.MapPost("/v1.0/goalquestpages/selectreward", (HttpContext c) =>
        {
            // goalQuestPageId carries the reward's Id (ServicesClient sends selectedReward.Id), which is unique across goal quests.
            var u = c.Me();
            var id = c.F("goalQuestPageId");
            var gq = S.All("goalQuests").FirstOrDefault(g => g["rewards"].AsArray().Any(r => S.Eq(r.Str("Id"), id)))
                ?? throw S.Errors(500, "goalQuestPageId", "The selected goal does not exist.", id);
            var reward = gq["rewards"].AsArray().First(r => S.Eq(r.Str("Id"), id));
            if (!string.IsNullOrEmpty(c.F("targetLevel")) && c.F("targetLevel") != reward.Str("TargetLevel"))
                throw S.Errors(500, "targetLevel", "The target level does not match the selected goal.", c.F("targetLevel"));
            if (!SelectionOpen(gq)) throw S.Errors(500, "goalQuestPageId", "The goal selection period is over.", id);
            (gq["selections"] ??= new JsonObject())[u.Str("id")] = reward.Str("Id");
            return S.Json(new JsonObject { ["message"] = "Goal selected." });
        });

        // Points.
        Get("/v1.0/accounts/users/current/points", c => S.Json(new JsonObject { ["points"] = S.Balance(c.Me().Str("id")) }));
        Get("/v1.0/accounts/users/current/points/summary", c =>
        {
            var id = c.Me().Str("id");
            return S.Json(new JsonObject { ["accountId"] = c.Me().Str("accountId"), ["beginningBalance"] = 0, ["endingBalance"] = S.Balance(id),
                ["pendingBalance"] = 0, ["totalAdjusted"] = 0, ["totalEarned"] = S.Earned(id), ["totalRedeemed"] = S.Redeemed(id) });
        });
        Get("/v1.0/PointsSummary/{pageId}/{userCulture}/{platformCulture?}", c =>
            S.Json((S.Find("pointsSummaryPages", "id", c.P("pageId")) ?? throw S.Message(404, "Points summary page not found.")).DeepClone()));
        Get("/v1.0/PointsStatement", c => Statement(c, false));
        Get("/v1.0/PointsStatement/Redeemed/Points", c => Statement(c, true));
        Get("/v1.0/PointsStatement/promotion/list", c => S.Json(S.All("promotions").Select(p => p.Pick("id", "name")).ToArr()));

        // Reports.
        Get("/v1.0/Reports/GetMemberPointSummary", c => S.Json(Summary(c.Me(c.Q("userId")), false)));
        Get("/v1.0/Reports/GetAccountSummaryApi", c => S.Json(Summary(c.Me(c.Q("userId")), true)));
        Get("/v1.0/Reports/GetWebEarnReport", WebEarnReport);
        Get("/v1.0/Reports/GetEarnHistoryReport", EarnHistory);

        // CMS pages, articles and the file library.
        Get("/v1.0/contentpage/view/{pageId}/{culture}", c =>
        {
            var html = (S.Find("contentPages", "id", c.P("pageId")) ?? throw S.Message(404, "Content page not found."))["html"];
            return Results.Content((html[c.P("culture")] ?? html["en-GB"]).ToString(), "text/html");
        });
        Get("/v1.0/messagePages/{pageId}/articles/current/{culture}", c => S.Json(Articles(c.P("pageId"))
            .Select(a => a.Pick("id", "messagePageId", "articleDate", "title", "teaserText", "teaserImage", "categoryIds")).ToArr()));
        Get("/v1.0/messagepages/{pageId}/articles/{articleId}/{culture}", c =>
        {
            var a = Articles(c.P("pageId")).FirstOrDefault(x => S.Eq(x.Str("id"), c.P("articleId"))) ?? throw S.Message(404, "Article not found.");
            return S.Json(a.Pick("id", "articleDate", "title", "fullText"));
        });
        Get("/v1.0/filelibrary/platform/view", c =>
        {
            var f = S.Find("files", "token", c.Q("token").Replace("\"", "")) ?? throw S.Message(404, "File not found.");
            return Results.Bytes(Convert.FromBase64String(f.Str("data")), f.Str("contentType"));
        });
    }

    static IEnumerable<JsonObject> Articles(string pageId) =>
        S.All("articles").Where(a => S.Eq(a.Str("messagePageId"), pageId) && a.Date("articleDate") <= DateTime.Now)
            .OrderByDescending(a => a.Date("articleDate"));

    // ---- hubs: seeded components, with the per-user parts worked out on each read ----
    static IResult Hub(HttpContext c)
    {
        var u = c.Me();
        var hub = S.Find("hubs", "id", c.P("hubId")) ?? throw S.Message(404, "Hub page not found.");
        if (hub["deniedRoles"]?.AsArray().Any(r => S.Eq(r.ToString(), u.Str("role"))) == true)
            throw S.Message(403, "This hub page is not available for your role.");
        var components = new JsonArray();
        foreach (var seeded in hub["components"].AsArray())
        {
            var comp = seeded.DeepClone().AsObject();
            var d = comp["data"].AsObject();
            switch (comp.Str("type"))
            {
                case "message":
                    d["Articles"] = Articles(d.Str("Id")).Select(a => new JsonObject { ["Id"] = a.Str("id"), ["ArticleDate"] = a.Str("articleDate"),
                        ["Title"] = a.Str("title"), ["TeaserText"] = a.Str("teaserText"), ["TeaserImage"] = a.Str("teaserImage") }).ToArr();
                    break;
                case "league":
                    d["Items"] = S.All("users").Where(m => S.IsMember(m) && m.Bool("activated")).Select(m => (m, points: S.Earned(m.Str("id"))))
                        .OrderByDescending(x => x.points).Select((x, i) =>
                        {
                            var org = S.Find("organisations", "id", x.m.Str("organisationId"));
                            return (JsonNode)new JsonObject { ["FirstName"] = x.m.Str("firstName"), ["LastName"] = x.m.Str("lastName"),
                                ["Username"] = x.m.Str("username"), ["Email"] = x.m.Str("email"), ["OrganisationName"] = org.Str("name"),
                                ["OrganisationCode"] = org.Str("organisationCode"), ["JobRole"] = x.m.Str("role"), ["Rank"] = i + 1, ["Result"] = x.points };
                        }).ToArr();
                    break;
                case "promotion":
                    d["Achieved"] = S.Earned(u.Str("id"), d.Date("StartDate"), d.Date("EndDate"));
                    d["LastUpdated"] = S.Now();
                    break;
                case "goalquest":
                {
                    var gq = S.Find("goalQuests", "id", d.Str("Id"));
                    var mq = gq["minimumQualifier"];
                    d["DisplayName"] = gq.Str("displayName");
                    d["GoalSelectionStartDate"] = gq.Str("goalSelectionStartDate");
                    d["GoalSelectionEndDate"] = gq.Str("goalSelectionEndDate");
                    d["PromotionEndDate"] = gq.Str("promotionEndDate");
                    d["HtmlContent"] = gq.Str("htmlContent");
                    d["ShowDetailedRewards"] = true;
                    d["Achievement"] = Achievement(gq, u);
                    d["Rewards"] = gq["rewards"].DeepClone();
                    d["SelectedRewards"] = Selected(gq, u)?.DeepClone();
                    d["IsMinimumQualifier"] = mq != null;
                    d["MinimumQualifier"] = mq?.DeepClone();
                    d["MinimumQualifierAchived"] = Achievement(gq, u);
                    break;
                }
                case "managergoalquest":
                {
                    var gq = S.Find("goalQuests", "id", d.Str("Id"));
                    var members = S.Members(u).Where(m => m.Str("id") != u.Str("id")).ToList();
                    var mq = gq["minimumQualifier"];
                    // One row per member: the goal picked, what was achieved, and the qualifier.
                    var rows = members.Select(m => (sel: Selected(gq, m), done: Achievement(gq, m), row: new JsonObject
                    {
                        ["UserName"] = S.FullName(m), ["DisplayTarget"] = Selected(gq, m)?.Str("Target") ?? "Not selected",
                        ["DisplayAchived"] = Achievement(gq, m).ToString(), ["DisplayMQTarget"] = mq.Str("Target") ?? "NA",
                        ["DisplayMQAchieved"] = Achievement(gq, m).ToString(), ["IsMinimumQualifierEnabled"] = mq != null,
                    })).ToList();
                    var selected = rows.Where(r => r.sel != null).ToList();
                    var achieved = selected.Where(r => r.done >= r.sel.Int("Target")).ToList();
                    d["IsMinimumQualifierEnabled"] = mq != null;
                    d["GoalSelectedParticipantCount"] = selected.Count;
                    d["GoalNotSelectedParticipantCount"] = rows.Count - selected.Count;
                    d["ParticipantsGoalSelection"] = rows.Select(r => r.row).ToArr();
                    d["ParticipantGoalAchieved"] = achieved.Select(r => r.row.DeepClone()).ToArr();
                    d["ParticipantsAchivedTargetCount"] = achieved.Count;
                    d["ParticipantsNotAchivedTargetCount"] = selected.Count - achieved.Count;
                    d["ManagerEarnedPoints"] = achieved.Count * gq.Int("managerPointsPerAchiever");
                    d["GoalSelectionEndDate"] = gq.Str("goalSelectionEndDate");
                    d["PromotionLastDate"] = gq.Str("promotionEndDate");
                    d["CanSelectTarget"] = SelectionOpen(gq);
                    break;
                }
                case "myawards":
                    d["Items"] = ClaimsApi.Awards(u).ToArr();
                    break;
                case "claimform":
                {
                    // The component id is the sales-claim configuration id, as ClaimFormPage assumes.
                    var cfg = S.Find("claimConfigurations", "id", comp.Str("id"));
                    d["Name"] = cfg.Str("name");
                    d["Instructions"] = cfg["instructions"]?.AsArray().FirstOrDefault(i => S.Eq(i.Str("culture"), u.Str("culture"))).Str("instruction");
                    d["Items"] = ClaimsApi.Sales(comp.Str("id")).Select(ClaimsApi.SaleJson).ToArr();
                    d["CanClaim"] = ClaimsApi.Sales(comp.Str("id")).Any(s => s.Str("status") == "Unclaimed");
                    break;
                }
            }
            components.Add(comp);
        }
        return S.Json(new JsonObject { ["id"] = hub.Str("id"), ["name"] = hub.Str("name"), ["components"] = components });
    }

    static JsonObject Selected(JsonObject gq, JsonObject u) =>
        gq["selections"]?[u.Str("id")] is JsonNode id ? gq["rewards"].AsArray().FirstOrDefault(r => r.Str("Id") == id.ToString())?.AsObject() : null;
    static int Achievement(JsonObject gq, JsonObject u) =>
        S.Earned(u.Str("id"), gq.Date("promotionStartDate"), gq.Date("promotionEndDate"));
    static bool SelectionOpen(JsonObject gq) => S.In(DateTime.Now, gq.Date("goalSelectionStartDate"), gq.Date("goalSelectionEndDate"));

    // ---- statements: filtered, sorted and paged from the user's transactions ----
    static IResult Statement(HttpContext c, bool redeemed)
    {
        var u = c.Me();
        DateTime? from = S.ParseDate(c.Q("fromDate")), to = S.ParseDate(c.Q("toDate"));
        int? min = int.TryParse(c.Q("pointsFrom"), out var a) ? a : null, max = int.TryParse(c.Q("pointsTo"), out var b) ? b : null;
        var promotion = c.Q("promotion");
        var rows = S.Tx(u.Str("id"))
            .Where(t => redeemed ? t.Int("points") < 0 : t.Int("points") > 0)
            .Where(t => S.In(t.Date("date"), from, to) && S.Has(t.Str("description"), c.Q("transactionRemarks"))
                && (string.IsNullOrWhiteSpace(promotion) || S.Eq(t.Str("promotionId"), promotion)))
            .Select(t => new JsonObject { ["userId"] = t.Str("userId"), ["date"] = t.Str("date"), ["batchId"] = t.Str("batchId"),
                ["points"] = Math.Abs(t.Int("points")), ["promotionName"] = S.Find("promotions", "id", t.Str("promotionId")).Str("name") ?? "",
                ["promotionId"] = t.Str("promotionId"), ["description"] = t.Str("description") ?? "" })
            .Where(t => (min == null || t.Int("points") >= min) && (max == null || t.Int("points") <= max));
        var field = c.Q("sortField").ToLowerInvariant();
        Func<JsonObject, IComparable> key = field == "description" ? t => t.Str("description") : field == "points" ? t => t.Int("points") : t => t.Date("date");
        rows = S.Eq(c.Q("sortAscending"), "true") ? rows.OrderBy(key) : rows.OrderByDescending(key);
        return S.Json(S.Page(rows, c.Q("itemsPerPage"), c.Q("pageNumber")));
    }

    static JsonObject Summary(JsonObject u, bool cumulative)
    {
        var id = u.Str("id");
        var today = DateTime.Today;
        var ch = S.MemberChain(u);
        var org = S.Find("organisations", "id", u.Str("organisationId"));
        var tso = S.Find("users", "role", "TSO");
        var asm = S.Find("users", "role", "ASM");
        var tx = S.Tx(id).OrderByDescending(t => t.Date("date")).ToList();
        return new JsonObject
        {
            ["currentUserId"] = id, ["memberCode"] = u.Str("memberCode"), ["memberName"] = S.FullName(u), ["firmName"] = org.Str("name"),
            ["role"] = u.Str("role"), ["region"] = ch?.Region.Str("regionName"), ["tsoName"] = tso == null ? null : S.FullName(tso),
            ["tsoMobileNumber"] = tso.Str("mobileNumber"), ["asmName"] = asm == null ? null : S.FullName(asm), ["asMmobileNumber"] = asm.Str("mobileNumber"),
            ["mobileNumber"] = u.Str("mobileNumber"), ["pointsAwarded"] = S.Earned(id), ["pointsRedeemed"] = S.Redeemed(id),
            ["pointsEarnedToday"] = S.Earned(id, today), ["pointsEarnedThisWeek"] = S.Earned(id, today.AddDays(-(((int)today.DayOfWeek + 6) % 7))),
            ["pointsEarnedThisMonth"] = S.Earned(id, new DateTime(today.Year, today.Month, 1)), ["pointsBalance"] = S.Balance(id),
            ["resistrationDate"] = u.Str("accountActivatedDate"),
            ["lastPointEarnedDate"] = tx.FirstOrDefault(t => t.Int("points") > 0).Str("date"),
            ["lastPointRedeemedDate"] = tx.FirstOrDefault(t => t.Int("points") < 0).Str("date"),
            // For managers this is what their members earned; for members their own earnings.
            ["participantTotalEarnPoint"] = (cumulative && !S.IsMember(u) ? S.Members(u).Sum(m => S.Earned(m.Str("id"))) : S.Earned(id)).ToString(),
        };
    }

    static IResult WebEarnReport(HttpContext c)
    {
        var u = c.Me(c.Q("userId"));
        DateTime? from = S.ParseDate(c.Q("TransactionStartDateTime")), to = S.ParseDate(c.Q("TransactionEndDateTime"));
        bool Is(string filter, JsonObject entity, params string[] fields) =>
            string.IsNullOrWhiteSpace(filter) || (entity != null && fields.Any(f => S.Eq(entity.Str(f), filter)));
        var text = c.Q("SearchByText");
        var rows = S.Members(u).Where(m =>
        {
            var ch = S.MemberChain(m);
            return (Is(c.Q("MemberRole"), m, "role") || Is(c.Q("MemberRole"), S.Find("jobRoles", "description", m.Str("role")), "id")) && Is(c.Q("MSR"), ch?.Msr, "msrId", "msrCode", "msrName")
                && Is(c.Q("SubDistributor"), ch?.Sub, "subDistributorId", "subdistributorCode", "subdistributorName")
                && Is(c.Q("Distributor"), ch?.Dist, "distributorId", "distributorCode", "distributorName")
                && Is(c.Q("RPM"), ch?.Dist, "rpmId") && Is(c.Q("Region"), ch?.Region, "id", "regionName")
                && Is(c.Q("State"), ch?.State, "stateID", "stateName")
                && (string.IsNullOrWhiteSpace(text) || (c.Q("SearchBy").ToLowerInvariant() switch
                {
                    "membercode" => new[] { m.Str("memberCode") },
                    "mobilenumber" => new[] { m.Str("mobileNumber") },
                    "membername" => new[] { S.FullName(m) },
                    _ => new[] { m.Str("memberCode"), m.Str("mobileNumber"), S.FullName(m) },
                }).Any(v => S.Has(v, text)));
        }).SelectMany(m =>
        {
            var ch = S.MemberChain(m);
            var p = m["participant"];
            return S.Tx(m.Str("id")).Where(t => t.Int("points") > 0 && S.In(t.Date("date"), from, to)).Select(t => new JsonObject
            {
                ["transactionNo"] = t.Str("id"), ["transactionDate"] = t.Date("date")?.ToString("dd/MM/yyyy"), ["memberCode"] = m.Str("memberCode"),
                ["memberName"] = S.FullName(m), ["firmName"] = S.Find("organisations", "id", m.Str("organisationId")).Str("name"),
                ["role"] = m.Str("role"), ["country"] = "India", ["region"] = ch?.Region.Str("regionName"), ["state"] = ch?.State.Str("stateName"),
                ["district"] = S.Find("districts", "districtID", p.Str("districtId")).Str("districtName"), ["city"] = p.Str("residentialCity"),
                ["pinccode"] = p.Str("residentialPostalCode"), ["couponCode"] = t.Str("couponCode"), ["partNo"] = t.Str("partNo"),
                ["partDescription"] = t.Str("partDescription"), ["pointsEarned"] = t.Int("points").ToString(), ["remarks"] = t.Str("description"),
                ["dataUploadDate"] = t.Str("date"), ["source"] = "MOBILEAPP", ["transactionDateOrder"] = t.Str("date"),
            });
        });
        rows = S.Eq(c.Q("sortAscending"), "false") ? rows.OrderByDescending(r => r.Str("memberCode")) : rows.OrderBy(r => r.Str("memberCode"));
        return S.Json(new JsonObject { ["earnReportDtos"] = rows.ToArr(), ["isMember"] = S.IsMember(u), ["isAsm"] = u.Str("role") == "ASM",
            ["isTso"] = u.Str("role") == "TSO", ["regionId"] = null, ["stateId"] = null });
    }

    /// <summary>ChannelSmart earn history: the user's earnings by month, then by promotion.</summary>
    static IResult EarnHistory(HttpContext c)
    {
        var u = c.Me(c.Q("userId"));
        var today = DateTime.Today;
        (DateTime? from, DateTime? to) = c.Q("range") switch
        {
            "Last 7 days" => (today.AddDays(-7), today),
            "Last 30 days" => (today.AddDays(-30), today),
            "All" => (null, null),
            _ => (S.ParseDate(c.Q("fromDate")), S.ParseDate(c.Q("toDate"))),
        };
        var items = S.Tx(u.Str("id")).Where(t => t.Int("points") > 0 && S.In(t.Date("date"), from, to))
            .GroupBy(t => new DateTime(t.Date("date").Value.Year, t.Date("date").Value.Month, 1)).OrderByDescending(g => g.Key)
            .Select(g => (JsonNode)new JsonObject
            {
                ["month"] = g.Key.ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture),
                ["description"] = $"{g.Count()} transaction(s)",
                ["points"] = g.Sum(t => t.Int("points")).ToString(),
                ["transactionList"] = g.GroupBy(t => S.Find("promotions", "id", t.Str("promotionId")).Str("name") ?? "Other")
                    .Select(p => (JsonNode)new JsonObject { ["parameter"] = p.Key, ["achievement"] = p.Count().ToString(), ["points"] = p.Sum(t => t.Int("points")) }).ToArr(),
            }).ToArr();
        return S.Json(new JsonObject { ["earnHistoryReportList"] = new JsonObject { ["totalNumberOfItems"] = items.Count, ["items"] = items } });
    }
}
