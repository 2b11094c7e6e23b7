/*
 * Steps through a scene whose main clips play on anim and whose option clips play on otherAnima,
 * with a chooser that lists three options. currGuajian holds the applied option ("kong" for none).
 * Each option handler picks a transition clip from that state and hides the chooser. The state
 * changes only when the clip's end callback runs: playyanshui, playquanbushui or playbufen commit
 * the new option and show a tip, showBtn brings the chooser back, and jihuo returns to "kong"
 * after a take-back clip. OnStart wires the buttons and these callbacks, and the step and view
 * handlers reset the chooser through repick or ClickApp.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class FlotageController : PhysicsEXPCharacterBase
    {

        [Foldout("Evveto", true)] public Transform anim;
        /// <summary>
        /// Applied option: "kong", "bufen", "quanbu" or "yanshui". Only the end callbacks, jihuo
        /// and repick write it, so while a transition clip plays it still holds the previous
        /// option.
        /// </summary>
        public string currGuajian = "kong";

        public Transform otherAnima;

        public Button btn_chosse;
        public Transform bg;
        public Button btn_bufenshui;
        public Button btn_quanbushui;
        public Button btn_quanbuyanshui;
        /// <summary>
        /// Whether bg, the option list, is shown. showbg toggles it, and every method that hides bg
        /// also sets this false, so the next chooser click opens the list again.
        /// </summary>
        bool isopen;
        public Transform xuanzhong1;
        public Transform xuanzhong2;
        public Transform xuanzhong3;


        public Text text1;
        public Text text2;
        public Text text3;
        public Transform _tipxiao;
        public Transform _tipjiaoda;
        public Transform _tipda;
        /// <summary>
        /// While isf1, isf2 or isf3 is true, playbufen, playquanbushui or playyanshui respectively
        /// leave the state and tip unchanged.
        /// </summary>
        bool isf1;
        bool isf2;
        bool isf3;
        /// <summary>
        /// End callback of the three _quhui clips, which play when the applied option is pressed
        /// again: it clears marks and colors, sets the state back to "kong" and shows the chooser
        /// so a new option can be picked.
        /// </summary>
        private void jihuo()
        {
            btn_chosse.interactable = true;
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong3, false);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;
            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;
            currGuajian = "kong";
            SetObjActive(btn_chosse, true);
            isopen = false;
            SetObjActive(bg, false);

        }
        /// <summary>
        /// End callback of the nine transition clips: it shows the chooser again with the list
        /// closed and keeps the mark set by the option handler.
        /// </summary>
        private void showBtn()
        {
            SetObjActive(btn_chosse, true);
            isopen = false;
            SetObjActive(bg, false);
        }
        /// <summary>
        /// Handler for btn_quanbuyanshui. The clip depends on the current state: for example, state
        /// "bufen" plays _bufenhuanyanshui, whose end runs playyanshui (state becomes "yanshui")
        /// and showBtn. State "yanshui" plays _quhuiyanshui, whose end runs jihuo. Any other string
        /// plays nothing but still updates the marks below.
        /// </summary>
        private void yanshui()
        {
            if (currGuajian == "kong")
            {
                playOtherAnima("_yanshui", 0.2f);
                
            }
            else if (currGuajian == "quanbu")
            {
                playOtherAnima("_quanbuhuanyanshui", 0.2f);
               
            }
            else if (currGuajian == "bufen")
            {
                playOtherAnima("_bufenhuanyanshui", 0.2f);
               
            }
            else if (currGuajian == "yanshui")
            {
                playOtherAnima("_quhuiyanshui", 0.2f);
              
            }

            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, true);
            SetObjActive(xuanzhong1, false);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;
            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;
            isopen = false;
            SetObjActive(bg, false);
            // Hiding the chooser stops another option from starting a clip before this clip's end
            // callback has updated currGuajian; showBtn or jihuo shows it again.
            SetObjActive(btn_chosse, false);
        }
        /// <summary>
        /// Same scheme as yanshui, with mark xuanzhong2. "kong" plays _quanbu, "bufen" plays
        /// _bufenhuanquanbu and "yanshui" plays _yanshuihuanquanbu, each ending in playquanbushui.
        /// "quanbu" plays _quhuiquanbu, which ends in jihuo.
        /// </summary>
        private void quanbushui()
        {
            if (currGuajian == "kong")
            {
                playOtherAnima("_quanbu", 0.2f);
            }
            else if (currGuajian == "quanbu")
            {
                playOtherAnima("_quhuiquanbu", 0.2f);              
            }
            else if (currGuajian == "bufen")
            {
                playOtherAnima("_bufenhuanquanbu", 0.2f);
               
            }
            else if (currGuajian == "yanshui")
            {
                playOtherAnima("_yanshuihuanquanbu", 0.2f);
             
            }
            SetObjActive(xuanzhong2, true);
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, false);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;
            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;
            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(btn_chosse, false);
        }
       /// <summary>
       /// Full reset used by the step and view handlers: it hides the chooser, clears marks, list
       /// and all three tips, and sets the state to "kong". Unlike jihuo it leaves the chooser
       /// hidden; ClickApp shows it.
       /// </summary>
       public void repick()
        {
            SetObjActive(btn_chosse, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, false);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;
            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;
            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(_tipda, false);
            SetObjActive(_tipjiaoda, false);
            SetObjActive(_tipxiao, false);
            currGuajian = "kong";
        }

        /// <summary>
        /// The speed is set on the clip's state before each play, so the argument replaces any
        /// speed OnStart gave that clip. The indexer yields null for a name with no clip on anim's
        /// Animation, so an unknown name throws at the speed line.
        /// </summary>
        public void playAnima(string name, float speed = 0.2f)
        {
            Animation anan = anim.GetComponent<Animation>();
            anan[name].speed = speed;
            anan.Play(name);
        }

        /// <summary>
        /// Same as playAnima, on otherAnima. Option clips all come through here at 0.2, so the 0.5
        /// that OnStart gives them is replaced on every play.
        /// </summary>
        public void playOtherAnima(string name, float speed = 0.2f)
        {
            Animation anan = otherAnima.GetComponent<Animation>();
            anan[name].speed = speed;
            anan.Play(name);
        }

        /// <summary>
        /// Adds a listener without removing earlier ones, so wiring a button twice runs its action
        /// twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName) {

            button.onClick.AddListener(FuncName);

        }

        /// <summary>
        /// Throws if the object has no PhysicsUIFollow component.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }


        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform aa in a)
            {
                aa.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        /// <summary>
        /// Every entry must be non-null and carry a MeshRenderer, or the loop throws at that entry.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform aa in a)
            {
                aa.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        /// <summary>
        /// Same scheme for btn_bufenshui, with mark xuanzhong1. The other options play their huan
        /// clip into "bufen", ending in playbufen, and "bufen" plays _quhuibufen, ending in jihuo.
        /// </summary>
        private void bufenshui()
        {
            if (currGuajian == "kong")
            {
                playOtherAnima("_bufenshui", 0.2f);

            }
            else if (currGuajian == "quanbu")
            {
                playOtherAnima("_quanbuhuanbufen", 0.2f);
                
            }
            else if (currGuajian == "bufen")
            {
                playOtherAnima("_quhuibufen", 0.2f);
               
            }
            else if (currGuajian == "yanshui")
            {
                playOtherAnima("_yanshuihuanbufen", 0.2f);
                
            }

            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, true);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;
            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;
            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(btn_chosse, false);
        }
        /// <summary>
        /// Commits "yanshui" and shows _tipda once the clip has finished.
        /// </summary>
        private void playyanshui()
        {
            if (!isf3)
            {
                currGuajian = "yanshui";
                SetObjActive(_tipda, true);
            }
        }
        private void playquanbushui()
        {
            if (!isf2)
            {
                currGuajian = "quanbu";
                SetObjActive(_tipjiaoda, true);
            }

        }
        private void playbufen()
        {
            if (!isf1)
            {
                currGuajian = "bufen";
                SetObjActive(_tipxiao, true);
            }

        }
        /// <summary>
        /// Chooser click: opens or closes the option list.
        /// </summary>
        private void showbg()
        {
            if (!isopen)
            {
                SetObjActive(bg, true);
                isopen = true;
            }
            else if (isopen)
            {
                SetObjActive(bg, false);
                isopen = false;
            }
        }




        /// <summary>
        /// The 0.5 speeds hold only for _buoy6 and _buoy9, which the step handlers start with Play
        /// directly. Every name here must exist on the Animation components, or the indexer returns
        /// null and this throws.
        /// </summary>
        protected override void OnStart()
        {
            otherAnima.GetComponent<Animation>()["_buoy6"].speed = 0.5f;
            anim.GetComponent<Animation>()["_flotage3"].speed = 0.3f;
            otherAnima.GetComponent<Animation>()["_buoy9"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_yanshui"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_bufenhuanyanshui"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_quanbuhuanyanshui"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_bufenshui"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_yanshuihuanbufen"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_quanbuhuanbufen"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_quanbu"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_yanshuihuanquanbu"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_bufenhuanquanbu"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_quhuiquanbu"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_quhuibufen"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_quhuiyanshui"].speed = 0.5f;

            BtnFunc(btn_chosse, showbg);
            BtnFunc(btn_bufenshui, bufenshui);
            BtnFunc(btn_quanbushui, quanbushui);
            BtnFunc(btn_quanbuyanshui, yanshui);
            // Each transition into an option gets two end callbacks: one commits the state and
            // tip, and showBtn below restores the chooser. The three take-back clips get only
            // jihuo.
            AddAnimEndEvent("_yanshui", playyanshui);
            AddAnimEndEvent("_bufenhuanyanshui", playyanshui);
            AddAnimEndEvent("_quanbuhuanyanshui", playyanshui);
            AddAnimEndEvent("_bufenshui", playbufen);
            AddAnimEndEvent("_yanshuihuanbufen", playbufen);
            AddAnimEndEvent("_quanbuhuanbufen", playbufen);
            AddAnimEndEvent("_quanbu", playquanbushui);
            AddAnimEndEvent("_yanshuihuanquanbu", playquanbushui);
            AddAnimEndEvent("_bufenhuanquanbu", playquanbushui);

            AddAnimEndEvent("_yanshui", showBtn);
            AddAnimEndEvent("_bufenhuanyanshui", showBtn);
            AddAnimEndEvent("_quanbuhuanyanshui", showBtn);
            AddAnimEndEvent("_bufenshui", showBtn);
            AddAnimEndEvent("_yanshuihuanbufen", showBtn);
            AddAnimEndEvent("_quanbuhuanbufen", showBtn);
            AddAnimEndEvent("_quanbu", showBtn);
            AddAnimEndEvent("_yanshuihuanquanbu", showBtn);
            AddAnimEndEvent("_bufenhuanquanbu", showBtn);

            AddAnimEndEvent("_quhuiquanbu", jihuo);
            AddAnimEndEvent("_quhuiyanshui", jihuo);
            AddAnimEndEvent("_quhuibufen", jihuo);

        }



        /// <summary>
        /// progress selects a concept step from 0 to 4. Steps 0 to 3 play _flotage2 to _flotage5 on
        /// anim, and step 3 also starts _buoy9 at its OnStart speed. Any other progress value does
        /// nothing.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Introduce:
					ClickIntroduce();
					break;
				case BtnState.Concept:
					switch (progress)
					{
						case 0:
							{
								playAnima("_flotage2", 0.2f);
                                break;
							}
						case 1:
							{
                                playAnima("_flotage3", 0.2f);
                                break;
							}
						case 2:
							{
                                playAnima("_flotage4", 0.2f);
                                break;
							}
						case 3:
							{
                                playAnima("_flotage5", 0.2f);
                                otherAnima.GetComponent<Animation>().Play("_buoy9");
                                break;
							}
						case 4:
				            {
                                // Last step: plays _buoy6, closes the tag panel and resets the
                                // chooser with repick, which sets currGuajian back to "kong".
                                otherAnima.GetComponent<Animation>().Play("_buoy6");
                                CloseUIView(UIPanelName.TagPanel);
                                SetObjActive(_tipda, false);
                                SetObjActive(_tipjiaoda, false);
                                SetObjActive(_tipxiao, false);
                                repick();
                                break;
 				            }
					}
					break;
			}
		}

		/// <summary>
		/// Same concept steps as ClickBtnLeft; the only difference is that this handles App instead
		/// of Introduce.
		/// </summary>
		protected override void ClickBtnRight(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Concept:

					switch (progress)
					{
						case 0:
							{
                                playAnima("_flotage2", 0.2f);
                                break;
							}
						case 1:
							{
                                playAnima("_flotage3", 0.2f);
                                break;
							}
						case 2:
							{
                                playAnima("_flotage4", 0.2f);
                                break;
							}
						case 3:
							{
                                playAnima("_flotage5", 0.2f);
                                otherAnima.GetComponent<Animation>().Play("_buoy9");
                                break;
							}
						case 4:
							{
                                otherAnima.GetComponent<Animation>().Play("_buoy6");
                                CloseUIView(UIPanelName.TagPanel);
                                SetObjActive(_tipda, false);
                                SetObjActive(_tipjiaoda, false);
                                SetObjActive(_tipxiao, false);
                                repick();
                                break;
							}
					}
					break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
		}

        /// <summary>
        /// Plays _flotage1 at speed 1 rather than 0.2, then closes the tag panel and resets the
        /// chooser.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnima("_flotage1", 1f);
            CloseUIView(UIPanelName.TagPanel);
            repick();
        }
        protected override void ClickConcept()
        {
            playAnima("_flotage2", 0.2f);
            CloseUIView(UIPanelName.TagPanel);
            repick();
        }
        /// <summary>
        /// Enters the option view: shows the chooser and clears marks, list and tips. currGuajian
        /// is not reset here, so the first option pressed picks its clip from the last committed
        /// state.
        /// </summary>
        protected override void ClickApp()
        {
            playAnima("_flotage5", 0.2f);
            otherAnima.GetComponent<Animation>().Play("_buoy8");
            SetObjActive(btn_chosse, true);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, false);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;
            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;
            SetObjActive(_tipda, false);
            SetObjActive(_tipjiaoda, false);
            SetObjActive(_tipxiao, false);
            isopen = false;
            SetObjActive(bg, false);

        }
    }
}
