// Stand-ins for the two web services the game calls: the pay endpoint (port 6808 of the server
// address: whether in-app recharge is open, the goods, and pay orders, which are never paid) and
// the app stores' version lookup (6809), which the host points the store host names at.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Answers the pay and store ports from the shared World on one background thread per port,
    /// taking the same lock on World that the game handlers take, so these replies and the game
    /// handlers run one at a time.
    /// </summary>
    public class Http
    {
        public static int PayPort = 6808;
        public static int StorePort = 6809;
        readonly World world;

        public Http(World world) { this.world = world; }

        public void Start()
        {
            Listen(PayPort, Pay);
            Listen(StorePort, Store);
        }

        void Listen(int port, Func<HttpListenerRequest, string> answer)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    string body;
                    lock (world) body = answer(c.Request);
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    c.Response.OutputStream.Write(data, 0, data.Length);
                    c.Response.Close();
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        static Dictionary<string, string> Form(HttpListenerRequest r)
        {
            string text = new StreamReader(r.InputStream).ReadToEnd();
            return text.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(kv => kv.Split('='))
                .ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "");
        }

        string Pay(HttpListenerRequest r)
        {
            Dictionary<string, string> form = Form(r);
            string action;
            form.TryGetValue("action", out action);
            switch (action)
            {
                case "isInnerBuyOpen": return world.recharge_open ? "IsOpen" : "IsClose";
                case "getInnerBuyGoods": return JsonSerializer.Serialize(world.goods);
                case "getAlipayAppPay":
                case "getWechatAppPay":
                    if (world.Player(form["account"]) == null || !world.goods.Any(g => g["id"].ToString() == form["good_id"])) return "error";
                    string order = "order-" + (world.orders.Count + 1) + "-" + form["account"] + "-" + form["good_id"];
                    world.orders.Add(order);
                    return order;
                default: return "error";
            }
        }

        string Store(HttpListenerRequest r)
        {
            string v;
            if (!world.store_versions.TryGetValue(r.QueryString["appid"] ?? r.QueryString["id"] ?? r.QueryString["package"] ?? "", out v)) return "error";
            if (r.Url.AbsolutePath.Contains("lookup")) return JsonSerializer.Serialize(new { resultCount = 1, results = new[] { new { version = v } } });
            if (r.Url.AbsolutePath.Contains("mapp_info")) return JsonSerializer.Serialize(new { app = new[] { new { versionName = v } } });
            return JsonSerializer.Serialize(new { version = v });
        }
    }
}
