// Stand-in for the two web services the app calls, which can't be reached from here: the Brightcove
// video library (find_playlist_by_id, search_videos) and the app's own API (/account/login,
// /status/create). One HttpListener on 127.0.0.1, data from data.json; the signing key and the library
// token come from FENRITO_API_USERNAME, FENRITO_API_PASSWORD and BRIGHTCOVE_TOKEN.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Fenrito.TV.Server
{
    public class WebServices : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly JsonObject _data;

        /// <summary>The statuses posted to /status/create, in order.</summary>
        public List<JsonObject> Statuses { get; } = new List<JsonObject>();

        public WebServices(int p_Port)
        {
            _data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
            _listener.Prefixes.Add("http://127.0.0.1:" + p_Port + "/");
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    var context = await _listener.GetContextAsync();
                    _ = Task.Run(() => Answer(context));
                }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }

        void Answer(HttpListenerContext p_Context)
        {
            var request = p_Context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream))
                body = reader.ReadToEnd();

            (int, JsonNode) answer;
            lock (Statuses)
            {
                switch (request.HttpMethod + " " + request.Url.AbsolutePath)
                {
                    case "POST /account/login": answer = IsSigned(request) ? Login(JsonNode.Parse(body)) : Unauthorized(); break;
                    case "POST /status/create": answer = IsSigned(request) ? CreateStatus(JsonNode.Parse(body).AsObject()) : Unauthorized(); break;
                    case "GET /services/library": answer = Library(request.QueryString); break;
                    default: answer = (404, Error("unknown address")); break;
                }
            }

            var bytes = Encoding.UTF8.GetBytes(answer.Item2.ToJsonString());
            p_Context.Response.StatusCode = answer.Item1;
            p_Context.Response.ContentType = "application/json";
            p_Context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            p_Context.Response.Close();
        }

        /// <summary>Authorization: Fenrito NAME:SIGNATURE, the HMAC-SHA256 of the Date header keyed with the API password.</summary>
        static bool IsSigned(HttpListenerRequest p_Request)
        {
            var name = Environment.GetEnvironmentVariable("FENRITO_API_USERNAME");
            var password = Environment.GetEnvironmentVariable("FENRITO_API_PASSWORD");
            var date = p_Request.Headers["Date"];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password) || date == null)
                return false;

            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(password)))
            {
                var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(date)));
                return p_Request.Headers["Authorization"] == "Fenrito " + name + ":" + signature;
            }
        }

        (int, JsonNode) Login(JsonNode p_Body)
        {
            var user = Users().FirstOrDefault(u =>
                string.Equals((string)u["email"], (string)p_Body["UserName"], StringComparison.OrdinalIgnoreCase) &&
                (string)u["password"] == (string)p_Body["Password"]);
            if (user == null)
                return (404, Error("unknown user or wrong password"));

            return (200, new JsonObject { ["Entity"] = new JsonObject { ["User"] = new JsonObject { ["ID"] = (string)user["id"] } } });
        }

        (int, JsonNode) CreateStatus(JsonObject p_Status)
        {
            var userId = (string)p_Status["UserId"];
            if (!Users().Any(u => (string)u["id"] == userId))
                return (404, Error("unknown user"));

            p_Status["ID"] = (Statuses.Count + 1).ToString();
            Statuses.Add(p_Status);
            Console.WriteLine("STATUS " + p_Status["ID"] + " by " + userId + ": " + p_Status["Text"]);
            return (200, p_Status.DeepClone());
        }

        (int, JsonNode) Library(NameValueCollection p_Query)
        {
            if (p_Query["token"] != Environment.GetEnvironmentVariable("BRIGHTCOVE_TOKEN"))
                return (200, Error("invalid token"));

            switch (p_Query["command"])
            {
                case "find_playlist_by_id":
                    var playlist = _data["playlists"].AsArray().FirstOrDefault(p => (string)p["id"] == p_Query["playlist_id"]);
                    if (playlist == null)
                        return (200, Error("unknown playlist"));

                    var ids = playlist["videos"].AsArray().Select(id => (string)id).ToList();
                    return (200, new JsonObject
                    {
                        ["id"] = (string)playlist["id"],
                        ["name"] = (string)playlist["name"],
                        ["videos"] = new JsonArray(Page(Videos().Where(v => ids.Contains((string)v["id"])).OrderBy(v => ids.IndexOf((string)v["id"])), p_Query).ToArray())
                    });

                case "search_videos":
                    var words = (p_Query["all"] ?? "").Replace("search_text:", "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var found = Videos().Where(v => words.All(w => ((string)v["name"] + " " + (string)v["shortDescription"]).Contains(w, StringComparison.OrdinalIgnoreCase))).ToList();
                    var items = Page(found, p_Query).ToArray();
                    return (200, new JsonObject
                    {
                        ["items"] = new JsonArray(items),
                        ["page_number"] = int.TryParse(p_Query["page_number"], out var number) ? number : 0,
                        ["page_size"] = int.TryParse(p_Query["page_size"], out var size) ? size : items.Length,
                        ["total_count"] = found.Count
                    });

                default:
                    return (200, Error("unknown command"));
            }
        }

        /// <summary>The page that page_size and page_number ask for, or all when they are not given.</summary>
        static IEnumerable<JsonNode> Page(IEnumerable<JsonNode> p_Videos, NameValueCollection p_Query)
        {
            if (int.TryParse(p_Query["page_size"], out var size))
                p_Videos = p_Videos.Skip(size * (int.TryParse(p_Query["page_number"], out var number) ? number : 0)).Take(size);
            return p_Videos.Select(v => v.DeepClone());
        }

        IEnumerable<JsonNode> Users()
        {
            return _data["users"].AsArray();
        }

        IEnumerable<JsonNode> Videos()
        {
            return _data["videos"].AsArray();
        }

        static (int, JsonNode) Unauthorized()
        {
            return (401, Error("request not signed"));
        }

        static JsonObject Error(string p_Message)
        {
            return new JsonObject { ["error"] = new JsonObject { ["message"] = p_Message } };
        }
    }
}
