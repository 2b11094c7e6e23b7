// The orders' part of the web-server stand-in: coin packs and membership types, coin and membership
// orders (created unpaid; only a test's own MarkPaid pays one, which adds the coins or the
// membership), the order lists of the user centre's three tabs (paid orders only; product orders
// are recorded from the store's coin purchases),
// WeChat's order endpoint (always NOTPAY), the quiz, ask-for-knowledge and profile updates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace Server
{
    public class Order
    {
        public string Number, Kind, Name, PayType = "10";  // Kind: coin, member or product
        public int Id, UserId, ItemId, Amount, Price;      // ItemId: coin pack, member type or product
        public bool Paid;
        public DateTime Created = DateTime.Now, PaidAt;
        public JsonObject Product;
    }

    public class Question
    {
        public int Id, UserId, ReadStatus = 20;  // 10: an answer not read yet
        public string Title, Detail, Time;
        public readonly List<(int user, string text, string time)> Answers = new List<(int, string, string)>();
    }

    public partial class AppServer
    {
        public readonly List<Order> Orders = new List<Order>();
        public readonly List<Question> Questions = new List<Question>();
        readonly Dictionary<(int user, int exam), int> scores = new Dictionary<(int, int), int>();
        int nextOrder = 1, nextQuestion = 1;

        // Coin packs (per platform, osType 10 Android / 20 iOS; the list answers the caller's platform) and membership types.
        static readonly (int id, string name, int coins, int price, int os)[] CoinPacks =
            { (1, "18科学币", 18, 18, 10), (2, "48科学币", 48, 48, 10), (3, "18科学币", 18, 18, 20), (4, "48科学币", 48, 48, 20) };
        static readonly (int id, string name, int price)[] MemberTypes = { (1, "科普知识", 298), (2, "初中物理", 298) };

        // The quiz after a lesson: three questions, options (text, right).
        static readonly (string q, string explain, (string text, bool right)[] options)[] Quiz =
        {
            ("水在标准大气压下的沸点是多少？", "标准大气压下水在100℃沸腾。", new[] { ("0℃", false), ("50℃", false), ("100℃", true), ("120℃", false) }),
            ("光在真空中的传播速度约为多少？", "光速约为3×10^8 m/s。", new[] { ("3×10^8 m/s", true), ("340 m/s", false), ("3×10^5 m/s", false) }),
            ("地球绕太阳公转一周约需多长时间？", "地球公转周期约为一年。", new[] { ("一天", false), ("一个月", false), ("一年", true) }),
        };

        static string End(DateTime? d) { return d == null ? null : d.Value.ToString(TimeFormat); }

        // A test's own payment: the order is paid, and its coins or membership are added.
        public bool MarkPaid(string number)
        {
            lock (gate)
            {
                var o = Orders.FirstOrDefault(x => x.Number == number && !x.Paid);
                var u = o == null ? null : Users.FirstOrDefault(x => x.Id == o.UserId);
                if (u == null) return false;
                o.Paid = true;
                o.PaidAt = DateTime.Now;
                if (o.Kind == "coin") u.Coins += CoinPacks.First(c => c.id == o.ItemId).coins;
                if (o.Kind == "member") AddMembership(u, o.ItemId, 365);
                Log("order " + number + " paid");
                return true;
            }
        }

        // An answer to a user's question, as the editors would give it.
        public void Answer(int questionId, string text)
        {
            lock (gate)
            {
                var q = Questions.First(x => x.Id == questionId);
                q.Answers.Add((0, text, DateTime.Now.ToString(TimeFormat)));
                q.ReadStatus = 10;
            }
        }

        static void AddMembership(User u, int type, int days)
        {
            var now = DateTime.Now;
            if (type == 1) u.KepuEnd = (u.KepuEnd > now ? u.KepuEnd.Value : now).AddDays(days);
            else u.WuliEnd = (u.WuliEnd > now ? u.WuliEnd.Value : now).AddDays(days);
        }

        Order NewOrder(User u, string kind, int item, string name, int amount, int price)
        {
            var o = new Order { Id = nextOrder++, UserId = u.Id, Kind = kind, ItemId = item, Name = name, Amount = amount, Price = price };
            o.Number = o.Created.ToString("yyyyMMddHHmmss") + o.Id.ToString("D4");
            Orders.Add(o);
            Log(kind + " order " + o.Number + " created for user " + u.Id + " (unpaid)");
            return o;
        }

        // The order records of one tab in the shapes OrderBean's parse methods read.
        object OrderRecord(Order o)
        {
            var common = new Dictionary<string, object>
            {
                ["id"] = o.Id, ["orderNumber"] = o.Number, ["createTime"] = o.Created.ToString(TimeFormat),
                ["updateTime"] = o.PaidAt.ToString(TimeFormat), ["payTime"] = o.PaidAt.ToString(TimeFormat),
            };
            if (o.Kind == "coin")
            {
                common["rechargeAmount"] = o.Amount; common["coinName"] = o.Name; common["payType"] = int.Parse(o.PayType);
            }
            else if (o.Kind == "member")
            {
                common["amount"] = o.Amount; common["price"] = o.Price; common["memberTypeName"] = o.Name;
                common["orderPayType"] = o.PayType == "voucher" ? 30 : 10; common["cashPayType"] = o.PayType == "voucher" ? 0 : int.Parse(o.PayType);
            }
            else
            {
                common["amount"] = o.Amount; common["price"] = o.Price; common["product"] = o.Product.DeepClone();
            }
            return common;
        }

        Reply OrderList(Request r, string kind)
        {
            return Authed(r, u => Ok(Page(r, Orders.Where(o => o.UserId == u.Id && o.Kind == kind && o.Paid).Reverse().Select(OrderRecord))));
        }

        object QuestionRecord(Question q)
        {
            return new
            {
                id = q.Id, title = q.Title, detail = q.Detail, askTime = q.Time, answerCount = q.Answers.Count(a => a.user != q.UserId), userReadStatus = q.ReadStatus,
                answerList = q.Answers.Select(a => new { content = a.text, answerUserId = a.user, createTime = a.time }).ToList(),
            };
        }

        Reply WithQuestion(Request r, Func<User, Question, Reply> f)
        {
            return Authed(r, u =>
            {
                var q = Questions.FirstOrDefault(x => x.Id == Number(r.Tail, -1) && x.UserId == u.Id);
                return q == null ? Fail(1031, "问题不存在") : f(u, q);
            });
        }

        void AddOrderRoutes()
        {
            Route("GET app/purchase/coinList", r => Ok(CoinPacks.Where(c => c.os + "" == (r.Headers["osType"] ?? c.os + "")).Select(c => new { c.id, c.name, c.price, osType = c.os }).ToList()));
            Route("GET app/purchase/memberTypes", r => Ok(MemberTypes.Select(m => new { typeId = m.id, m.name, androidPrice = m.price }).ToList()));
            Route("POST app/purchase/orderCoin", r => Authed(r, u =>
            {
                var c = CoinPacks.FirstOrDefault(x => x.id == Number(r.Arg("coinId"), -1));
                if (c.id == 0) return Fail(1024, "没有你要充值的科学币产品");
                var o = NewOrder(u, "coin", c.id, c.name, c.price, c.price);
                o.PayType = r.Arg("payType") ?? "10";
                return Ok(o.Number);
            }));
            Route("POST app/purchase/orderMember", r => Authed(r, u =>
            {
                var m = MemberTypes.FirstOrDefault(x => x.id == Number(r.Query["memberTypeId"], -1));
                if (m.id == 0) return Fail(1031, "会员类型不存在");
                return Ok(NewOrder(u, "member", m.id, m.name, m.price, m.price).Number);
            }));
            // The app reports a payment: true only when the order really is paid.
            Route("POST app/purchase/paySuccess", r => Authed(r, u => Ok(Orders.Any(o => o.Number == r.Arg("orderNo") && o.UserId == u.Id && o.Paid))));
            Route("GET app/purchase/memberOrders", r => OrderList(r, "member"));
            Route("GET app/purchase/productOrders", r => OrderList(r, "product"));
            Route("GET app/purchase/coinOrders", r => OrderList(r, "coin"));
            // A product bought with coins (the store's route) is recorded as a paid product order.
            if (routes.TryGetValue("POST app/purchase/buyProduct", out var buy))
                Route("POST app/purchase/buyProduct", r =>
                {
                    var u = UserOf(r);
                    int before = u?.Coins ?? 0;
                    var reply = buy(r);
                    var p = u == null ? null : ProductData(Number(r.Arg("productId"), -1));
                    if (p != null && u.Coins < before)
                    {
                        var o = NewOrder(u, "product", Int(p, "id"), Str(p, "mainTitle"), before - u.Coins, Int(p, "pricingByWeek"));
                        o.Product = Product(p, u);
                        o.Paid = true;
                        o.PaidAt = o.Created;
                    }
                    return reply;
                });
            // Every call to this path gets the same SUCCESS reply, whatever its method or body,
            // with a fresh prepay_id and an empty sign. WeChat Pay's real unifiedorder instead
            // checks the request's signature and parameters, and signs its own reply.
            Route("pay/unifiedorder", r => new Reply
            {
                ContentType = "text/xml; charset=utf-8",
                Data = Encoding.UTF8.GetBytes("<xml><return_code>SUCCESS</return_code><return_msg>OK</return_msg><result_code>SUCCESS</result_code><prepay_id>wx" + Guid.NewGuid().ToString("N") + "</prepay_id><nonce_str>" + Guid.NewGuid().ToString("N") + "</nonce_str><sign></sign><trade_state>NOTPAY</trade_state></xml>"),
            });

            Route("GET app/product/exam/", r => Authed(r, u =>
            {
                int product = Number(r.Tail, -1);
                var p = ProductData(product);
                if (p == null) return Fail(1031, "产品不存在");
                scores.TryGetValue((u.Id, product), out int score);
                return Ok(new
                {
                    id = product, score, productName = Str(p, "mainTitle"),
                    questionList = Quiz.Select((q, i) => new
                    {
                        examId = product, questionId = i + 1,
                        question = new
                        {
                            question = q.q, answerExplain = q.explain, videoUrl = "", attachmentUrl = "",
                            answers = q.options.Select((a, k) => new { attachmentUrl = "", choice = a.text, seq = ((char)('A' + k)).ToString(), flagRight = a.right ? 1 : 0, id = (i + 1) * 10 + k, questionId = i + 1 }).ToList(),
                        },
                    }).ToList(),
                });
            }));
            Route("POST app/product/exam/commit", r => Authed(r, u =>
            {
                int exam = (int)r.Body["examId"];
                int right = r.Body["answerList"].AsArray().Count(a =>
                {
                    int q = (int)a["questionId"] - 1;
                    int k = ((string)a["seq"])[0] - 'A';
                    return q >= 0 && q < Quiz.Length && k >= 0 && k < Quiz[q].options.Length && Quiz[q].options[k].right;
                });
                scores.TryGetValue((u.Id, exam), out int best);
                scores[(u.Id, exam)] = Math.Max(best, right);
                Log("user " + u.Id + " quiz " + exam + ": " + right + " right");
                return Ok(right);
            }));

            Route("POST app/usercenter/userinterest", r => Authed(r, u =>
            {
                var q = new Question { Id = nextQuestion++, UserId = u.Id, Title = r.Arg("title") ?? "", Detail = r.Arg("detail") ?? "", Time = DateTime.Now.ToString(TimeFormat) };
                if (q.Title.Trim() == "" || q.Detail.Trim() == "") return Fail(1040, "内容不能为空");
                Questions.Add(q);
                return Ok();
            }));
            Route("GET app/usercenter/userinterest/feedback", r => Authed(r, u =>
            {
                var status = Number(r.Query["userReadStatus"], 30);
                return Ok(Page(r, Questions.Where(q => q.UserId == u.Id && (status == 30 || q.ReadStatus == status)).Reverse().Select(QuestionRecord)));
            }));
            Route("DELETE app/usercenter/userinterest/", r => WithQuestion(r, (u, q) => Ok(Questions.Remove(q))));
            Route("POST app/usercenter/userinterest/", r => WithQuestion(r, (u, q) =>
            {
                var text = r.Arg("content") ?? "";
                if (text.Trim() == "") return Fail(1040, "内容不能为空");
                q.Answers.Add((u.Id, text, DateTime.Now.ToString(TimeFormat)));
                return Ok();
            }));
            Route("PUT app/usercenter/userinterest/", r => WithQuestion(r, (u, q) =>
            {
                q.ReadStatus = Number(r.Query["userReadStatus"], q.ReadStatus);
                return Ok();
            }));

            // One profile field per call, stored as the label the user centre shows.
            Route("POST app/usercenter/userInfo/", r => Authed(r, u =>
            {
                var v = r.Query["fieldValue"] ?? "";
                switch (r.Query["fieldName"])
                {
                    case "nickName": if (v.Trim() == "") return Fail(1040, "昵称不能为空"); u.Alias = v; break;
                    case "gender": u.Sex = v == "10" ? "男" : v == "20" ? "女" : ""; break;
                    case "education":
                        var labels = new Dictionary<string, string> { ["10"] = "幼儿园", ["20"] = "小学", ["30"] = "初中", ["40"] = "高中", ["90"] = "其他" };
                        if (!labels.TryGetValue(v, out var e)) return Fail(1031, "学历无效");
                        u.Education = e;
                        break;
                    case "birthDate":
                        if (!DateTime.TryParse(v, out var d)) return Fail(1031, "日期无效");
                        u.Birthday = d.Year + "年" + d.Month + "月" + d.Day + "日";
                        break;
                    default: return Fail(1031, "参数错误");
                }
                return Ok();
            }));
        }
    }
}
