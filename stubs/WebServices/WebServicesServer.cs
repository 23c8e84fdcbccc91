// Stand-in for the three remote hosts the program calls (app-service.example, reader-app.example,
// edu-portal.example). A small HTTP server on 127.0.0.1 that the program reaches as its HTTP proxy
// (http_proxy), so the program's host names stay as they are. It answers only the endpoints the
// program calls, from the data in its folder (books/, data/): registration stores the user, login
// checks the password and issues a token, user/get answers for that token (401 otherwise), the
// bookshelf lists the books of books/ with their archives (Range answered with 206) and covers,
// statistics calls are recorded, the diary of the class asked and the news come from data/, an
// update installer from data/updates/ or a test's PublishAppVersion. Nothing is bought: user/get
// lists no purchased courses, whatever the state file or data/ hold, and every activation code is
// refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServices
{
    public class WebServicesServer : IDisposable
    {
        public const string APP_SERVICE_HOST = "app-service.example";
        public const string READER_APP_HOST = "reader-app.example";
        public const string EDU_PORTAL_HOST = "edu-portal.example";
        private const int ARCHIVE_CHUNK_SIZE = 1024;
        private const int ARCHIVE_CHUNK_DELAY_MS = 100;

        public class User
        {
            public string Id, Login, Password, Name, Surname, Patronymic, Email;
            public int? CustomerId;
        }

        private class State
        {
            public List<User> Users = new List<User>();
            public Dictionary<string, string> Tokens = new Dictionary<string, string>();
            public int LastCustomerId = 1000;
        }

        private class Book
        {
            public JObject Config;
            public byte[] Archive;
            public byte[] Cover;
            public string CourseId => (string)Config["CourseId"];
        }

        private readonly string DataDir;
        private readonly string StateFile;
        private readonly object Sync = new object();
        private readonly List<Book> Books = new List<Book>();
        private readonly Dictionary<string, JObject> PublishedVersions = new Dictionary<string, JObject>();
        private readonly Dictionary<string, byte[]> UpdateFiles = new Dictionary<string, byte[]>();
        private State Data = new State();
        private TcpListener Listener;

        /// <summary>
        /// Each statistics call as its query parameters, in the order they came.
        /// </summary>
        public List<Dictionary<string, string>> Statistics { get; } = new List<Dictionary<string, string>>();

        public int Port { get; private set; }

        /// <param name="dataDir">The folder with books/ and data/.</param>
        /// <param name="stateFile">Where users and tokens are kept between runs; null keeps them in memory.</param>
        public WebServicesServer(string dataDir, string stateFile = null)
        {
            DataDir = dataDir;
            StateFile = stateFile;
            if (StateFile != null && File.Exists(StateFile))
            {
                Data = JsonConvert.DeserializeObject<State>(File.ReadAllText(StateFile));
            }
            foreach (var folder in Directory.GetDirectories(Path.Combine(DataDir, "books")).OrderBy(x => x))
            {
                Books.Add(LoadBook(folder));
            }
        }

        /// <summary>
        /// A book folder becomes its archive (zipped here) and its cover (__addition/{Cover}).
        /// </summary>
        private static Book LoadBook(string folder)
        {
            var book = new Book { Config = JObject.Parse(File.ReadAllText(Path.Combine(folder, "config.json"))) };
            var coverPath = Path.Combine(folder, "__addition", (string)book.Config["Cover"] ?? "");
            book.Cover = File.Exists(coverPath) ? File.ReadAllBytes(coverPath) : null;
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        var key = file.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
                        using (var entry = zip.CreateEntry(key).Open())
                        {
                            var bytes = File.ReadAllBytes(file);
                            entry.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                book.Archive = memory.ToArray();
            }
            return book;
        }

        public int Start(int port = 0)
        {
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            return Port;
        }

        public void Dispose()
        {
            Listener?.Stop();
        }

        /// <summary>
        /// A new version of a product in news/get, with its installer at /updates/{fileName}
        /// (otherwise served from data/updates/).
        /// </summary>
        public void PublishAppVersion(string productId, string version, string fileName, byte[] installer)
        {
            lock (Sync)
            {
                PublishedVersions[productId] = JObject.FromObject(new { Id = productId, Version = version, DownloadPath = $"http://{APP_SERVICE_HOST}/updates/{fileName}" });
                UpdateFiles[fileName] = installer;
            }
        }

        public User FindUser(string login)
        {
            lock (Sync) return Data.Users.FirstOrDefault(x => x.Login == login);
        }

        private void SaveState()
        {
            if (StateFile != null) File.WriteAllText(StateFile, JsonConvert.SerializeObject(Data));
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        // ---- HTTP ----

        private class Request
        {
            public string Method;
            public Uri Url;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Body = "";
            public string Query(string name) => HttpUtility.ParseQueryString(Url.Query)[name];
        }

        private class Response
        {
            public int Status = 200;
            public string ContentType = "application/json; charset=utf-8";
            public byte[] Body = new byte[0];
            public bool Throttled;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();

            public static Response Json(object value, int status = 200)
            {
                return new Response { Status = status, Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)) };
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r') line.Add((byte)b);
            }
            return b < 0 && line.Count == 0 ? null : Encoding.UTF8.GetString(line.ToArray());
        }

        /// <summary>
        /// Answers the requests of one connection in turn (HTTP/1.1 keeps it open) until the
        /// client closes it.
        /// </summary>
        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    while (ServeRequest(stream)) { }
                }
                catch (Exception e)
                {
                    Console.WriteLine("connection closed: " + e.Message);
                }
            }
        }

        private bool ServeRequest(Stream stream)
        {
            var requestLine = ReadLine(stream)?.Split(' ');
            if (requestLine == null || requestLine.Length < 2) return false;
            var request = new Request { Method = requestLine[0] };
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            // A proxy request names the whole address; a direct one only the path.
            request.Url = requestLine[1].StartsWith("http://")
                ? new Uri(requestLine[1])
                : new Uri("http://" + request.Headers["Host"] + requestLine[1]);
            if (request.Headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            {
                var go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(go, 0, go.Length);
            }
            if (request.Headers.TryGetValue("Content-Length", out string length))
            {
                var body = new byte[int.Parse(length)];
                int read = 0, count;
                while (read < body.Length && (count = stream.Read(body, read, body.Length - read)) > 0) read += count;
                request.Body = Encoding.UTF8.GetString(body, 0, read);
            }
            Console.WriteLine("{0} {1}", request.Method, request.Url);
            Write(stream, Route(request));
            return !(request.Headers.TryGetValue("Connection", out string connection) && connection.Equals("close", StringComparison.OrdinalIgnoreCase));
        }

        private static void Write(Stream stream, Response response)
        {
            var head = new StringBuilder();
            head.AppendFormat("HTTP/1.1 {0} {1}\r\n", response.Status, ((HttpStatusCode)response.Status).ToString());
            head.AppendFormat("Content-Type: {0}\r\nContent-Length: {1}\r\n", response.ContentType, response.Body.Length);
            foreach (var header in response.Headers) head.AppendFormat("{0}: {1}\r\n", header.Key, header.Value);
            head.Append("\r\n");
            var bytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(bytes, 0, bytes.Length);
            // Archives go out a kilobyte at a time, as over a slow line, so a download can be seen and cancelled.
            int chunk = response.Throttled ? ARCHIVE_CHUNK_SIZE : Math.Max(response.Body.Length, 1);
            for (int offset = 0; offset < response.Body.Length; offset += chunk)
            {
                stream.Write(response.Body, offset, Math.Min(chunk, response.Body.Length - offset));
                stream.Flush();
                if (response.Throttled) Thread.Sleep(ARCHIVE_CHUNK_DELAY_MS);
            }
        }

        private Response Route(Request request)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/');
            switch (request.Url.Host)
            {
                case READER_APP_HOST:
                    return new Response { ContentType = "text/plain", Body = Encoding.UTF8.GetBytes("ok") };
                case EDU_PORTAL_HOST:
                    if (path == "/local/school/api.php") return RecordStatistics(request);
                    if (path == "/test1.php") return Diary(request);
                    return new Response { ContentType = "text/plain", Body = Encoding.UTF8.GetBytes("ok") };
                case APP_SERVICE_HOST:
                    lock (Sync) return AppService(request, path);
            }
            return new Response { Status = 404 };
        }

        // ---- app-service.example ----

        /// <summary>
        /// The v1 envelope; an error always names its result.
        /// </summary>
        private static Response V1(object data, string error = null)
        {
            return Response.Json(new { data, result = error == null ? "ok" : "error", error });
        }

        private User Authorized(Request request)
        {
            request.Headers.TryGetValue("Authorization", out string token);
            return token != null && Data.Tokens.TryGetValue(token, out string login) ? Data.Users.FirstOrDefault(x => x.Login == login) : null;
        }

        private Response AppService(Request request, string path)
        {
            if (path == "/api/v1/user/login") return Login(request.Query("login"), request.Query("pass"));
            if (path == "/api/v1/user/register") return Register(JObject.Parse(request.Body));
            if (path == "/api/v1/user/customerId/create")
            {
                Data.LastCustomerId++;
                SaveState();
                return V1(Data.LastCustomerId);
            }
            if (path == "/api/v1/news/get") return News();
            if (path.StartsWith("/updates/"))
            {
                var fileName = path.Substring(9);
                var dataFile = Path.Combine(DataDir, "data", "updates", fileName);
                if (!UpdateFiles.TryGetValue(fileName, out byte[] installer) && File.Exists(dataFile)) installer = File.ReadAllBytes(dataFile);
                return installer != null
                    ? new Response { ContentType = "application/octet-stream", Body = installer }
                    : new Response { Status = 404 };
            }
            if (path == "/api/v1/book/cover/get")
            {
                var book = Books.FirstOrDefault(x => x.CourseId == request.Query("courseId"));
                return book?.Cover == null ? new Response { Status = 404 } : new Response { ContentType = "image/png", Body = book.Cover };
            }
            if (path.StartsWith("/books/") && path.EndsWith(".zip")) return Archive(request, path.Substring(7, path.Length - 11));

            var user = Authorized(request);
            if (user == null) return new Response { Status = 401 };
            switch (path)
            {
                case "/api/v1/user/get":
                    return V1(Profile(user));
                case "/api/v1/user/activate/code":
                    return V1(null, "Код не найден или уже использован");
                case "/api/app/v2/bookshelf":
                    return Response.Json(new { data = Books.Select(BookItem), errors = new object[0], meta = (object)null });
            }
            return new Response { Status = 404 };
        }

        /// <summary>
        /// data/news.json with the versions published since the start in place of their products' entries.
        /// </summary>
        private Response News()
        {
            var news = JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "data", "news.json")));
            var versions = ((JArray)news["CurrentAppVersions"]).Where(x => !PublishedVersions.ContainsKey((string)x["Id"])).Concat(PublishedVersions.Values);
            news["CurrentAppVersions"] = new JArray(versions);
            return new Response { Body = Encoding.UTF8.GetBytes(news.ToString()) };
        }

        private Response Login(string login, string password)
        {
            var user = Data.Users.FirstOrDefault(x => x.Login == login);
            if (user == null || user.Password != password) return V1(null, "Неверный логин или пароль");
            var token = Guid.NewGuid().ToString("N");
            Data.Tokens[token] = login;
            SaveState();
            return V1(token);
        }

        private Response Register(JObject body)
        {
            var fields = new Dictionary<string, string> { { "login", "логин" }, { "name", "имя" }, { "surname", "фамилия" }, { "email", "электронная почта" }, { "password", "пароль" } };
            foreach (var field in fields)
            {
                if (string.IsNullOrWhiteSpace((string)body[field.Key])) return V1(null, "Не заполнено поле: " + field.Value);
            }
            var login = (string)body["login"];
            if (Data.Users.Any(x => x.Login == login)) return V1(null, "Пользователь с таким логином уже существует");
            var customerId = (int?)body["CustomerId"];
            Data.Users.Add(new User
            {
                Id = Guid.NewGuid().ToString(),
                Login = login,
                Password = (string)body["password"],
                Name = (string)body["name"],
                Surname = (string)body["surname"],
                Patronymic = (string)body["patronymic"],
                Email = (string)body["email"],
                CustomerId = customerId > 0 ? customerId : null
            });
            SaveState();
            return V1("ok");
        }

        /// <summary>
        /// Every user is in the sample school's class (data/school.json); no course is bought.
        /// </summary>
        private object Profile(User user)
        {
            var school = JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "data", "school.json")));
            return new
            {
                id = user.Id,
                moodleId = user.Id,
                userName = user.Name,
                login = user.Login,
                surname = user.Surname,
                patronymic = user.Patronymic,
                email = user.Email,
                customerId = user.CustomerId,
                role = 0,
                schools = school["schools"],
                classes = school["classes"],
                courses = new object[0]
            };
        }

        private object BookItem(Book book)
        {
            return new
            {
                id = (string)book.Config["Id"],
                courseId = book.CourseId,
                title = (string)book.Config["Name"],
                author = (string)book.Config["Author"],
                description = (string)book.Config["Description"],
                coverUrl = $"http://{APP_SERVICE_HOST}/api/v1/book/cover/get?courseId={book.CourseId}&quality=mid",
                archiveUrl = $"http://{APP_SERVICE_HOST}/books/{book.CourseId}.zip",
                bookStoreUrl = $"https://bookstore.example/catalog/{book.CourseId}/",
                additionItems = new[] { new { key = "version", tag = "config", value = (string)book.Config["Version"] } }
            };
        }

        /// <summary>
        /// "Range: bytes=N-" gets the rest of the archive from N with 206.
        /// </summary>
        private Response Archive(Request request, string courseId)
        {
            var book = Books.FirstOrDefault(x => x.CourseId == courseId);
            if (book == null) return new Response { Status = 404 };
            var response = new Response { ContentType = "application/zip", Body = book.Archive, Throttled = true };
            if (request.Headers.TryGetValue("Range", out string range) && range.StartsWith("bytes=") && range.EndsWith("-"))
            {
                int from = int.Parse(range.Substring(6, range.Length - 7));
                response.Status = 206;
                response.Body = book.Archive.Skip(from).ToArray();
                response.Headers["Content-Range"] = $"bytes {from}-{book.Archive.Length - 1}/{book.Archive.Length}";
            }
            return response;
        }

        // ---- edu-portal.example ----

        private Response RecordStatistics(Request request)
        {
            var query = HttpUtility.ParseQueryString(request.Url.Query);
            var entry = query.AllKeys.Where(key => key != null && key != "secret").ToDictionary(key => key, key => query[key]);
            lock (Sync) Statistics.Add(entry);
            return V1(entry.ContainsKey("action") ? (object)"ok" : new string[0]);
        }

        /// <summary>
        /// The lessons of data/diary.json of the class asked (cid), with the name of the user the
        /// e-mail belongs to.
        /// </summary>
        private Response Diary(Request request)
        {
            var diary = JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "data", "diary.json")));
            var classId = request.Query("cid");
            var lessons = ((JArray)diary["data"]).Select(day => new JArray(day.Where(lesson => (string)lesson["cid"] == classId)));
            diary["data"] = new JArray(lessons.Where(day => day.Count > 0));
            User user;
            lock (Sync) user = Data.Users.FirstOrDefault(x => x.Email == request.Query("email"));
            diary["username"] = user == null ? "" : $"{user.Surname} {user.Name}";
            return new Response { Body = Encoding.UTF8.GetBytes(diary.ToString()) };
        }

        /// <summary>
        /// WebServices.exe [port] [state file]: serves until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            var dataDir = AppDomain.CurrentDomain.BaseDirectory;
            var server = new WebServicesServer(dataDir, args.Length > 1 ? args[1] : null);
            int port = server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("listening on 127.0.0.1:{0}", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
