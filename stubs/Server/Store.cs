// The store's part of the web-server stand-in: categories, products, theme packs, books and hot words
// from the data file store.json, search, collections, history, borrowed items and coin purchases.
// Product records are served in the shape ZhiShiItemBean.parseJsonObject reads, with the caller's
// purchase state; relative image and resource paths get the server's address. A product's lesson
// is served as a bundle at res/<lesson>.unity3d, in the shape the engine's AssetBundle stand-in
// reads, and images as small PNGs at img/<name>.png.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace Server
{
    public partial class AppServer
    {
        public class Borrowed
        {
            public int ProductId;
            public string DeviceId;
            public DateTime Expires;
        }

        const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        JsonObject store;
        readonly Dictionary<int, List<int>> collections = new Dictionary<int, List<int>>();
        readonly Dictionary<int, List<int>> histories = new Dictionary<int, List<int>>();
        readonly Dictionary<int, Dictionary<int, DateTime>> purchases = new Dictionary<int, Dictionary<int, DateTime>>();
        public readonly Dictionary<int, List<Borrowed>> Borrows = new Dictionary<int, List<Borrowed>>();

        static T Of<T>(Dictionary<int, T> d, User u) where T : new()
        {
            if (!d.TryGetValue(u.Id, out var v)) d[u.Id] = v = new T();
            return v;
        }

        public List<int> Collections(User u) { lock (gate) return Of(collections, u).ToList(); }
        public List<int> History(User u) { lock (gate) return Of(histories, u).ToList(); }

        // The end of a user's purchase of a product, if still running.
        public DateTime? Bought(User u, int productId)
        {
            lock (gate) return u != null && Of(purchases, u).TryGetValue(productId, out var end) && end > DateTime.Now ? end : (DateTime?)null;
        }

        // A device lends a product to a user for some days (the scan of an institution's code).
        public void Borrow(User u, string deviceId, int productId, int days)
        {
            lock (gate)
            {
                var list = Of(Borrows, u);
                list.RemoveAll(b => b.ProductId == productId);
                list.Add(new Borrowed { ProductId = productId, DeviceId = deviceId, Expires = DateTime.Now.AddDays(days) });
            }
        }

        IEnumerable<JsonObject> Rows(string name) { return store[name].AsArray().Select(n => n.AsObject()); }
        JsonObject ProductData(int id) { return Rows("products").FirstOrDefault(p => Int(p, "id") == id); }
        static int Int(JsonObject o, string k) { return o[k] == null ? 0 : o[k].GetValue<int>(); }
        static bool Flag(JsonObject o, string k) { return o[k] != null && o[k].GetValue<bool>(); }
        static string Str(JsonObject o, string k) { return o[k] == null ? "" : o[k].GetValue<string>(); }
        static int Number(string s, int fallback) { return int.TryParse(s, out int n) ? n : fallback; }
        string Url(string path) { return path == "" ? "" : BaseUrl + path; }
        string Bundle(JsonObject o) { return o["lesson"] == null ? "" : Url("res/" + Str(o, "lesson") + ".unity3d"); }

        // One page of records, as the list calls read it (content.records).
        static object Page(Request r, IEnumerable<object> all)
        {
            var list = all.ToList();
            int size = Math.Max(1, Number(r.Query["size"], 10)), cp = Math.Max(1, Number(r.Query["cp"], 1));
            return new { records = list.Skip((cp - 1) * size).Take(size).ToList(), total = list.Count, size, current = cp };
        }

        // A product record for the caller u (may be null).
        JsonObject Product(JsonObject p, User u)
        {
            var now = DateTime.Now;
            int id = Int(p, "id");
            var end = Bought(u, id);
            var o = new JsonObject
            {
                ["id"] = id, ["categoryId"] = Int(p, "categoryId"), ["level1Category"] = Int(p, "level1Category"),
                ["mainTitle"] = Str(p, "mainTitle"), ["subTitle"] = Str(p, "subTitle"), ["summary"] = Str(p, "summary"), ["version"] = Str(p, "version"),
                ["iconImageUrl"] = Url("img/icon" + id + ".png"), ["detailImageUrl"] = Url("img/detail" + id + ".png"),
                ["createTime"] = now.AddDays(-Int(p, "ageDays")).ToString(TimeFormat), ["updateTime"] = now.AddDays(-Int(p, "ageDays")).ToString(TimeFormat),
                ["androidResourceUrl"] = Bundle(p), ["iosResourceUrl"] = Bundle(p),
                ["clickCount"] = Int(p, "clickCount"), ["downloadCount"] = Int(p, "downloadCount"),
                ["pricingByDay"] = Int(p, "pricingByDay"), ["pricingByWeek"] = Int(p, "pricingByWeek"),
                ["flagLimitFree"] = p["limitFreeDays"] != null, ["limitFreeEndTime"] = p["limitFreeDays"] == null ? "" : now.AddDays(Int(p, "limitFreeDays")).ToString(TimeFormat),
                ["flagMemberFree"] = 0, ["flagIsTopic"] = Flag(p, "flagIsTopic"), ["purchase"] = end != null,
            };
            if (end != null) o["endTime"] = end.Value.ToString(TimeFormat);
            if (p["subProdList"] != null)
                o["subProdList"] = new JsonArray(p["subProdList"].AsArray().Select(s => (JsonNode)new JsonObject
                {
                    ["mainTitle"] = Str(s.AsObject(), "mainTitle"), ["version"] = Str(s.AsObject(), "version"), ["detailImageUrl"] = Url("img/detail" + id + ".png"),
                    ["androidResourceUrl"] = Bundle(s.AsObject()), ["iosResourceUrl"] = Bundle(s.AsObject()),
                }).ToArray());
            return o;
        }

        // A theme pack in the old API's shape (zhuTiBean).
        object Theme(JsonObject p, User u)
        {
            var t = Product(p, u);
            return new
            {
                id = Int(p, "id"), title = Str(p, "mainTitle"), subtitle = Str(p, "subTitle"), categorycode = Int(p, "categoryId"), version = Str(p, "version"),
                introduce = Str(p, "summary"), imageUrl = (string)t["iconImageUrl"], detailImageUrl = (string)t["detailImageUrl"], createdatetime = (string)t["createTime"],
                weekPrice = Int(p, "pricingByWeek"), visitedcount = Int(p, "clickCount"), ispurchased = (bool)t["purchase"], enddate = (string)t["endTime"],
                resList = p["subProdList"].AsArray().Select(s => new { name = Str(s.AsObject(), "mainTitle"), version = Str(s.AsObject(), "version"), pageNum = "", resImgurl = (string)t["detailImageUrl"], resAndroidUrl = Bundle(s.AsObject()), resIosUrl = Bundle(s.AsObject()) }).ToList(),
            };
        }

        // A book record (BookItemBean.parseJsonObject); no device is ever licensed here.
        object Book(JsonObject b)
        {
            int id = Int(b, "id");
            return new
            {
                id, type = Int(b, "type"), title = Str(b, "title"), subTitle = Str(b, "subTitle"), summary = Str(b, "summary"), aRIntroduce = Str(b, "aRIntroduce"),
                minAndroidAppVersion = Str(b, "minAndroidAppVersion"), miniOSAppVersion = Str(b, "miniOSAppVersion"), flagDeviceActived = false, downloadCount = Int(b, "downloadCount"),
                iconImageUrl = Url("img/book" + id + ".png"), detailImageUrl = Url("img/bookdetail" + id + ".png"), aRIntroduceImageUrl = "",
                extendList = b["extendList"].AsArray().Select(e => new { url = Str(e.AsObject(), "url"), website = Str(e.AsObject(), "website") }).ToList(),
                bookResourceList = b["bookResourceList"].AsArray().Select(x => x.AsObject()).Select(x => new
                {
                    resourceName = Str(x, "resourceName"), pageNumber = Int(x, "pageNumber"), recognitionImageUrl = Url("img/page" + Int(x, "pageNumber") + ".png"),
                    bookResourceDetail = new { androidResourceUrl = Bundle(x), iosResourceUrl = Bundle(x), resourceVersion = Str(x, "resourceVersion") },
                }).ToList(),
            };
        }

        IEnumerable<object> Products(Request r, Func<JsonObject, bool> which)
        {
            var u = UserOf(r);
            return Rows("products").Where(which).Select(p => (object)Product(p, u));
        }

        // The products a user owns or needs not buy.
        bool Owns(User u, JsonObject p)
        {
            return (Int(p, "pricingByDay") == 0 && Int(p, "pricingByWeek") == 0) || Bought(u, Int(p, "id")) != null;
        }

        Reply WithProduct(Request r, string id, Func<User, JsonObject, Reply> f)
        {
            return Authed(r, u =>
            {
                var p = ProductData(Number(id, -1));
                return p == null ? Fail(1031, "产品不存在") : f(u, p);
            });
        }

        void AddStoreRoutes()
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(AppServer).Assembly.Location), "store.json");
            store = JsonNode.Parse(File.ReadAllText(file)).AsObject();

            Route("GET app/product/category", r =>
            {
                int parent = Number(r.Query["parentId"], -1);
                return Ok(Page(r, Rows("categories").Where(c => parent == -1 || Int(c, "parentId") == parent).Select(c => (object)new { id = Int(c, "id"), name = Str(c, "name") })));
            });
            Route("GET app/product/list", r =>
            {
                int cat = Number(r.Query["categoryId"], 1);
                bool recommend = r.Query["flagRecommend"] != null, latest = r.Query["flagLatest"] != null;
                return Ok(Page(r, Products(r, p => !Flag(p, "flagIsTopic") && (recommend || latest
                    ? (recommend && Flag(p, "flagRecommend")) || (latest && Flag(p, "flagLatest"))
                    : Int(p, "categoryId") == cat || Int(p, "level1Category") == cat))));
            });
            Route("GET app/product/future", r => Ok(Page(r, new object[0])));
            Route("GET app/product/hotSearch", r => Ok(Page(r, store["hotWords"].AsArray().Select((w, i) => (object)new { id = i + 1, hotsearchword = (string)w }))));
            Route("GET app/product/search", r =>
            {
                var kw = (r.Query["kw"] ?? "").Trim();
                Func<JsonObject, bool> hit = p => kw != "" && !Flag(p, "flagIsTopic") && new[] { "mainTitle", "subTitle", "summary" }.Any(k => Str(p, k).Contains(kw, StringComparison.OrdinalIgnoreCase));
                return Ok(new { result = Page(r, Products(r, hit)) });
            });
            Route("GET app/product/versionCheck", r =>
            {
                var p = ProductData(Number(r.Query["productId"], -1));
                return Ok(p != null && Newer(Str(p, "minAppVersion"), r.Headers["appVersion"] ?? ""));
            });
            Route("app/product/counter/", r =>
            {
                var p = ProductData(Number(r.Tail, -1));
                if (p == null) return Fail(1031, "产品不存在");
                var key = r.Query["opType"] == "20" ? "downloadCount" : "clickCount";
                p[key] = Int(p, key) + 1;
                return Ok();
            });
            Route("GET app/product/needPay/", r => WithProduct(r, r.Tail, (u, p) => Ok(Owns(u, p))));
            Route("POST app/purchase/buyProduct", r => WithProduct(r, r.Arg("productId"), (u, p) =>
            {
                bool week = r.Arg("unit") != "10";
                int price = Int(p, week ? "pricingByWeek" : "pricingByDay");
                if (u.Coins < price) return Fail(1012, "账户余额不足");
                u.Coins -= price;
                var mine = Of(purchases, u);
                var from = Bought(u, Int(p, "id")) ?? DateTime.Now;
                mine[Int(p, "id")] = from.AddDays(week ? 7 : 1);
                Log("user " + u.Id + " bought product " + Int(p, "id") + " for " + price + " coins");
                return Ok(true);
            }));

            Route("POST app/usercenter/collect", r => WithProduct(r, r.Arg("productId"), (u, p) =>
            {
                var mine = Of(collections, u);
                int id = Int(p, "id");
                if (r.Arg("opType") == "20") return Ok(mine.Remove(id));
                if (mine.Contains(id)) return Fail(1013, "已收藏，无需重复收藏");
                mine.Insert(0, id);
                return Ok(true);
            }));
            Route("GET app/usercenter/collect/state/", r => WithProduct(r, r.Tail, (u, p) => Ok(Of(collections, u).Contains(Int(p, "id")))));
            Route("GET app/usercenter/collectList", r => Authed(r, u => Ok(Page(r, Of(collections, u).Select(ProductData).Where(p => p != null).Select(p => (object)Product(p, u))))));
            Route("POST app/usercenter/history/create", r => WithProduct(r, r.Query["prodId"], (u, p) =>
            {
                var mine = Of(histories, u);
                mine.Remove(Int(p, "id"));
                mine.Insert(0, Int(p, "id"));
                return Ok();
            }));
            Route("GET app/usercenter/history", r => Authed(r, u => Ok(Page(r, Of(histories, u).Select(ProductData).Where(p => p != null).Select(p => (object)Product(p, u))))));

            // Borrowing from an institution's device: the list of what the user holds, lend, return.
            // Lending is the institution's licence, so a scan is always refused; only a test's own
            // Borrow call lends an item.
            Route("GET app/product/scanList", r => Authed(r, u => Ok(Page(r, Of(Borrows, u).Where(b => b.Expires > DateTime.Now).Select(b =>
            {
                var o = Product(ProductData(b.ProductId), u);
                o["deviceId"] = b.DeviceId;
                o["borrowExpireTime"] = b.Expires.ToString(TimeFormat);
                return (object)o;
            })))));
            Route("GET app/device/borrow/", r => Authed(r, u => Ok(new { result = false, reason = "二维码无效" })));
            Route("POST app/device/", r => Authed(r, u =>
            {
                var parts = r.Tail.Split('/');
                if (parts.Length != 3 || parts[1] != "return") return Fail(404, "no such path");
                int id = Number(parts[2], -1);
                return Of(Borrows, u).RemoveAll(b => b.DeviceId == parts[0] && b.ProductId == id) > 0 ? Ok(true) : Fail(1031, "没有这条借阅记录");
            }));

            Route("GET app/book/list", r => Ok(Page(r, Rows("books").Select(Book))));
            Route("GET app/book/detail/", r =>
            {
                var b = Rows("books").FirstOrDefault(x => Int(x, "id") == Number(r.Tail, -1));
                return b == null ? Fail(1031, "图书不存在") : Ok(Book(b));
            });

            // The old API's theme-pack list.
            Route(UrlOld("getThemeList"), r => OldReply(true, "", Rows("products").Where(p => Flag(p, "flagIsTopic")).Select(p => Theme(p, UserOf(r))).ToList()));

            Route("GET res/", r =>
            {
                var lesson = r.Tail.EndsWith(".unity3d") ? r.Tail.Substring(0, r.Tail.Length - 8) : "";
                bool known = Rows("products").Concat(Rows("products").Where(p => p["subProdList"] != null).SelectMany(p => p["subProdList"].AsArray().Select(s => s.AsObject())))
                    .Concat(Rows("books").SelectMany(b => b["bookResourceList"].AsArray().Select(s => s.AsObject()))).Any(o => Str(o, "lesson") == lesson && lesson != "");
                if (!known) return new Reply { Status = 404, Data = Encoding.UTF8.GetBytes("not found") };
                return new Reply { ContentType = "application/octet-stream", Data = Encoding.UTF8.GetBytes("{\"scenes\":[\"Assets/Scenes/" + lesson + ".unity\"],\"assets\":[]}") };
            });
            Route("GET img/", r => new Reply { ContentType = "image/png", Data = CaptchaImage.Png(new string(r.Tail.Where(char.IsDigit).ToArray())) });
        }

        static string UrlOld(string name) { return "api/product/" + name + ".json"; }

        // True when version a is above version b ("1.10.0" > "1.9").
        static bool Newer(string a, string b)
        {
            var x = a.Split('.').Select(s => Number(s, 0)).ToArray();
            var y = b.Split('.').Select(s => Number(s, 0)).ToArray();
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int p = i < x.Length ? x[i] : 0, q = i < y.Length ? y[i] : 0;
                if (p != q) return p > q;
            }
            return false;
        }
    }
}
