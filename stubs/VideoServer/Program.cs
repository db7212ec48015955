// Stand-in for the channel's catalog web service (the real server can't be had here).
// Serves the catalog.json data file that sits beside this program, on http://127.0.0.1:PORT/.
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace VideoServer;

public static class CatalogServer
{
    static readonly JsonSerializerOptions Opts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        int port = args.Length > 0 && int.TryParse(args[0], out var p) ? p : 5080;
        Start(port);
        Console.WriteLine($"VideoServer listening on http://127.0.0.1:{port}/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        var catalog = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")))!.AsObject();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { break; }
                _ = Task.Run(() => Handle(ctx, catalog));
            }
        });
        return listener;
    }

    static void Handle(HttpListenerContext ctx, JsonObject catalog)
    {
        try
        {
            string? json;
            // JsonNode trees are not safe for concurrent reads, so answers are built under a lock.
            lock (catalog)
            {
                try { json = Route(ctx.Request, catalog)?.ToJsonString(Opts); }
                catch { json = null; }
            }
            var res = ctx.Response;
            res.StatusCode = json == null ? 404 : 200;
            res.ContentType = "application/json; charset=utf-8";
            var bytes = Encoding.UTF8.GetBytes(json ?? "{\"error\":\"not found\"}");
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes);
            res.Close();
        }
        catch { try { ctx.Response.Abort(); } catch { } }
    }

    static JsonNode? Route(HttpListenerRequest req, JsonObject catalog)
    {
        if (req.HttpMethod != "GET") return null;
        var series = catalog["series"]!.AsArray();
        var videos = catalog["videos"]!.AsArray();
        var parts = req.Url!.AbsolutePath.Trim('/').Split('/');

        static int? Num(string? s) => int.TryParse(s, out var n) ? n : null;
        static int Id(JsonNode? n) => (int)n!["Id"]!;
        static JsonNode List(IEnumerable<JsonNode?> vs)
        {
            var items = new JsonArray();
            foreach (var v in vs)
            {
                var c = v!.DeepClone().AsObject();
                c.Remove("VideoVersions");
                items.Add(c);
            }
            return new JsonObject { ["videos"] = items, ["qtTotal"] = items.Count };
        }

        switch (parts)
        {
            case ["videos", "destaques"]:
                return List(videos.Where(v => v!["Destaque"]?.GetValue<bool>() == true));
            case ["videos"]:
                var ids = (req.QueryString.GetValues("id") ?? []).Select(Num).ToHashSet();
                return List(videos.Where(v => ids.Contains(Id(v))));
            case ["videos", var vid]:
                return videos.FirstOrDefault(v => Id(v) == Num(vid))?.DeepClone();
            case ["series"]:
                return new JsonObject { ["series"] = series.DeepClone() };
            case ["series", var sid, "videos"] when series.Any(s => Id(s) == Num(sid)):
                return List(videos.Where(v => Id(v!["Series"]) == Num(sid)));
            default:
                return null;
        }
    }
}
