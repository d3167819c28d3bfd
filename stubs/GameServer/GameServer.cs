// Plain stand-in of the game's server: HTTP on 127.0.0.1 only. Serves xmlversion.php and the data zip (the tables
// folder zipped with the files at the root), version.php, conf.php, Marketing.txt, the asset patch lists under
// /AssetBundles/AOS/ (plus any .unity3d in the bundles folder) and POST protocolz.php with the "enc" envelope.
// Usable in-process: new GameServer(tables, players).Start(0); Port and Data give the port and the players' state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace StandInServer
{
    public class GameServer
    {
        public string TablesFolder;
        public string BundlesFolder;
        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
        public PlayerFile Data { get { return Commands.Data; } }
        public Commands Commands { get; private set; }
        public Action<string> Log = delegate { };

        HttpListener listener;
        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public GameServer(string tablesFolder = null, string playersFile = null, string bundlesFolder = null)
        {
            playersFile = playersFile ?? Path.Combine(AppContext.BaseDirectory, "players.json");
            if (!File.Exists(playersFile)) playersFile = Path.Combine(SourceFolder(), "players.json");
            TablesFolder = tablesFolder ?? FindUp(Path.Combine("003_Protocol", "Data", "Tables"));
            BundlesFolder = bundlesFolder ?? Path.Combine(SourceFolder(), "AssetBundles");
            Commands = new Commands(PlayerFile.Load(playersFile), new Tables(TablesFolder));
        }

        // The repository folder below the current or the program's folder (for runs from any place in the tree).
        static string FindUp(string relative)
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, SourceFolder() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, relative);
                    if (Directory.Exists(p)) return p;
                }
            }
            return relative;
        }

        // This file's folder when it was compiled (stubs/GameServer in the repository).
        static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(file);
        }

        // port 0 picks a free one.
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            Commands.BaseUrl = BaseUrl;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        async Task Loop()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = req.Url.AbsolutePath;
            string type = "application/json";
            byte[] body;
            try
            {
                if (path.EndsWith("/protocolz.php")) { body = Encoding.ASCII.GetBytes(Protocol(req)); type = "text/plain"; }
                else if (path.EndsWith("/xmlversion.php")) body = Json(XmlVersion(req));
                else if (path.StartsWith("/data/")) { body = TablesZip(); type = "application/zip"; }
                else if (path.EndsWith("/version.php")) body = Json(new JsonObject { ["GameUrl"] = Uri.EscapeDataString(BaseUrl + "/protocolz.php"), ["ImageUrl"] = Uri.EscapeDataString(BaseUrl + "/") });
                else if (path.EndsWith("imageUpload.php")) { body = Encoding.ASCII.GetBytes(Commands.ImageUpload(ReadAll(req), req.ContentType ?? "", path.EndsWith("/blogimageUpload.php"))); type = "text/plain"; }
                else if (Commands.Image(path) != null) { body = Commands.Image(path); type = "image/png"; }
                else if (path == "/me" || path == "/me/friends") lock (Commands) body = Json(Commands.Graph(path, req.QueryString["access_token"] ?? ""));
                else if (path.StartsWith("/1.1/")) lock (Commands) body = Json(Commands.Twitter(path, req.QueryString["oauth_token"] ?? System.Text.RegularExpressions.Regex.Match(req.Headers["Authorization"] ?? "", "oauth_token=\"([^\"]*)\"").Groups[1].Value, Uri.UnescapeDataString(Encoding.UTF8.GetString(ReadAll(req)).Replace("status=", ""))));
                else if (path.EndsWith("/conf.php")) body = Json(Conf());
                else if (path.EndsWith("/QUAREVANAsset.xml")) { body = Encoding.UTF8.GetBytes(AssetList()); type = "text/xml"; }
                else if (path.EndsWith("/QUAREVANPatch.xml")) { body = Encoding.UTF8.GetBytes("<LorvoVio QUAREVANAssetPatchRev=\"0\"><QUAREVANAssetPatchs /></LorvoVio>"); type = "text/xml"; }
                else if (path.EndsWith("/Marketing.txt")) { body = Encoding.UTF8.GetBytes(Data.Marketing); type = "text/plain"; }
                else if (path.EndsWith(".unity3d") && File.Exists(Bundle(path))) { body = File.ReadAllBytes(Bundle(path)); type = "application/octet-stream"; }
                else { ctx.Response.StatusCode = 404; body = new byte[0]; }
            }
            catch (Exception e)
            {
                Log("error " + path + ": " + e);
                ctx.Response.StatusCode = 500;
                body = new byte[0];
            }
            Log(req.HttpMethod + " " + req.Url.PathAndQuery + " -> " + ctx.Response.StatusCode);
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static byte[] ReadAll(HttpListenerRequest req) { MemoryStream m = new MemoryStream(); req.InputStream.CopyTo(m); return m.ToArray(); }

        static byte[] Json(JsonNode n) { return Encoding.ASCII.GetBytes(n.ToJsonString(WriteOptions)); }

        // POST enc=<hex> (form-urlencoded or multipart, as a WWWForm sends it) -> hex of the encrypted reply.
        string Protocol(HttpListenerRequest req)
        {
            string form;
            using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) form = r.ReadToEnd();
            string enc;
            int m = form.IndexOf("name=\"enc\"");
            if (m >= 0)
            {
                int start = form.IndexOf("\r\n\r\n", m) + 4;
                enc = form.Substring(start, form.IndexOf("\r\n", start) - start);
            }
            else enc = HttpUtility.ParseQueryString(form)["enc"] ?? "";
            string text = Envelope.Decrypt(enc);
            JsonObject reply;
            lock (Commands) reply = Commands.Handle(JsonNode.Parse(text).AsObject());
            string json = reply.ToJsonString(WriteOptions);
            Log("  " + text + "\n  => " + json);
            return Envelope.Encrypt(json);
        }

        // XMLVer is taken from the tables' contents; "OK" only when the client already holds that version.
        JsonObject XmlVersion(HttpListenerRequest req)
        {
            string ver = TablesVersion();
            return new JsonObject
            {
                ["status"] = req.QueryString["XMLVer"] == ver ? "OK" : "UPDATE",
                ["XMLUrl"] = BaseUrl + "/data/" + ver + ".zip",
                ["XMLVer"] = ver
            };
        }

        IEnumerable<string> TableFiles()
        {
            if (!Directory.Exists(TablesFolder)) return new string[0];
            return Directory.GetFiles(TablesFolder).OrderBy(f => f, StringComparer.Ordinal);
        }

        public string TablesVersion()
        {
            using (SHA1 sha = SHA1.Create())
            {
                foreach (string f in TableFiles())
                {
                    byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(f));
                    sha.TransformBlock(name, 0, name.Length, null, 0);
                    byte[] data = File.ReadAllBytes(f);
                    sha.TransformBlock(data, 0, data.Length, null, 0);
                }
                sha.TransformFinalBlock(new byte[0], 0, 0);
                return (BitConverter.ToUInt32(sha.Hash, 0) % 1000000000u + 1).ToString();
            }
        }

        // The tables folder's files at the root of the zip (EtceteraBindingAndroid.unzip extracts it to Documents/{XMLVer}/).
        public byte[] TablesZip()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (string f in TableFiles()) zip.CreateEntryFromFile(f, Path.GetFileName(f));
                }
                return ms.ToArray();
            }
        }

        JsonObject Conf()
        {
            JsonObject o = new JsonObject();
            foreach (KeyValuePair<string, int> kv in Data.Conf) o[kv.Key] = kv.Value;
            return o;
        }

        string Bundle(string path) { return Path.Combine(BundlesFolder, Path.GetFileName(path)); }

        // <LorvoVio Rev><QUAREVANAssets><QUAREVANAsset AssetName Rev Entity/>...: one entry per .unity3d in the folder.
        string AssetList()
        {
            StringBuilder sb = new StringBuilder("<LorvoVio Rev=\"0\"><QUAREVANAssets>");
            if (Directory.Exists(BundlesFolder))
            {
                foreach (string f in Directory.GetFiles(BundlesFolder, "*.unity3d").OrderBy(f => f, StringComparer.Ordinal))
                {
                    sb.AppendFormat("<QUAREVANAsset AssetName=\"{0}\" Rev=\"0\" Entity=\"\" />", System.Security.SecurityElement.Escape(Path.GetFileNameWithoutExtension(f)));
                }
            }
            return sb.Append("</QUAREVANAssets></LorvoVio>").ToString();
        }
    }
}
