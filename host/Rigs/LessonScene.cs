// What every lesson scene holds beside its lesson; each lesson rig calls Common once, at the end of
// its scene builder. It holds the AR start (ARRig.ARLayer), through which DeviceSupportCheck's result
// (no AR on this player) and the placement reach the lesson's own callbacks, and the lessons' common
// UI in its plainest form: the forced rest break (TimeAlarm), the lesson's quiz
// (ExamController with its ExamView, opened by the AR layer's exam button, hidden until the quiz
// arrives), the click sound (CommonAudioManager) and the lesson menu "CommonUICanvas"
// (MenuCommonBtnController with its photo/record area, and the recorder "shareRec" with
// RecoderController, PhotoController and the photo's share page, ShareController). The menu and the
// click sound are kept where the lesson's own objects already hold them. Clips and sprites are blank
// ones named after their fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    public static class LessonScene
    {
        const int Options = 4;

        // The AR check goes to checkAREnable and groundPlaneFirstUse of the first of the lesson's roots
        // that has them, as the scene file binds them.
        public static void Common(GameObject model, IEnumerable<Component> roots)
        {
            Component lesson = roots.FirstOrDefault(c => Bind<UnityAction<bool, Camera>>(c, "checkAREnable") != null
                || Bind<UnityAction>(c, "groundPlaneFirstUse") != null);
            Common(model, Bind<UnityAction<bool, Camera>>(lesson, "checkAREnable"), Bind<UnityAction>(lesson, "groundPlaneFirstUse"));
        }

        public static void Common(GameObject model, UnityAction<bool, Camera> onCheck, UnityAction onPlaced)
        {
            // A lesson opened without the splash (by the AR library's start) holds the toast box itself.
            if (!GameObject.Find("ToastCanvas"))
                Scenes.ToastCanvas();
            DeviceSupportCheck check = ARRig.ARLayer(model, onCheck, onPlaced);
            new GameObject("TimeAlarm").AddComponent<TimeAlarm>();
            Exam(check.examBtnParent.transform.GetChild(0).gameObject);
            Menu();
        }

        // The method of that name on the lesson as a callback, or null.
        static T Bind<T>(Component lesson, string method) where T : Delegate
        {
            return lesson == null ? null : (T)Delegate.CreateDelegate(typeof(T), lesson, method, false, false);
        }

        static void Exam(GameObject examBtn)
        {
            var view = new GameObject("ExamView").AddComponent<ExamView>();
            new GameObject("ExamController").AddComponent<ExamController>().mExamView = view;
            view.examBtn = examBtn.AddComponent<Button>();
            examBtn.SetActive(false);
            // The quiz window, closed until opened; its first child is the panel that scales in.
            view.bg = Child(view.gameObject, "bg").transform;
            Child(view.bg.gameObject, "panel");
            view.bg.gameObject.SetActive(false);
            view.btnStarsTg = Enumerable.Range(0, 3).Select(i => Child(view.gameObject, "star" + i).AddComponent<Toggle>()).ToArray();
            view.startImgs = Enumerable.Range(0, 4).Select(i => Resources.Load<Sprite>("startImgs" + i)).ToArray();
            view.picView = Child(view.bg.gameObject, "picView").AddComponent<ExamPicOptionView>();
            view.picView.mList = Items<ExamPicItemView>(view.picView);
            view.textViewShort = TextView(view.bg, "textViewShort");
            view.textViewMid = TextView(view.bg, "textViewMid");
            view.textViewLong = TextView(view.bg, "textViewLong");
            // The window's other controls sit in it, closed with it; the exit button in the exit dialog.
            view.player = view.gameObject.AddComponent<AudioSource>();
            view.exitDig = Child(view.bg.gameObject, "exitDig");
            foreach (FieldInfo f in typeof(ExamView).GetFields().Where(f => f.GetValue(view) == null
                && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))))
            {
                GameObject go = Child(f.Name == "digExitBtn" ? view.exitDig : view.bg.gameObject, f.Name);
                f.SetValue(view, f.FieldType == typeof(GameObject) ? go : (object)(go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType)));
            }
            Assets(view);
        }

        static ExamTextOptionView TextView(Transform parent, string name)
        {
            var options = Child(parent.gameObject, name).AddComponent<ExamTextOptionView>();
            options.mList = Items<ExamTextItemView>(options);
            return options;
        }

        // One option row a choice; the engine fills each row's labels, button and state.
        static List<T> Items<T>(Component options) where T : Component
        {
            return Enumerable.Range(0, Options).Select(i => Child(options.gameObject, "option" + i).AddComponent<T>()).ToList();
        }

        static void Menu()
        {
            if (!GameObject.Find("CommonAudioManager"))
            {
                var audio = new GameObject("CommonAudioManager");
                audio.AddComponent<AudioSource>();
                audio.AddComponent<CommonAudioManager>();
            }
            GameObject ui = GameObject.Find("CommonUICanvas");
            if (!ui)
            {
                ui = new GameObject("CommonUICanvas");
                ui.AddComponent<Canvas>();
                ui.AddComponent<Image>();
            }
            var menu = ui.AddComponent<MenuCommonBtnController>();
            menu.needHideUIs = new[] { ui.GetComponent<Canvas>() };
            GameObject area = Child(ui, "photoArea");
            foreach (string name in new[] { "topImg", "bottomImg" })
                Child(area, name).AddComponent<Image>().gameObject.AddComponent<Button>();
            // The share page, hidden until a photo is taken, with the photo's frame.
            GameObject share = Child(ui, "shareUI");
            Child(Child(Child(share, "photoBG"), "Imagecornor"), "Image").AddComponent<Image>();
            share.SetActive(false);
            typeof(MenuCommonBtnController).GetField("shareUI", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, share);
            GameObject rec = Child(ui, "shareRec");
            rec.AddComponent<RecoderController>();
            var photo = rec.AddComponent<PhotoController>();
            // The photo's share page (ShareController), hidden until its photo is taken, with its buttons.
            photo.sc = rec.AddComponent<ShareController>();
            photo.sc.sharePicPage = Child(rec, "sharePicPage");
            foreach (FieldInfo f in typeof(ShareController).GetFields().Where(f => f.FieldType == typeof(Button)))
                f.SetValue(photo.sc, Child(photo.sc.sharePicPage, f.Name).AddComponent<Button>());
            Child(photo.sc.sharePicPage, "closeBtn").AddComponent<Button>().onClick.AddListener(photo.sc.close);
            photo.sc.sharePicPage.SetActive(false);
            Assets(menu, photo);
        }

        // Each clip and sprite field left empty gets a blank one named after it.
        static void Assets(params Component[] owners)
        {
            foreach (Component c in owners)
            {
                foreach (FieldInfo f in c.GetType().GetFields().Where(f => (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Sprite)) && f.GetValue(c) == null))
                    f.SetValue(c, Resources.Load(f.Name, f.FieldType));
            }
        }

    }
}
