// Stand-in for the event's REST server (not the real one). It answers every endpoint the MelbeTor app calls,
// with the URLs exactly as the app formats them, from seed.json held in memory: writes change
// that state so later reads show them; nothing is persisted. JSON names are the app models' property names.
using System.Globalization;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace MelbeTor.StandIn;

public static class StandInServer
{
    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonNodeOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };

    static readonly string[] EventKeys = { "EventId", "EventCode", "EventName", "Banner", "Description", "StartingDate", "EndDate",
        "IsActive", "CountryDescription", "CityDescription", "EventStateDescription", "Latitud", "Longitud", "Location",
        "PublicityActive", "ClientId" };
    static readonly string[] PersonKeys = { "PersonId", "Names", "Surnames", "Identification", "Email", "Phone", "Company" };
    static readonly string[] SpeakerKeys = { "Name", "Surname", "Email", "Company", "Job", "Biography", "Facebook", "Twitter",
        "LinkedIn", "WebPage", "Photo", "NameKey" };

    // GET {base}Path?EventId=K → the rows of that seed collection whose EventId is K (EventId itself is not sent).
    static readonly Dictionary<string, string> Lists = new()
    {
        ["GetAllVersionsApp"] = "VersionsApp", ["GetAllConferencist"] = "Conferencists", ["GetAllSchedule"] = "Schedules",
        ["GetAllGeneralIcons"] = "GeneralIcons", ["GetAllPublish"] = "Publishes", ["GetSocialMedia"] = "SocialMedia",
        ["GetAllSponsor"] = "Sponsors", ["GetAllVideoClips"] = "VideoClips", ["GetAllMenu"] = "Menus",
        ["GetAllDaySchedule"] = "Days", ["GetAllNews"] = "News", ["GetAllGallery"] = "Gallery", ["GetAllPlace"] = "PlacesTypes",
        ["GetAllQuestion"] = "Questions", ["GetAllNotification"] = "Notifications", ["GetAllDocuments"] = "Documents",
    };

    /// <summary>
    /// Builds the stand-in server bound to 127.0.0.1:<paramref name="port"/> (0 = any free port; after
    /// <c>StartAsync</c>, <c>app.Urls</c> holds the bound address, e.g. "http://127.0.0.1:40123").
    /// <paramref name="seedPath"/> defaults to seed.json beside the assembly. Each call has its own in-memory state.
    /// </summary>
    public static WebApplication Build(int port, string seedPath = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            ContentRootPath = AppContext.BaseDirectory,
            ApplicationName = typeof(StandInServer).Assembly.GetName().Name,
        });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
        var app = builder.Build();
        var db = LoadSeed(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        Map(app, db, new object());
        return app;
    }

    /// <summary>Reads the seed, replacing each {today+N} / {today-N} with that date (yyyy-MM-dd).</summary>
    public static JsonObject LoadSeed(string path)
    {
        var text = Regex.Replace(File.ReadAllText(path), @"\{today([+-]\d+)\}",
            m => DateTime.Today.AddDays(int.Parse(m.Groups[1].Value)).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        return JsonNode.Parse(text).AsObject();
    }

    static void Map(WebApplication app, JsonObject db, object gate)
    {
        // Every handler runs under one lock: the state is a plain JsonObject.
        IResult Locked(Func<JsonNode> f) { lock (gate) return Json(f()); }
        JsonArray Table(string name) => db[name] as JsonArray ?? (JsonArray)(db[name] = new JsonArray());
        IEnumerable<JsonObject> EventRows(string name, int k) => Table(name).OfType<JsonObject>().Where(o => IntOf(o, "EventId") == k);
        JsonObject Event(int k) => EventRows("Events", k).FirstOrDefault();
        JsonObject PersonOf(int k, int? id) => EventRows("Persons", k).FirstOrDefault(p => IntOf(p, "PersonId") == id);
        string PersonUrl(HttpRequest r, int k) => $"{r.Scheme}://{r.Host}/GetAllPerson?EventId={k}";
        JsonObject AsEvent(HttpRequest r, JsonObject e)
        {
            var o = Pick(e, EventKeys);
            o["PersonWebService"] = PersonUrl(r, IntOf(e, "EventId"));
            return o;
        }
        JsonObject AsEventModel(HttpRequest r, JsonObject e)
        {
            var o = Strip(e, "EventName", "ClientId");
            o["Name"] = StringOf(e, "EventName");
            o["EventCode"] = IntOf(e, "EventCode").ToString(CultureInfo.InvariantCulture);
            o["PersonWebService"] = PersonUrl(r, IntOf(e, "EventId"));
            return o;
        }
        JsonObject AsPersonModel(JsonObject p) => new()
        {
            ["PersonId"] = IntOf(p, "PersonId"), ["CompleteNames"] = $"{StringOf(p, "Names")} {StringOf(p, "Surnames")}".Trim(),
            ["Company"] = StringOf(p, "Company"), ["PersonTypeDescription"] = StringOf(p, "PersonTypeDescription"),
            ["PersonalEmail"] = StringOf(p, "Email"), ["Photo"] = StringOf(p, "Photo"),
        };
        JsonArray Rows(IEnumerable<JsonObject> rows) => new(rows.Select(o => (JsonNode)Strip(o, "EventId")).ToArray());
        void Bump(int k, string entity)
        {
            var v = EventRows("VersionsApp", k).FirstOrDefault(o => StringOf(o, "EntityModel") == entity);
            if (v != null) v["Version"] = IntOf(v, "Version") + 1;
        }
        void Upsert(string col, JsonObject row, params string[] key)
        {
            var old = Table(col).OfType<JsonObject>().FirstOrDefault(o => key.All(n => StringOf(o, n) == StringOf(row, n)));
            if (old != null) Table(col).Remove(old);
            Table(col).Add(row);
        }

        foreach (var (path, col) in Lists)
            app.MapGet("/" + path, (HttpRequest r) => Locked(() => Rows(EventRows(col, EventIdOf(r)))));

        // Client.
        app.MapGet("/GetSplasByClient", (HttpRequest r) => Locked(() =>
        {
            var c = Table("Clients").OfType<JsonObject>().FirstOrDefault(o => IntOf(o, "ClientId") == QueryInt(r, "ClientId"));
            return c == null ? null : Pick(c, "ClientId", "Name", "Splash");
        }));
        app.MapGet("/GetClient", (HttpRequest r) => Locked(() =>
        {
            var c = Table("Clients").OfType<JsonObject>().FirstOrDefault(o => IntOf(o, "ClientId") == QueryInt(r, "ClientId"));
            if (c == null) return null;
            var o = Pick(c, "ClientId", "Name", "Splash");
            o["Events"] = new JsonArray(Table("Events").OfType<JsonObject>().Where(e => IntOf(e, "ClientId") == IntOf(c, "ClientId"))
                .Select(e => (JsonNode)AsEvent(r, e)).ToArray());
            return o;
        }));

        // Event and versions.
        app.MapGet("/GetAllEvent", (HttpRequest r) => Locked(() =>
            new JsonArray(EventRows("Events", EventIdOf(r)).Select(e => (JsonNode)AsEventModel(r, e)).ToArray())));
        app.MapGet("/GetVersionsByEntity", (HttpRequest r) => Locked(() =>
        {
            var v = EventRows("VersionsApp", EventIdOf(r)).FirstOrDefault(o => StringOf(o, "EntityModel") == Query(r, "Entity"));
            return v == null ? null : Strip(v, "EventId");
        }));

        // Speakers.
        app.MapGet("/GetAddCalificationByConferencist", (HttpRequest r) => Locked(() => Rate(r, "ConferencistRatings", "ConferencistId")));
        app.MapGet("/GetAddCalificationBySchedule", (HttpRequest r) => Locked(() => Rate(r, "ScheduleRatings", "ScheduleId")));
        JsonNode Rate(HttpRequest r, string col, string idName)
        {
            Upsert(col, new JsonObject
            {
                ["EventId"] = EventIdOf(r), ["UserId"] = Query(r, "UserId") ?? "", [idName] = QueryInt(r, idName) ?? 0, ["Value"] = QueryInt(r, "Value") ?? 0,
            }, "EventId", "UserId", idName);
            return true;
        }
        app.MapGet("/GetConferencistBySchedule", (HttpRequest r) => Locked(() =>
        {
            int k = EventIdOf(r);
            var ids = EventRows("ScheduleConferencists", k).Where(l => IntOf(l, "ScheduleId") == QueryInt(r, "ScheduleId")).Select(l => IntOf(l, "ConferencistId")).ToHashSet();
            return Rows(EventRows("Conferencists", k).Where(c => ids.Contains(IntOf(c, "ConferencistId"))));
        }));
        app.MapGet("/GetScheduleByConferencist", (HttpRequest r) => Locked(() =>
        {
            int k = EventIdOf(r);
            var ids = EventRows("ScheduleConferencists", k).Where(l => IntOf(l, "ConferencistId") == QueryInt(r, "ConferencistId")).Select(l => IntOf(l, "ScheduleId")).ToHashSet();
            return Rows(EventRows("Schedules", k).Where(s => ids.Contains(IntOf(s, "ScheduleId"))));
        }));
        app.MapGet("/GetConferencistById", (HttpRequest r) => Locked(() =>
        {
            var c = EventRows("Conferencists", EventIdOf(r)).FirstOrDefault(o => IntOf(o, "ConferencistId") == QueryInt(r, "id"));
            return c == null ? null : Strip(c, "EventId");
        }));
        // PUT ModifyConferencist?id=<id>&EventId=<K> updates; PUT AddConferencist?id=<id>&EventId=<K> adds.
        app.MapPut("/ModifyConferencist", async (HttpRequest r) =>
        {
            var body = await Body(r);
            int k = EventIdOf(r), id = QueryInt(r, "id") ?? -1;
            lock (gate)
            {
                var c = EventRows("Conferencists", k).FirstOrDefault(o => IntOf(o, "ConferencistId") == id);
                if (body == null || c == null) return Results.NotFound();
                CopySpeaker(body, c);
                Bump(k, "Conferencist");
                return Json(true);
            }
        });
        app.MapPut("/AddConferencist", async (HttpRequest r) =>
        {
            var body = await Body(r);
            int k = EventIdOf(r), id = QueryInt(r, "id") ?? -1;
            lock (gate)
            {
                if (body == null || Event(k) == null) return Results.NotFound();
                if (id <= 0 || EventRows("Conferencists", k).Any(o => IntOf(o, "ConferencistId") == id)) return Results.Conflict();
                var c = new JsonObject { ["EventId"] = k, ["ConferencistId"] = id };
                CopySpeaker(body, c);
                Table("Conferencists").Add(c);
                Bump(k, "Conferencist");
                return Json(true);
            }
        });

        // Schedules by day (the other schedule endpoints are above or in Lists).
        app.MapGet("/GetAllScheduleByDay", (HttpRequest r) => Locked(() =>
        {
            // Day is sent unescaped, so it is everything between "Day=" and the last "&EventId=".
            var qs = r.QueryString.Value ?? "";
            int a = qs.IndexOf("Day=", StringComparison.OrdinalIgnoreCase), b = qs.LastIndexOf("&EventId=", StringComparison.OrdinalIgnoreCase);
            var day = a >= 0 && b > a ? Uri.UnescapeDataString(qs[(a + 4)..b]) : Query(r, "Day") ?? "";
            return Rows(EventRows("Schedules", EventIdOf(r))
                .Where(s => string.Equals(StringOf(s, "DayDescription").Trim(), day.Trim(), StringComparison.OrdinalIgnoreCase))
                .OrderBy(s => StringOf(s, "StartingHour"), StringComparer.Ordinal));
        }));

        // Installations: answers exactly true (false for an unknown event).
        app.MapGet("/AddInstallationsApp", (HttpRequest r) =>
        {
            lock (gate)
            {
                int k = EventIdOf(r);
                if (Event(k) == null) return Results.Text("false");
                Upsert("Installations", new JsonObject
                {
                    ["EventId"] = k, ["UserId"] = Query(r, "UserId") ?? "", ["TypeDevice"] = Query(r, "TypeDevice") ?? "",
                }, "EventId", "UserId", "TypeDevice");
                return Results.Text("true");
            }
        });

        // Persons, login and profile.
        app.MapGet("/GetAllPerson", (HttpRequest r) => Locked(() =>
            new JsonArray(EventRows("Persons", EventIdOf(r)).Select(p => (JsonNode)AsPersonModel(p)).ToArray())));
        app.MapGet("/Login", (HttpRequest r) => Locked(() =>
        {
            var email = (Query(r, "Email") ?? "").Trim();
            var p = EventRows("Persons", EventIdOf(r)).FirstOrDefault(o =>
                string.Equals(StringOf(o, "Email").Trim(), email, StringComparison.OrdinalIgnoreCase) && StringOf(o, "Password") == Query(r, "Password"));
            return p == null ? null : Pick(p, PersonKeys);
        }));
        app.MapGet("/GetPersonById", (HttpRequest r) => Locked(() =>
        {
            var p = PersonOf(EventIdOf(r), QueryInt(r, "PersonId"));
            return p == null ? null : Pick(p, PersonKeys);
        }));
        app.MapPut("/UpdatePerson", async (HttpRequest r) =>
        {
            var body = await Body(r);
            lock (gate)
            {
                var p = body == null ? null : PersonOf(EventIdOf(r), IntOf(body, "PersonId"));
                if (p == null) return Json(Resp(false, 0, "Persona no encontrada"));
                foreach (var key in new[] { "Names", "Surnames", "Email", "Phone", "Company" })
                    if (body[key] is JsonValue v) p[key] = v.ToString();
                return Json(Resp(true, 1, "Datos actualizados"));
            }
        });
        app.MapGet("/ChangePassword", (HttpRequest r) => Locked(() =>
        {
            var p = PersonOf(EventIdOf(r), QueryInt(r, "PersonId"));
            if (p == null) return Resp(false, 0, "Persona no encontrada");
            if (StringOf(p, "Password") != Query(r, "Password")) return Resp(false, 0, "Contraseña actual incorrecta");
            if (string.IsNullOrEmpty(Query(r, "NewPassword"))) return Resp(false, 0, "La nueva contraseña está vacía");
            p["Password"] = Query(r, "NewPassword");
            return Resp(true, 1, "Contraseña actualizada");
        }));

        // Votes.
        app.MapGet("/GetAllAnswer", (HttpRequest r) => Locked(() => Rows(EventRows("Answers", EventIdOf(r)).Where(a => IntOf(a, "QuestionId") == QueryInt(r, "QuestionId")))));
        app.MapGet("/AddQuestionAnswer", (HttpRequest r) => Locked(() =>
        {
            int k = EventIdOf(r);
            int? pid = QueryInt(r, "PersonId"), qid = QueryInt(r, "QuestionId"), aid = QueryInt(r, "AnswerId");
            if (PersonOf(k, pid) == null || !EventRows("Answers", k).Any(a => IntOf(a, "AnswerId") == aid && IntOf(a, "QuestionId") == qid))
                return Resp(false, 0, "Pregunta o respuesta no encontrada");
            if (EventRows("Votes", k).Any(v => IntOf(v, "PersonId") == pid && IntOf(v, "QuestionId") == qid))
                return Resp(false, 2, "Ya respondió esta pregunta");
            Table("Votes").Add(new JsonObject { ["EventId"] = k, ["PersonId"] = pid, ["QuestionId"] = qid, ["AnswerId"] = aid });
            return Resp(true, 1, "Respuesta registrada");
        }));

        // Gallery upload.
        app.MapPost("/AddGallery", async (HttpRequest r) =>
        {
            var body = await Body(r);
            lock (gate)
            {
                int k = EventIdOf(r);
                var photo = body?["Photo"] is JsonValue ph ? ph.ToString() : body?["NewPhoto"] is JsonValue np ? np.ToString() : "";
                if (Event(k) == null || string.IsNullOrEmpty(photo)) return Json(Resp(false, 0, "Evento o foto no válidos"));
                int id = Table("Gallery").OfType<JsonObject>().Select(g => IntOf(g, "GaleryId")).DefaultIfEmpty(0).Max() + 1;
                Table("Gallery").Add(new JsonObject
                {
                    ["EventId"] = k, ["GaleryId"] = id, ["Photo"] = photo, ["PersonId"] = IntOf(body, "PersonId"), ["Visible"] = true,
                    ["Title"] = StringOf(body, "Title"), ["Description"] = StringOf(body, "Description"),
                });
                Bump(k, "Galery");
                return Json(Resp(true, id, "Foto publicada"));
            }
        });

        // Badge printing: 1 new request (printer assigned at once), 2 printed at registration,
        // 3 already requested from a device (Message = printer), 0 unknown person or event.
        app.MapGet("/PrintBadge", (HttpRequest r) => Locked(() =>
        {
            int k = QueryInt(r, "EventIdApp") ?? -1;
            var manager = Query(r, "EventIdEventManager")?.Trim();
            var p = PersonOf(k, QueryInt(r, "PersonId"));
            if (Event(k) == null || p == null || (!string.IsNullOrEmpty(manager) && manager != k.ToString(CultureInfo.InvariantCulture)))
                return Resp(false, 0, "Persona o evento no encontrado");
            if (BoolOf(p, "PrintedAtRegistration")) return Resp(true, 2, "Escarapela impresa en el registro");
            var job = EventRows("PrintJobs", k).FirstOrDefault(j => IntOf(j, "PersonId") == IntOf(p, "PersonId"));
            if (job != null) return Resp(true, 3, StringOf(job, "NamePrint"));
            var printer = Table("Printers").FirstOrDefault()?.ToString() ?? "Impresora 1";
            Table("PrintJobs").Add(new JsonObject { ["EventId"] = k, ["PersonId"] = IntOf(p, "PersonId"), ["NamePrint"] = printer });
            return Resp(true, 1, "Solicitud de impresión recibida");
        }));
        app.MapGet("/GetPrintByUser", (HttpRequest r) => Locked(() =>
        {
            var job = EventRows("PrintJobs", EventIdOf(r)).FirstOrDefault(j => IntOf(j, "PersonId") == QueryInt(r, "PersonId"));
            return new JsonObject { ["NamePrint"] = job == null ? "" : StringOf(job, "NamePrint") };
        }));
    }

    static void CopySpeaker(JsonObject from, JsonObject to)
    {
        foreach (var key in SpeakerKeys)
        {
            var v = from.FirstOrDefault(kv => string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
            if (v is JsonValue) to[key] = v.ToString();
            else if (!to.ContainsKey(key)) to[key] = "";
        }
        if (string.IsNullOrEmpty(StringOf(to, "NameKey")) && StringOf(to, "Name").Length > 0) to["NameKey"] = StringOf(to, "Name")[..1].ToUpperInvariant();
    }

    // --- small helpers -------------------------------------------------------------------------------------------

    /// <summary>Query value parsed by hand from the raw query (empty "&&" segments skipped, '+' kept, name case-insensitive).</summary>
    static string Query(HttpRequest r, string name)
    {
        foreach (var part in (r.QueryString.Value ?? "").TrimStart('?').Split('&'))
        {
            int i = part.IndexOf('=');
            if (i > 0 && string.Equals(Uri.UnescapeDataString(part[..i]), name, StringComparison.OrdinalIgnoreCase))
                return Uri.UnescapeDataString(part[(i + 1)..]);
        }
        return null;
    }
    static int? QueryInt(HttpRequest r, string name) => int.TryParse(Query(r, name)?.Trim(), out var v) ? v : null;
    static int EventIdOf(HttpRequest r) => QueryInt(r, "EventId") ?? -1;

    static async Task<JsonObject> Body(HttpRequest r)
    {
        try { return JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync(), CaseInsensitive) as JsonObject; }
        catch (JsonException) { return null; }
    }

    static int IntOf(JsonObject o, string key) => o[key] is JsonValue v && v.TryGetValue<int>(out var i) ? i
        : int.TryParse(o[key]?.ToString(), out i) ? i : 0;
    static string StringOf(JsonObject o, string key) => o[key] is JsonValue v ? v.ToString() : "";
    static bool BoolOf(JsonObject o, string key) => o[key] is JsonValue v && v.TryGetValue<bool>(out var b) && b;

    static JsonObject Pick(JsonObject o, params string[] keys) =>
        new(keys.Where(o.ContainsKey).Select(k => KeyValuePair.Create(k, o[k]?.DeepClone())));
    static JsonObject Strip(JsonObject o, params string[] drop) =>
        new(o.Where(kv => !drop.Contains(kv.Key) && kv.Key is not ("Password" or "PrintedAtRegistration"))
            .Select(kv => KeyValuePair.Create(kv.Key, kv.Value?.DeepClone())));
    static JsonObject Resp(bool ok, int code, string message) => new() { ["IsSuccess"] = ok, ["Code"] = code, ["Message"] = message };
    static IResult Json(JsonNode n) => Results.Content(n?.ToJsonString(Out) ?? "null", "application/json; charset=utf-8");
}
