// Stand-in for the app's lottery server, which cannot be reached here. It serves the draws and
// news in data/: GET /dates (draw ids, newest first), /lotto/{id} (one draw, 404 when unknown),
// /news (news items, their images as absolute urls on this server) and /images/{file}.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace LottoServer
{
    public static class LottoServer
    {
        public static readonly string DataDir = Path.Combine(AppContext.BaseDirectory, "data");

        public static void Main(string[] args)
        {
            var app = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
            Console.WriteLine("Lotto server on " + string.Join(" ", app.Urls));
            app.WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on url (port 0 takes a free one); app.Urls gives the address.
        /// </summary>
        public static WebApplication Start(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            var app = builder.Build();
            app.Urls.Add(url);
            var draws = Read("draws.json").AsArray();

            app.MapGet("/dates", () => draws.Select(draw => (string)draw["date"]).OrderByDescending(date => date));
            app.MapGet("/lotto/{id}", (string id) =>
            {
                var draw = draws.FirstOrDefault(d => (string)d["date"] == id);
                return draw == null ? Results.NotFound() : Results.Content(draw.ToJsonString(), "application/json");
            });
            app.MapGet("/news", (HttpRequest request) =>
            {
                var news = Read("news.json").AsArray();
                foreach (var item in news)
                    item["imageSrc"] = $"{request.Scheme}://{request.Host}/{item["imageSrc"]}";
                return Results.Content(news.ToJsonString(), "application/json");
            });
            app.MapGet("/images/{file}", (string file) =>
            {
                string path = Path.Combine(DataDir, "images", Path.GetFileName(file));
                return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
            });
            app.Start();
            return app;
        }

        static JsonNode Read(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, file)));
    }
}
