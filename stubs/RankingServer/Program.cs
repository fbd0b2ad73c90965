// Stand-in for the game's ranking server: serves the two requests the game makes (add.cgi, {uuid}.json) on loopback.
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

class Entry
{
    public string Uuid;
    public int Count;
}

static class Program
{
    static readonly Dictionary<DateTime, List<Entry>> weeks = new Dictionary<DateTime, List<Entry>>();
    static readonly Dictionary<string, bool> timeOff = new Dictionary<string, bool>();

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string prefix = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("listening on " + prefix);
        while (true)
        {
            var context = listener.GetContext();
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                context.Response.Abort();
            }
        }
    }

    static void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
        if (request.HttpMethod == "POST" && path == "/cgi-bin/sp_btl/add.cgi")
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var form = HttpUtility.ParseQueryString(body);
            string uuid = form["u"];
            int count = int.Parse(form["c"]);
            long t = long.Parse(form["t"]);
            var entries = Week(WeekOf(DateTimeOffset.FromUnixTimeSeconds(t).UtcDateTime));
            var entry = entries.Find(e => e.Uuid == uuid);
            if (entry == null)
            {
                entries.Add(new Entry { Uuid = uuid, Count = count });
            }
            else
            {
                entry.Count = count;
            }
            timeOff[uuid] = Math.Abs(t - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) > 600;
            Reply(context, 200, "text/plain", "ok");
        }
        else if (request.HttpMethod == "GET" && path.StartsWith("/cat_island/") && path.EndsWith(".json")
            && path.Length > "/cat_island/.json".Length)
        {
            string uuid = path.Substring("/cat_island/".Length, path.Length - "/cat_island/.json".Length);
            DateTime current = WeekOf(DateTime.UtcNow);
            var ranked = Ranked(current);
            var result = new
            {
                status = timeOff.GetValueOrDefault(uuid) ? "1" : "0",
                now_rank = RankOf(ranked, uuid),
                top_ranking = ranked.Take(10).Select(e => new { count = e.Count }).ToList(),
                old_rank = RankOf(Ranked(current.AddDays(-7)), uuid),
            };
            Reply(context, 200, "application/json", JsonSerializer.Serialize(result));
        }
        else
        {
            Reply(context, 404, "text/plain", "not found");
        }
    }

    static DateTime WeekOf(DateTime utc)
    {
        return utc.Date.AddDays(-(((int)utc.DayOfWeek + 6) % 7));
    }

    static List<Entry> Week(DateTime monday)
    {
        if (!weeks.TryGetValue(monday, out var entries))
        {
            entries = new List<Entry>();
            weeks[monday] = entries;
        }
        return entries;
    }

    static List<Entry> Ranked(DateTime monday)
    {
        return (weeks.GetValueOrDefault(monday) ?? new List<Entry>()).OrderByDescending(e => e.Count).ToList();
    }

    static int RankOf(List<Entry> ranked, string uuid)
    {
        return ranked.FindIndex(e => e.Uuid == uuid) + 1;
    }

    static void Reply(HttpListenerContext context, int status, string contentType, string body)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = contentType;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }
}
