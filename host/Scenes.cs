// The host's scene table: which root objects, with which of the app's classes, make each scene that
// the code loads, and the app's URL settings pointed at the web-server stand-in. The host and the
// tests both call Setup. The splash also holds the toast box that every scene's toasts use. A root is written "Type", "Name=Type" or "Name=TypeA+TypeB" (one object
// with several components). Classes are found by name in the app's assembly; a scene whose classes
// are not all built yet is left out. A null serialized field whose type is one of the app's classes
// is wired to the root of that class, as the scene file would; the store pages' lists (with their row
// prefabs) and card prefabs are made as the scene file held them; the engine fills the rest with
// placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SuperScrollView;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        public const string Splash = "SplashScene";

        static readonly Assembly App = typeof(splashController).Assembly;

        // Told the name of each scene as it is built (the host prints it).
        public static Action<string> Log = s => { };

        static readonly string[][] Table =
        {
            new[] { "LoginScene", "yzmWebRequest", "LoginScript", "LoginScriptExe" },
            new[] { "RegistScene", "yzmWebRequest", "RegistScript" },
            new[] { "ForgetPsdScene", "yzmWebRequest", "ForgetPsdController" },
            new[] { "FirstPage", "FirstSceneManager=MainPageController+ZhuTiDataSource+ZhuTiPullDownRefreshListView+BookDataSource+BookPullDownRefreshListView+NewCategaryDataSource+TuiJianXinPinDataSource+MainPageTabProvider+DownPullRefreshDataSource+DownPullRefreshListView+XueKeCategaryDataSource+SearchController", "NavigationBase", "shuxue=ShuxueDateSource+DownPullRefreshListView+XueKeCategaryDataSource", "jigou=JiGouPullDownRefreshListViewDataSource+DownPullRefreshListView", "wuli=WuliNavigationController", "tabs=ToggleChange" },
            new[] { "ItemScene", "ItemSceneManager=ItemSceneController" },
            new[] { "zhutiItemScene", "zhutiSceneManager=ZhuTiSceneController", "listView=zhutiDetailListView" },
            new[] { "UserSettingScene", "userCenterManager=UserCenterController+BindAndPhoneController+MyDownloadPage+MessagePageController", "MemberController", "ZhiShiFeedBackController", "OrderController", "OrderDetailPage", "QiuZhiShiManager" },
            new[] { "ChargePage", "chargeManager=ChargePageController+iOSAppStorePay" },
            new[] { "zz_ForceWaitTime", "relaxPageCutdown" },
            new[] { "bookItemScene", "BookController" },
            new[] { "bookDemoScene", "bookDemoManager=NewBookController" },
            new[] { "LoadingScene", "LoadingScreen" },
        };

        // The scene file's lists: an owner's LoopListView2 gets the row prefab "RowPrefab", the row
        // script holding that many cards.
        static readonly Dictionary<Type, (Type row, Type card, int count)> Lists = new Dictionary<Type, (Type, Type, int)>
        {
            { typeof(MainPageController), (typeof(ListViewInit), typeof(ResourceItem), 4) },
            { typeof(DownPullRefreshListView), (typeof(ListViewInit), typeof(ResourceItem), 4) },
            { typeof(BookPullDownRefreshListView), (typeof(BookListViewInit), typeof(BookItem), 5) },
            { typeof(ZhuTiPullDownRefreshListView), (typeof(ZhuTiListViewInit), typeof(ZhuTiItem), 2) },
            { typeof(zhutiDetailListView), (typeof(zhutiDetailViewInit), typeof(zhutiDetailViewItem), 3) },
        };

        // The card prefabs that pages instantiate: owner, field, card script.
        static readonly (Type owner, string field, Type card)[] CardPrefabs =
        {
            (typeof(MainPageController), "ZhiShiCard", typeof(ResourceItem)),
            (typeof(BookDataSource), "bookPrefab", typeof(BookItem)),
        };

        // A card's children that it finds by name or whose parent it hides; the last part of a path
        // that names a field of the card gets that field's component. The engine gives the card's
        // other fields their Text/Image/Button children.
        static readonly Dictionary<Type, string[]> CardParts = new Dictionary<Type, string[]>
        {
            { typeof(ResourceItem), new[] { "bg", "priceDayFreeBadge/priceDayFreeText" } },
        };

        public static void Setup(string serverBaseUrl)
        {
            NewUrlUtils.baseUrl = serverBaseUrl + "app/";
            NewUrlUtils.isDebug = true;
            UrlUtils.baseUrl = serverBaseUrl;
            UrlUtils.jihuoUrl = serverBaseUrl + "web/license/activeDeviceV1.json";
            UrlUtils.checkJihuoUrl = serverBaseUrl + "web/license/deviceActiveCheck.json";
            UrlUtils.leftJihuoTimes = serverBaseUrl + "web/license/licenseactiveCheck.json";
            UrlUtils.wxOrderGet = serverBaseUrl + "pay/unifiedorder";
            foreach (string[] row in Table)
                Add(row[0], row.Skip(1).ToArray());
            SceneTable.Register(Splash, () =>
            {
                Log("loading scene " + Splash);
                ToastCanvas();
                new GameObject("splashController").AddComponent<splashController>();
            });
            ARRig.Register();
            DrasalorRig.Register();
            LegacyRig.Register();
            DalvidorRig.Register();
            ZennotiaRig.Register();
            TopLessonsRig.Register();
        }

        // The toast box that PublicFunction.Toast finds by name: kept across scenes, hidden until a
        // toast, with the size fitters that ToastUtils reads.
        public static void ToastCanvas()
        {
            var canvas = new GameObject("ToastCanvas");
            var toast = canvas.AddComponent<ToastUtils>();
            canvas.AddComponent<DoNotDestroyOnLoad_perName>();
            var box = new GameObject("rt");
            box.transform.SetParent(canvas.transform, false);
            toast.rt = box.AddComponent<RectTransform>();
            box.AddComponent<ContentSizeFitter>();
            var label = new GameObject("toastText");
            label.transform.SetParent(box.transform, false);
            toast.toastText = label.AddComponent<Text>();
            label.AddComponent<ContentSizeFitter>();
            box.SetActive(false);
        }

        public static void OpenSplash()
        {
            SceneManager.LoadScene(Splash);
        }

        static void Add(string scene, string[] roots)
        {
            var spec = new List<KeyValuePair<string, Type[]>>();
            foreach (string root in roots)
            {
                string[] parts = root.Split('=');
                Type[] types = parts[parts.Length - 1].Split('+').Select(n => App.GetType(n)).ToArray();
                if (types.Any(t => t == null))
                    return;
                spec.Add(new KeyValuePair<string, Type[]>(parts.Length > 1 ? parts[0] : types[0].Name, types));
            }
            SceneTable.Register(scene, () =>
            {
                Log("loading scene " + scene);
                Build(spec);
            });
        }

        static void Build(List<KeyValuePair<string, Type[]>> spec)
        {
            var made = new List<Component>();
            foreach (var root in spec)
            {
                var go = new GameObject(root.Key);
                foreach (Type t in root.Value)
                    made.Add(go.AddComponent(t));
            }
            foreach (Component c in made)
            {
                for (Type t = c.GetType(); t != null && t.Assembly == App; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // A sprite set is art, lost with the scene file: two blank sprites (a normal and a pressed one).
                        if (f.FieldType == typeof(Sprite[]) && f.IsPublic && f.GetValue(c) == null)
                            f.SetValue(c, new[] { Resources.Load<Sprite>(f.Name + "0"), Resources.Load<Sprite>(f.Name + "1") });
                        if (f.FieldType.Assembly != App || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
                            continue;
                        // One on the same object first, as a scene's lists and their data sources are wired.
                        Component other = made.FirstOrDefault(o => o != c && o.gameObject == c.gameObject && f.FieldType.IsInstanceOfType(o))
                            ?? made.FirstOrDefault(o => o != c && f.FieldType.IsInstanceOfType(o));
                        if (other != null)
                            f.SetValue(c, other);
                    }
                }
            }
            // The prefabs are kept in the scene under an inactive holder: never awake there, active once copied.
            GameObject prefabs = null;
            foreach (Component c in made.Where(c => Lists.ContainsKey(c.GetType()) || CardPrefabs.Any(p => p.owner == c.GetType())))
            {
                if (prefabs == null)
                {
                    prefabs = new GameObject("Prefabs");
                    prefabs.SetActive(false);
                }
                if (Lists.TryGetValue(c.GetType(), out var kind))
                    GiveList(c, kind.row, kind.card, kind.count, prefabs.transform);
                foreach (var p in CardPrefabs.Where(p => p.owner == c.GetType()))
                    c.GetType().GetField(p.field).SetValue(c, Card(p.card, prefabs.transform, p.field).gameObject);
            }
        }

        static void GiveList(Component owner, Type rowType, Type cardType, int count, Transform prefabs)
        {
            var go = new GameObject("mLoopListView", typeof(RectTransform));
            go.transform.SetParent(owner.transform, false);
            var list = go.AddComponent<LoopListView2>();
            owner.GetType().GetField("mLoopListView").SetValue(owner, list);
            var row = new GameObject("RowPrefab", typeof(RectTransform));
            row.transform.SetParent(prefabs, false);
            var script = row.AddComponent(rowType);
            FieldInfo cards = rowType.GetFields().First(f => f.FieldType == typeof(List<>).MakeGenericType(cardType));
            var items = (System.Collections.IList)Activator.CreateInstance(cards.FieldType);
            for (int i = 0; i < count; i++)
                items.Add(Card(cardType, row.transform, cardType.Name + i));
            cards.SetValue(script, items);
            list.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row });
        }

        static Component Card(Type type, Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var card = go.AddComponent(type);
            foreach (string path in CardParts.Where(p => p.Key.IsAssignableFrom(type)).SelectMany(p => p.Value))
            {
                Transform t = go.transform;
                foreach (string part in path.Split('/'))
                {
                    var child = new GameObject(part, typeof(RectTransform));
                    child.transform.SetParent(t, false);
                    t = child.transform;
                }
                FieldInfo f = type.GetField(t.name);
                if (f != null)
                    f.SetValue(card, t.gameObject.AddComponent(f.FieldType));
            }
            // Its sprites are art: blank ones named after the fields.
            foreach (FieldInfo f in type.GetFields().Where(f => f.FieldType == typeof(Sprite)))
                f.SetValue(card, Resources.Load<Sprite>(f.Name));
            return card;
        }
    }
}
