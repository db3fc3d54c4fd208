// Stand-in for the muaban.net classifieds site, which can't be reached here: serves the made-up
// listings of listings.json as JSON on 127.0.0.1, five to a list page.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public class MuabanSite
{
    private readonly HttpListener listener = new HttpListener();
    private readonly JArray listings = JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "listings.json")));

    public static void Main(string[] args)
    {
        new MuabanSite().Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start(int port)
    {
        this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        this.listener.Start();
        new Thread(this.Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        this.listener.Close();
    }

    private void Serve()
    {
        while (this.listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = this.listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            this.Answer(context);
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
        var query = context.Request.QueryString;
        JToken body = null;
        if (path.Length == 1 && path[0] == "listings")
        {
            int page = int.Parse(query["page"] ?? "1");
            body = new JArray(this.listings
                .Where(l => ((string)l["title"]).IndexOf(query["q"] ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(l => string.IsNullOrEmpty(query["category"]) || string.Equals((string)l["category"], query["category"], StringComparison.OrdinalIgnoreCase))
                .Skip((page - 1) * 5).Take(5)
                .Select(l => new JObject { ["id"] = l["id"], ["url"] = "/listings/" + l["id"] }));
        }
        else if (path.Length == 2 && path[0] == "listings")
        {
            body = this.listings.FirstOrDefault(l => (string)l["id"] == path[1])?.DeepClone();
            if (body != null)
            {
                body["url"] = "/listings/" + path[1];
            }
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body == null ? "" : body.ToString());
        context.Response.StatusCode = body == null ? 404 : 200;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
