/*
 * Runs an interactive circuit lesson in three stages, entered through the base class overrides
 * ClickIntroduce, ClickConcept and ClickApp. In the watching stage, Update reveals the switch,
 * battery, bulbs and wires one per second through timerUp and OpenObj, then hands control to
 * looping clips through an animation event. In the concept stage, the left and right buttons map a
 * progress index from 0 to 7 to one clip each, and events registered in OnStart turn bulb glows
 * and stored readings on at set times in those clips. In the application stage, after the drag
 * step the user picks point A, B or C and closes the switch; the close clip's event reveals that
 * point's reading, and Update shows the result once all three readings are in.
 */
using System;
using System.Runtime;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;
using DG.Tweening;
using HighlightPlus;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// Behaviour hangs off Update plus the callbacks registered in OnStart. The public Transform
    /// and Button fields are scene references that must be assigned, because most methods call
    /// GetComponent on them or index arrays such as wake[0..2], wireWay[0..3], smallBulb[0..1],
    /// image_ABCL1L2[0..1] and dianLiuNum[0..5] with no null or length checks.
    /// </summary>
    public class CurrentLawController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// Starts true so the timed reveal in Update runs from the first frame. smallBulbLight
        /// clears it when "Take0-130" reaches its event, and ClickIntroduce and the left-button
        /// Introduce case set it again to restart the reveal.
        /// </summary>
        public bool isPart1 = true;
        
        /// <summary>
        /// Hidden as a group in OnStart; nothing else in this class reads it.
        /// </summary>
        [Foldout("Evveto", true)] public Transform[] deng;
        /// <summary>
        /// Shown only by FinishAllDrag, after the drag step, and hidden again by ClickIntroduce and
        /// ClickApp.
        /// </summary>
        public Transform[] dzTag;
        /// <summary>
        /// The three markers go with points A, B and C in that order. Each PlayXPoint turns on only
        /// its own marker, and the stage resets turn all three off.
        /// </summary>
        public Transform xuanzhong1;
        public Transform xuanzhong2;
        public Transform xuanzhong3;
        /// <summary>
        /// Labels of the three point choices. The chosen one is tinted grey (0.67, 0.67, 0.67) and
        /// the other two go back to white.
        /// </summary>
        public Text xuanzhonga;
        public Text xuanzhongb;
        public Text xuanzhongc;
        /// <summary>
        /// Hidden by FinishAllDrag once dragging is done.
        /// </summary>
        public Transform heiban_jiu;
        /// <summary>
        /// Seconds gathered by EndtimerUp. Each full second adds 1 to sum, and the clock restarts
        /// from 0.
        /// </summary>
        private float endTime;
        /// <summary>
        /// Step counter read by openLine to pick which part to show. EndtimerUp and numUP raise it,
        /// and ClickIntroduce, ClickConcept and left-button step 7 reset it to 0.
        /// </summary>
        private int sum;

        public Transform caozuo;
        public Transform main;
        public Transform ChooseBulb;
        public Transform ChoosePointPanel; //选择点
        public Transform LeftLower;
        public Button firstBulb;
        public Button secondBulb;
        public Button thirdBulb;
        public Button fouthBulb;
        public Button APoint; //A点选择
        public Button BPoint; //B点选择
        public Button CPoint; //C点选择
        /// <summary>
        /// Opens the point panel through showChoosePoint. Outside the application stage, Update
        /// hides it every frame, so it only stays visible while isPart4 is set.
        /// </summary>
        public Button ChoosePoint; //选择点
        /// <summary>
        /// Shown by each PlayXPoint, and a click opens the switch panel through ShowKaiGuanPanel.
        /// Like ChoosePoint, Update hides it every frame unless isPart4 is set.
        /// </summary>
        public Button ChooseKaiGuan; //选择开关
        /// <summary>
        /// The two buttons swap places: Close hides CloseButton and shows OpenButton, and Open does
        /// the reverse. Every stage reset starts with CloseButton showing.
        /// </summary>
        public Button CloseButton; //闭合开关
        public Button OpenButton; //断开开关
        /// <summary>
        /// Holds the legacy Animation component that playAnima drives; every clip name used in this
        /// class is looked up on it.
        /// </summary>
        public Transform anim;
        /// <summary>
        /// Shown in the watching and application stages, and hidden by the concept stage and by
        /// step 7 of either button.
        /// </summary>
        public Transform first;

        //参考点
        public Transform[] ceLiangAll;
        /// <summary>
        /// Point markers for A, B and C. Going forward, the concept steps move the marker A→B at
        /// step 3 and B→C at step 4; going back, left step 2 restores A and left step 3 restores B.
        /// </summary>
        public Transform ceLiangA;
        public Transform ceLiangB;
        public Transform CeLiangC;

        //历史数据
        public Transform[] dianLiuNum;   //电流表历史数据
        /// <summary>
        /// Shown together with all readings at step 7, and hidden by the other steps and by the
        /// resets.
        /// </summary>
        public Transform[] jieLun;
        //开关
        public Transform singleSwitch;
        /// <summary>
        /// Four wire pieces, revealed in order by OpenObj at steps 4 to 7 and by openLine at sum 5
        /// to 8. OpenObj also forces the MeshRenderer of wireWay[1] on every time it runs.
        /// </summary>
        public Transform[] wireWay;
        public Transform battery;
        /// <summary>
        /// Two sets of bulb models. smallBulb is the normal pair, and smallBulbB is the pair that
        /// changeTag brings in at 2.5 of "Current790-870". Concept steps 5 and 6 swap between the
        /// two sets.
        /// </summary>
        public Transform[] smallBulb;
        public Transform[] smallBulbB;

        /// <summary>
        /// In the application stage each PlayXPoint shows its own meter and hides the other two,
        /// and it stores that meter's GameObject name in dianLiuBiaoName.
        /// </summary>
        public Transform dianLiuBiaoA;
        public Transform dianLiuBiaoB;
        public Transform dianLiuBiaoC;

        //下面是在材料中点问号关掉的
        public Transform[] Part1;
        public Transform[] Part2;

        /// <summary>
        /// OpenObj hides this whole set on every frame of the timed reveal, so these labels stay
        /// off until isPart1 is cleared. Indices 0 and 1 are also switched on their own by
        /// changeTag and by concept steps 4 to 6.
        /// </summary>
        public Transform[] image_ABCL1L2; //a/B/C/L1/L2一起提示
        /// <summary>
        /// Their UIFollow scripts are off in the watching stage and on from concept step 0.
        /// ClickIntroduce also forces their MeshRenderers on.
        /// </summary>
        public Transform[] wireWayABC; //ABC线
        /// <summary>
        /// Wire groups for the meter at A, B and C. A backward step turns a group on when its
        /// measurement starts, and the next forward step turns it off: A at right step 3, B at
        /// right step 4, C at right step 5.
        /// </summary>
        public Transform[] dianLiuBiaoAWire;
        public Transform[] dianLiuBiaoBWire;
        public Transform[] dianLiuBiaoCWire;
        public Transform[] image_L1L2; //单独提示L1/L2
        /// <summary>
        /// MeshRenderers that the concept steps switch on through OpenMesh. showFirstBulb also
        /// activates the BulbaMesh objects.
        /// </summary>
        public Transform[] BulbbMesh;
        public Transform[] BulbaMesh;

        public Transform[] dengpaoAll;//点击查找时，灯泡消失
        //操作
        public new Transform[] caozuoObj;

        //独白时保持显示的对象
        public Transform[] wake;

        /// <summary>
        /// Highlighted only while the switch panel is up. ShowKaiGuanPanel turns its
        /// HighlightEffect on, and Open, Close and showChoosePoint turn it off.
        /// </summary>
        public Transform kaiguan;
        public Transform dianchi;
        public Transform Leftdeng;
        public Transform Rightdeng;
        public Transform dianliubiao;

        /// <summary>
        /// Seconds accumulated by timerUp; it wraps to 0 each time revealStep is bumped.
        /// </summary>
        private float timeer;
        /// <summary>
        /// Index of the next part for OpenObj. timerUp raises it by 1 per second with no upper
        /// bound, so after 7 it keeps growing and matches no branch. smallBulbLight and every stage
        /// entry reset it to 0.
        /// </summary>
        private int revealStep;
        /// <summary>
        /// While set, Update does not loop "Take45-120". Right step 0 and ClickConcept set it;
        /// ClickIntroduce and ClickApp clear it.
        /// </summary>
        public bool isPart2;
        /// <summary>
        /// Set by OpenObj when the last wire appears, which makes Update call "Take0-130".
        /// smallBulbLight clears it.
        /// </summary>
        public bool isOver;
        /// <summary>
        /// Set by smallBulbLight after the opening clip. Together with !isOver and !isPart2, it
        /// makes Update call playAnima("Take45-120") every frame. Only ClickIntroduce clears it.
        /// </summary>
        private bool wireWayA;
        
        /// <summary>
        /// Chooses which glow set lightOpen uses: false picks _light and true picks _lightB. Left
        /// step 4 sets it; left step 3 and right step 5 clear it.
        /// </summary>
        private bool BackCeLiangC;
        
        //灯泡下面的线
        public Transform[] _light;
        /// <summary>
        /// _light and _lightB are two glow sets for the wires under the bulbs. Nearly every step
        /// hides both before playing its clip, so the clip's event alone decides which set lights.
        /// </summary>
        public Transform[] _lightB;

        public Transform end;
        public Transform all;
        /// <summary>
        /// Marks the application stage, and only ClickApp sets it. While it is false, Update hides
        /// the point UI and pictures every frame; while it is true, Update watches the three
        /// reading flags.
        /// </summary>
        private bool isPart4;

        public Transform BG;
        /// <summary>
        /// Name of the meter last picked by PlayXPoint; Open and Close compare it to each meter's
        /// name to choose a clip. It starts null, so before any pick neither method plays a clip.
        /// </summary>
        private String dianLiuBiaoName;

        //载片
        public Transform frame; //载片
        public Transform text; //A/B/C/
        public Transform texture;
        public Texture textureA;
        public Texture textureB;
        public Texture textureC;
        /// <summary>
        /// Its click runs clear, wired in OnStart.
        /// </summary>
        public Button showPanelBtn; //*隐藏问号
        public Text tipText; //代表问号的符号
        /// <summary>
        /// Hidden in OnStart and not touched again here.
        /// </summary>
        public Transform[] light_;

        //电流表数据页面
        private bool aover;
        /// <summary>
        /// bover, like aover above and cover below, is set the first time its point's reading is
        /// revealed. After that, showTextX only shows the text again and leaves the counter alone.
        /// Every stage entry clears all three.
        /// </summary>
        private bool bover;
        private bool cover;
        /// <summary>
        /// Set by whichever point is read first. That first read leaves tipText alone, while the
        /// first read of each later point adds 1 to it. clear and the stage resets set it back to
        /// false.
        /// </summary>
        private bool firstPoint;
        /// <summary>
        /// True while the switch is closed: Close and the end of "czOpen0-30" set it, and Open
        /// clears it. While it is true, showChoosePoint does not open the point panel.
        /// </summary>
        private bool isSwitch;
        public Transform textA;
        public Transform textB;
        public Transform textC;
        public Transform kong; //占位的画面
        public Transform jieguo; //结果
        /// <summary>
        /// Reading flags for Update's result check. showTextX sets them, and Update clears all
        /// three right after showing jieguo, so the result block runs once for each full set of
        /// readings.
        /// </summary>
        private bool shujuA;
        private bool shujuB;
        private bool shujuC;
        /// <summary>
        /// Shown by showChoosePoint when a point is chosen while the switch is already closed.
        /// </summary>
        public Transform Tip;

        public Transform[] bulbMesh; //让灯泡的mesh关掉
        public Transform[] seven; //第一步单独的 Current1530/Current130-160  前5后7
        /// <summary>
        /// Shown with each revealed reading and again with the final result.
        /// </summary>
        public Transform Tiping;
        /// <summary>
        /// The matching PlayXPoint turns each camera on, and FinishAllDrag turns on all three. The
        /// stage resets turn them off.
        /// </summary>
        public Transform TextureACamera;
        public Transform TextureA;
        public Transform TextureB;
        public Transform TextureC;
        public Transform TextureBCamera;
        public Transform TextureCCamera;
        public Transform thisCamera;
        /// <summary>
        /// FinishAllDrag enables the UIFollow scripts on these.
        /// </summary>
        public Transform[] needOpen;
        public Transform benzi;
        public Transform[] l1l2;

        /// <summary>
        /// A single parameter object is reused for every SendParamMsg call in this class.
        /// </summary>
        private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

        /// <summary>
        /// Looks up the clip's state on anim, sets that state's speed (0.35 unless given), then
        /// plays it. Calling it every frame, as Update does, writes the speed again each time.
        /// </summary>
        public void playAnima(string name, float speed = 0.35f)
        {
            Animation a = anim.GetComponent<Animation>();
            a[name].speed = speed;
            a.Play(name);
        }

        /// <summary>
        /// Sets the UIFollow component's enabled flag on each element, so every element must carry
        /// a UIFollow.
        /// </summary>
        public void OpenScript(Transform[] a,bool b)
        {
            foreach (var l in a)
            {
                l.GetComponent<UIFollow>().enabled = b;
            }
        }
        /// <summary>
        /// Single-object form of the call above.
        /// </summary>
        public void OpenScript(Transform a,bool b)
        {
            a.GetComponent<UIFollow>().enabled = b;
        }

        /// <summary>
        /// Sets the MeshRenderer's enabled flag on each element; every element must carry a
        /// MeshRenderer.
        /// </summary>
        public void OpenMesh(Transform[] a,bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        
        //点击提示关闭后，恢复问号
        void clear()
        {
            // Runs on a showPanelBtn click. Afterwards the next point read counts as the first
            // again, and the counter starts from 1.
            firstPoint = false;
            tipText.text = "1";
        }

        //点击问号后，文字提示的时候，灯泡应该关掉，要重新开启
        void kaiqiText()
        {
            // Event at 1 of each point's "Open" clip: opening the switch turns off the bulb glow
            // and the three point pictures.
            SetObjsActive(_light, false);
            SetObjActive(TextureA, false);
            SetObjActive(TextureC, false);
            SetObjActive(TextureB, false);
        }
        
        /// <summary>
        /// Event at 0.5 of "_Current630-700CClose". There are three cases. On the first reading of
        /// any point, Tiping and textC appear and firstPoint is set without touching the counter.
        /// On a first reading of C after another point, the counter also rises. On a repeat
        /// reading, only textC is shown again. Example: read A first ("1" stays), then B ("2"),
        /// then C ("3").
        /// </summary>
        void showTextC()
        {
            if (!cover && !firstPoint) //问号显示时，madun点C时，点1后问号结束，且点C后出现ABCD值,之后无法删除问号
            {
                SetObjActive(Tiping, true);
                SetObjActive(textC, true);
                //数据问号的变化
                shujuC = true;
                cover = true;
                firstPoint = true;
            }
            else if (!cover && firstPoint) //题干最上面的问号
            {
                // int.Parse throws if tipText holds anything but an integer. Every reset in this
                // class writes "1", and tipCount only grows from there.
                int tipCount = int.Parse(tipText.text);
                // A negative count is left as it is; any count from 0 up gains 1.
                if (tipCount>=0) //1可以展示
                {
                    tipCount++;
                    tipText.text = tipCount.ToString();
                }
                SetObjActive(Tiping, true);
                
                SetObjActive(textC, true);
                //数据问号的变化
                shujuC = true;
                cover = true;
            }
            else if (cover)
            {
                SetObjActive(textC, true);
            }

            // In every branch, the three meters stop following their targets and the bulb glow
            // comes on.
            dianLiuBiaoA.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoB.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoC.GetComponent<UIFollow>().enabled = false;
            SetObjsActive(_light, true);
            
        }
        /// <summary>
        /// Same three-way choice as showTextC, for point B, run at 0.5 of "_Current410-500BClose".
        /// </summary>
        void showTextB()
        {
            if (!bover && firstPoint == false) //首次开始，问号显示时，B,问号结束，出现数据，之后无法删除数据
            {
                SetObjActive(Tiping, true);
                SetObjActive(textB, true);
                //数据问号的变化
                shujuB = true;
                bover = true; //问号消失
                firstPoint = true;
            }
            else if (!bover && firstPoint ) //题干最上面的问号
            {
                int tipCount = int.Parse(tipText.text);
                // This test accepts exactly the counts of 0 or more, the same as showTextC's test.
                if (tipCount==0 || tipCount>=1) //1可以展示
                {
                    tipCount++;
                    tipText.text = tipCount.ToString();
                }
                SetObjActive(Tiping, true);
                
                SetObjActive(textB, true);
                //数据问号的变化
                shujuB = true;
                bover = true; //问号消失
            }
            else if (bover)
            {
                SetObjActive(textB, true);
            }

            dianLiuBiaoA.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoB.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoC.GetComponent<UIFollow>().enabled = false;
            SetObjsActive(_light, true);
        }

        /// <summary>
        /// Same three-way choice for point A, run at 0.5 of "_Current190-300AClose".
        /// </summary>
        void showTextA()
        {
            if (!aover && !firstPoint) //问号显示时，madun点A时，点1后问号结束，且点A后出现ABCD值,之后无法删除数据
            {
                SetObjActive(Tiping, true);
                SetObjActive(textA, true);
                //两个问号的变化
                shujuA = true; //出现数据
                aover = true; //问号消失
                firstPoint = true;
            }
            else if (!aover && firstPoint) //题干最上面的问号
            {
                int tipCount = int.Parse(tipText.text);
                if (tipCount==0 || tipCount>=1) //1可以展示
                {
                    tipCount++;
                    tipText.text = tipCount.ToString();
                }
                SetObjActive(Tiping, true);
                
                SetObjActive(textA, true);
                //两个问号的变化
                shujuA = true; //出现数据
                aover = true; //问号消失
            }
            else if(aover )
            {
                SetObjActive(textA,true);
            }

            dianLiuBiaoA.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoB.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoC.GetComponent<UIFollow>().enabled = false;
            SetObjsActive(_light, true);
        }

        //打开开关，开启所有灯泡
        void allLightOpen()
        {
            // End event of "czOpen0-30": lights _light and marks the switch as closed, so
            // showChoosePoint will show Tip instead of the panel.
            SetObjsActive(_light, true);
            isSwitch = true;
        }
        
        //动画点击对应的点
        public void chooseName(string name,string dianliubiaoName,string animName)
        {
            // Plays animName only when the stored meter name equals this meter's name, so a null
            // or different name does nothing.
            if (name == dianliubiaoName)
            {
                playAnima(animName);
            }
        }

        //打开，关闭动画
        void Open()
        {
            // Runs on an OpenButton click. If the three meter names differ, at most one chooseName
            // call matches, so only the chosen point's open clip plays; that clip's event at 1
            // then runs kaiqiText.
            SetObjActive(BG, false);
            SetObjActive(CloseButton, true);
            SetObjActive(OpenButton, false);
            chooseName(dianLiuBiaoName, dianLiuBiaoA.name, "_Current320-350AOpen");
            chooseName(dianLiuBiaoName, dianLiuBiaoB.name, "_Current540-570BOpen");
            chooseName(dianLiuBiaoName, dianLiuBiaoC.name, "_Current760-790COpen");
            SetObjsActive(_light, false);
            isSwitch = false;
            kaiguan.GetComponent<HighlightEffect>().enabled = false;
        }

        void Close()
        {
            // Runs on a CloseButton click. isSwitch is set before the clip starts, and the chosen
            // point's close clip then calls showTextX at 0.5 to reveal that point's reading.
            SetObjActive(BG, false);
            SetObjActive(CloseButton, false);
            SetObjActive(OpenButton, true);
            isSwitch = true;
            chooseName(dianLiuBiaoName, dianLiuBiaoA.name, "_Current190-300AClose");
            chooseName(dianLiuBiaoName, dianLiuBiaoB.name, "_Current410-500BClose");
            chooseName(dianLiuBiaoName, dianLiuBiaoC.name, "_Current630-700CClose");
            kaiguan.GetComponent<HighlightEffect>().enabled = false;
        }

        //面板
        //点击ChooseKaiGuan
        void ShowKaiGuanPanel()
        {
            // Moves the highlight from the three meters to the switch, shows BG and hides the
            // point panel.
            dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
            kaiguan.GetComponent<HighlightEffect>().enabled = true;
            SetObjActive(BG, true);
            SetObjActive(ChoosePointPanel, false);

        }
        void numUP()
        {
            // End event of "_Current165-185cz", which FinishAllDrag and openLine's step 9 both
            // play.
            sum++;
        }

        //显示三个点
        void showChoosePoint()
        {
            // Runs on a ChoosePoint click. Nothing between the two ifs changes isSwitch, so
            // exactly one branch runs. With the switch open, the method reports progress 1,
            // highlights all three meters and opens the panel; with it closed, only Tip appears.
            kaiguan.GetComponent<HighlightEffect>().enabled = false;

            if (!isSwitch)
            {
                SendParamMsg(_MsgP, MsgId.UPDATE_PROGRESS, BtnState.Concept, 1);
                dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = true;
                dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = true;
                dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = true;
                SetObjActive(ChoosePointPanel, true);
                SetObjActive(BG, false);
            }

            if (isSwitch)
            {
                SetObjActive(Tip, true);
            }
        }

        //C点
        void PlayCPoint()
        {
            // Picks point C. Its button is disabled so it can't be picked twice in a row, and A
            // and B become usable again. The picture frame shows "C点" with textureC, only wake[2]
            // follows, progress 2 is sent, and only meter C stays visible.
            APoint.interactable = true;
            BPoint.interactable = true;
            CPoint.interactable = false;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, true);
            xuanzhongc.color = new Color(0.67f, 0.67f, 0.67f);
            xuanzhonga.color = Color.white;
            xuanzhongb.color = Color.white;
            //点C弹窗设置
            SetObjActive(TextureCCamera, true);
            text.GetComponent<Text>().text = "C点";
            texture.GetComponent<RawImage>().texture = textureC;
            OpenScript(wake[0],false);
            OpenScript(wake[1],false);
            OpenScript(wake[2],true);
            SetObjActive(TextureA,false);
            SetObjActive(TextureC,false);
            SetObjActive(TextureB,false);
            dianLiuBiaoA.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoB.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoC.GetComponent<UIFollow>().enabled = false;
            SendParamMsg(_MsgP, MsgId.UPDATE_PROGRESS, BtnState.Concept, 2);
            dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<UIFollow>().enabled = true;
            SetObjActive(dianLiuBiaoC, true);
            SetObjActive(ChooseKaiGuan, true);
            SetObjActive(ChoosePointPanel, false);
            SetObjActive(dianLiuBiaoA, false);
            SetObjActive(dianLiuBiaoB, false);
            playAnima("_cz600-630C");
            
            // Stored last; Open and Close use it to choose the C clips.
            dianLiuBiaoName = dianLiuBiaoC.name;
        }

        //B点
        void PlayBPoint()
        {
            // Same as PlayCPoint, for point B: it uses wake[1], textureB, meter B and the clip
            // "_cz380-410B".
            APoint.interactable = true;
            BPoint.interactable = false;
            CPoint.interactable = true;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, true);
            SetObjActive(xuanzhong3, false);
            xuanzhongc.color = Color.white;
            xuanzhonga.color = Color.white;
            xuanzhongb.color = new Color(0.67f, 0.67f, 0.67f);
            text.GetComponent<Text>().text = "B点";
            texture.GetComponent<RawImage>().texture = textureB;
            SetObjActive(TextureBCamera, true);
            dianLiuBiaoA.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoB.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoC.GetComponent<UIFollow>().enabled = false;
            OpenScript(wake[0],false);
            OpenScript(wake[1],true);
            OpenScript(wake[2],false);
            SetObjActive(TextureA,false);
            SetObjActive(TextureC,false);
            SetObjActive(TextureB,false);
            SendParamMsg(_MsgP, MsgId.UPDATE_PROGRESS, BtnState.Concept, 2);
            dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<UIFollow>().enabled = true;
            SetObjActive(dianLiuBiaoB, true);
            SetObjActive(ChooseKaiGuan, true);
            SetObjActive(ChoosePointPanel, false);
            playAnima("_cz380-410B"); 
            SetObjActive(dianLiuBiaoC, false);
            SetObjActive(dianLiuBiaoA, false);
            dianLiuBiaoName = dianLiuBiaoB.name;
        }

        //A点 
        void PalyAPoint()
        {
            // Same as PlayCPoint, for point A: it uses wake[0], textureA, meter A and the clip
            // "_cz160-190A".
            APoint.interactable = false;
            BPoint.interactable = true;
            CPoint.interactable = true;
            SetObjActive(xuanzhong1, true);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            xuanzhongc.color = Color.white;
            xuanzhonga.color = new Color(0.67f, 0.67f, 0.67f);
            xuanzhongb.color = Color.white;
            SetObjActive(TextureACamera, true);
            text.GetComponent<Text>().text = "A点";
            texture.GetComponent<RawImage>().texture = textureA;
            dianLiuBiaoA.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoB.GetComponent<UIFollow>().enabled = false;
            dianLiuBiaoC.GetComponent<UIFollow>().enabled = false;
            OpenScript(wake[0],true);
            OpenScript(wake[1],false);
            OpenScript(wake[2],false);
            SetObjActive(TextureA,false);
            SetObjActive(TextureC,false);
            SetObjActive(TextureB,false);
            SendParamMsg(_MsgP, MsgId.UPDATE_PROGRESS, BtnState.Concept, 2);
            dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<UIFollow>().enabled = true;
            SetObjActive(dianLiuBiaoA, true);
            SetObjActive(ChooseKaiGuan, true);
            SetObjActive(ChoosePointPanel, false);
            SetObjActive(dianLiuBiaoC, false);
            SetObjActive(dianLiuBiaoB, false);
            playAnima("_cz160-190A");
            dianLiuBiaoName = dianLiuBiaoA.name;
        }
        
        
        //显示选择点
        void showFirstBulb()
        {
            // Shows the point button and the BulbaMesh objects.
            SetObjActive(ChoosePoint, true);
            SetObjsActive(BulbaMesh, true);
        }

        /// <summary>
        /// Registered in OnStart as the end event of "Current790-870".
        /// </summary>
        void isoverf()
        {
        }

        //Current485-487  灯泡mesh消失
        void _LightC()
        {
            // Event at 21 of "Current870-1500": lights _lightB and shows reading slot 5.
            // _LightClose at 25.5 ends the glow.
            SetObjsActive(_lightB, true);
            SetObjActive(dianLiuNum[5], true);
        }

        void bChangec()
        {
            // Event at 16.5 of "Current870-1500", registered at the same time as _LightClose. It
            // shows meter C and does not hide meter B.
            SetObjActive(dianLiuBiaoC, true);
        }

        //Current487-489  模型灯泡关闭
        void _LightOpenB()
        {
            // Event at 12 of "Current870-1500": lights _lightB and shows reading slot 4 until
            // _LightClose at 16.5.
            SetObjsActive(_lightB, true);
            SetObjActive(dianLiuNum[4], true);
        }

        void aChangeb()
        {
            // Event at 8.5 of "Current870-1500": shows meter B without hiding meter A.
            SetObjActive(dianLiuBiaoB, true);
        }

        //灯泡下的线
        void _LightClose() //Current450-451//407-408//368-369
        {
            // Used at 7.5, 16.5 and 25.5 of "Current870-1500", closing the three glow windows that
            // open at 2.5, 12 and 21.
            SetObjsActive(_lightB, false);
        }

        //Current489-496 灯泡线变化
        void _lightOpenA()
        {
            // Event at 2.5 of "Current870-1500": lights _lightB and shows reading slot 3.
            SetObjsActive(_lightB, true);
            SetObjActive(dianLiuNum[3], true);
        }

        //模型灯泡
        void changeTag()
        {
            // Event at 2.5 of "Current790-870": brings in smallBulbB, stops the smallBulb labels
            // following, and hides the first two labels.
            SetObjsActive(smallBulbB,true);
            OpenScript(smallBulb,false);
            SetObjActive(image_ABCL1L2[0], false);
            SetObjActive(image_ABCL1L2[1], false);
        }

        //Current485-487  A换到B
        void AchangeB()
        {
            // Event at 1 of "Current350-570": moves the visible meter from A to B.
            SetObjActive(dianLiuBiaoA, false);
            SetObjActive(dianLiuBiaoB, true);
        }

        //Current487-489  B换到C
        void BchangeC()
        {
            // Event at 1 of "Current562-789": moves the visible meter from B to C.
            SetObjActive(dianLiuBiaoB, false);
            SetObjActive(dianLiuBiaoC, true);
        }

        //Current485-487灯泡开启动画
        void LightC()
        {
            // Event at 4 of "Current562-789": lights _light and shows reading slot 2. lightClose
            // at 8.3 ends the glow.
            SetObjsActive(_light, true);
            SetObjActive(dianLiuNum[2], true);
        }

        public void lightClose()
        {
            // Public. Used at 5.5 of "Current192-350" and at 8.3 of "Current350-570" and
            // "Current562-789".
            SetObjsActive(_light, false);
        }


        void lightOpen()
        {
            // Event at 1.2 of "Current192-350". Both branches show reading slot 0, and
            // BackCeLiangC decides which glow set lights with it.
            if (!BackCeLiangC)
            {
                SetObjsActive(_light, true);
                SetObjActive(dianLiuNum[0], true);
            }
            if (BackCeLiangC)
            {
                SetObjsActive(_lightB, true);
                SetObjActive(dianLiuNum[0], true);
            }
        }

        void lightB()
        {

            // Event at 4 of "Current350-570". Whatever BackCeLiangC holds, it lights _light and
            // shows reading slot 1.
            if (!BackCeLiangC)
            {
                SetObjsActive(_light, true);
                SetObjActive(dianLiuNum[1], true);
            }
            if (BackCeLiangC)
            {
                SetObjsActive(_light, true);
                SetObjActive(dianLiuNum[1], true);
            }

        }

        void smallBulbLight()
        {
            // Event at 1 of "Take0-130", ending the timed reveal. Clearing isPart1 stops OpenObj
            // and timerUp, and setting wireWayA while isOver is now false starts Update's
            // "Take45-120" loop unless isPart2 is set.
            SetObjsActive(_light, true);
            revealStep = 0;
            isOver = false;
            isPart1 = false;
            wireWayA = true;
        }

        void Update()
        {
            // The counter is parsed every frame, and a value of 4 is put back to "1" on the next
            // frame, so only 1 to 3 are shown for more than a frame.
            if (int.Parse(tipText.text) > 3)
            {
                tipText.text = "1";
            }

            // While isPart1 is set, OpenObj plays "Idel" each frame and unhides parts by revealStep. Once
            // isOver is set, "Take0-130" takes over; its event at 1 clears isPart1.
            if (isPart1)
            {
                // Each frame runs in this order: meshes on, clock advanced, then OpenObj. A
                // revealStep raised by timerUp is therefore acted on by OpenObj in the same frame.
                OpenMesh(bulbMesh, true);
                timerUp();
                OpenObj();
                if (isOver)
                {
                    playAnima("Take0-130");
                }
            }

            // Runs every frame while the condition holds; each call writes the default speed 0.35
            // again.
            if (wireWayA && !isOver && !isPart2)
            {
                playAnima("Take45-120");
            }

            // Once all three readings are in, the placeholder kong is swapped for jieguo. Clearing
            // the flags keeps this block from repeating each frame.
            if (isPart4 && shujuA && shujuB && shujuC)
            {
                shujuA = false;
                shujuB = false;
                shujuC = false;
                SetObjActive(kong, false);
                SetObjActive(jieguo, true);
                SetObjActive(Tiping, true);
            }

            // Outside the application stage these are forced off every frame, so any code that
            // shows them there is undone on the next Update.
            if (!isPart4)
            {
                SetObjActive(TextureA, false);
                SetObjActive(TextureC, false);
                SetObjActive(TextureB, false);
                SetObjActive(ChoosePoint, false);
                SetObjActive(ChooseKaiGuan, false);
            }
        }

        //按时间依次显示器材
        public void OpenObj()
        {
            // Plays "Idel" and hides the labels on every call, then switches on only the part for
            // the current revealStep. Earlier parts stay on because nothing here turns them off.
            // At about one step per second, the switch shows at once, the battery after about 1 s
            // and the last wire after about 7 s, which also sets isOver.
            playAnima("Idel");
            SetObjsActive(image_ABCL1L2, false);
            wireWay[1].GetComponent<MeshRenderer>().enabled = true;
            if (revealStep == 0)
            {
                SetObjActive(singleSwitch, true);
            }
            if (revealStep == 1)
            {
                SetObjActive(battery, true);
            }
            if (revealStep == 2)
            {
                SetObjActive(smallBulb[0], true);
            }
            if (revealStep == 3)
            {
                SetObjActive(smallBulb[1], true);
            }
            if (revealStep == 4)
            {
                SetObjActive(wireWay[0], true);
            }
            if (revealStep == 5)
            {
                SetObjActive(wireWay[1], true);
            }
            if (revealStep == 6)
            {
                SetObjActive(wireWay[2], true);
            }
            if (revealStep == 7)
            {
                SetObjActive(wireWay[3], true);
                isOver = true;
            }
        }

        void timerUp()
        {
            // Adds the frame time. On reaching 1, the step rises by one and the clock goes back to
            // 0, dropping any leftover: at 1.016 the 0.016 is lost. Steps therefore come slightly
            // slower than once a second.
            timeer += Time.deltaTime;
            if (timeer >= 1f)
            {
                revealStep++;
                timeer = 0f;
            }
        }

        void EndtimerUp()
        {
            // Same one-second clock as timerUp, but it drives sum through endTime.
            endTime += Time.deltaTime;
            if (endTime >= 1f)
            {
                sum++;
                endTime = 0f;
            }
        }

        void openLine()
        {
            // Works like OpenObj but is driven by sum and offset by one: 1 switch, 2 battery, 3
            // and 4 bulbs (also hiding dengpaoAll), 5 to 8 wires. At 9 it shows meter A and
            // ChooseBulb, hides LeftLower and plays "_Current165-185cz". That clip's end event
            // calls numUP, which raises sum to 10.
            wireWay[1].GetComponent<MeshRenderer>().enabled = true;
            SetObjActive(image_ABCL1L2[0], false);
            SetObjActive(image_ABCL1L2[1], false);
            if (sum == 1)
            {
                SetObjActive(singleSwitch, true);
            }
            if (sum == 2)
            {
                SetObjActive(battery, true);
            }
            if (sum == 3)
            {
                SetObjActive(smallBulb[0], true);
                SetObjsActive(dengpaoAll, false);
            }
            if (sum == 4)
            {
                SetObjActive(smallBulb[1], true);
                SetObjsActive(dengpaoAll, false);
            }
            if (sum == 5)
            {
                SetObjActive(wireWay[0], true);
            }
            if (sum == 6)
            {
                SetObjActive(wireWay[1], true);
            }
            if (sum == 7)
            {
                SetObjActive(wireWay[2], true);
            }
            if (sum == 8)
            {
                SetObjActive(wireWay[3], true);
            }
            if (sum == 9)
            {
                SetObjActive(dianLiuBiaoA, true);
                SetObjsActive(dianLiuBiaoAWire, false);
                playAnima("_Current165-185cz");
                SetObjActive(ChooseBulb, true);
                SetObjActive(LeftLower, false);
            }
        }

        /// <summary>
        /// Registers the clip callbacks by clip name and time, and the button listeners. The
        /// methods above depend on exactly these times, so moving an event changes when glows and
        /// readings appear. It also hides the lamp, glow and label sets and turns off UIFollow on
        /// the wires and bulbs.
        /// </summary>
        protected override void OnStart()
        {
            SetObjsActive(deng, false);
            SetObjsActive(light_, false);
            OpenScript(wireWayABC, false);
            OpenScript(smallBulb, false);
            SetObjsActive(image_ABCL1L2, false);
            showPanelBtn.onClick.AddListener(clear);
            // The watching stage hands over here: smallBulbLight at 1 of "Take0-130" ends the
            // timed reveal.
            AddAnimEvent("Take0-130", 1, smallBulbLight);
            AddAnimEvent("Current192-350", 1.2f, lightOpen);
            AddAnimEvent("Current192-350", 5.5f, lightClose);

            // Each measuring clip follows the same pattern: swap the meter at 1, light and record
            // the reading at 4, then turn the glow off at 8.3.
            AddAnimEvent("Current350-570", 1, AchangeB);
            AddAnimEvent("Current350-570", 4, lightB);
            AddAnimEvent("Current350-570", 8.3f, lightClose);

            // Measuring at C works like measuring at B, with BchangeC, LightC and lightClose at
            // the same times.
            AddAnimEvent("Current562-789", 1, BchangeC);
            AddAnimEvent("Current562-789", 4, LightC);
            AddAnimEvent("Current562-789", 8.3f, lightClose);

            AddAnimEvent("Current790-870",2.5f,changeTag);  //灯泡变化

            AddAnimEndEvent("Current790-870",isoverf);

            // "Current870-1500" has three glow windows: 2.5–7.5 for slot 3, 12–16.5 for slot 4 and
            // 21–25.5 for slot 5. Meters are added at 8.5 and 16.5.
            AddAnimEvent("Current870-1500",2.5f,_lightOpenA);
            AddAnimEvent("Current870-1500",7.50f,_LightClose);
            AddAnimEvent("Current870-1500",8.50f,aChangeb);

            AddAnimEvent("Current870-1500",12,_LightOpenB); 
            AddAnimEvent("Current870-1500",16.50f,_LightClose); 
            AddAnimEvent("Current870-1500",16.50f,bChangec); 
            
            AddAnimEvent("Current870-1500",21,_LightC); //开启灯泡
            AddAnimEvent("Current870-1500",25.50f,_LightClose); 

            // Each run of this clip adds 1 to sum when it ends.
            AddAnimEndEvent("_Current165-185cz", numUP);

            // The close clips reveal readings at 0.5, and the open clips hide the glow at 1.
            AddAnimEvent("_Current190-300AClose", 0.5f, showTextA);
            AddAnimEvent("_Current410-500BClose", 0.5f, showTextB);
            AddAnimEvent("_Current630-700CClose", 0.5f, showTextC);

            AddAnimEvent("_Current320-350AOpen", 1, kaiqiText);
            AddAnimEvent("_Current540-570BOpen", 1, kaiqiText);
            AddAnimEvent("_Current760-790COpen", 1, kaiqiText);
            //面板
            ChoosePoint.onClick.AddListener(showChoosePoint);
            APoint.onClick.AddListener(PalyAPoint);
            BPoint.onClick.AddListener(PlayBPoint);
            CPoint.onClick.AddListener(PlayCPoint);
            ChooseKaiGuan.onClick.AddListener(ShowKaiGuanPanel);
            CloseButton.onClick.AddListener(Close);
            OpenButton.onClick.AddListener(Open);
            // The end of this clip marks the switch closed through allLightOpen.
            AddAnimEndEvent("czOpen0-30", allLightOpen);
            
        }

        /// <summary>
        /// Handles the left button. Introduce restarts the watching stage, and Concept rebuilds the
        /// state of the given progress step.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: //自己思考
                    // Setting isPart1 with revealStep at 0 restarts Update's timed reveal, while
                    // "Current130-160" plays at the slow speed 0.065.
                    revealStep = 0;
                    SetObjActive(TextureACamera, false);
                    SetObjActive(TextureA,false);
                    SetObjActive(TextureCCamera, false);
                    SetObjActive(TextureC,false);
                    SetObjActive(TextureBCamera, false);
                    SetObjActive(TextureB,false);
                    SetObjActive(ChoosePoint, false);
                    SetObjActive(ChooseKaiGuan, false);
                    isPart1 = true;
                    OpenScript(wireWayABC, false);
                    OpenScript(smallBulb, false);
                    SetObjsActive(image_ABCL1L2, false);
                    SetObjsActive(Part2, false);
                    SetObjsActive(_light, false);
                    playAnima("Current130-160",0.065f);
                    SetObjActive(first, true);
                    SetObjsActive(dianLiuNum, false);
                    SetObjsActive(ceLiangAll, false);
                    SetObjsActive(jieLun, false);
                    shujuA = false;
                    shujuB = false;
                    shujuC = false;
                    SetObjActive(kong, true);
                    SetObjActive(jieguo, false);

                    OpenScript(wake[0],false);
                    OpenScript(wake[1],false);
                    OpenScript(wake[2],false);
                    dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
                    dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
                    dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
                    singleSwitch.GetComponent<UIFollow>().enabled = false;
                    
                    SetObjActive(m_Drag, false);
                    SetObjActive(m_Replace,false);
                    SetObjActive(m_Character,true);
                    
                    
                    break;
                case BtnState.Concept: //演示
                    // Each progress value plays the same clip at the same speed as the
                    // right-button case with that number. The left cases also undo what later
                    // steps left on screen, such as readings and wires shown further on.
                    switch (progress)
                    {
                        case 0:
                            playAnima("Current160-18511");
                            break;
                        case 1:
                            // Both glow sets are hidden before the clip, so no earlier glow stays
                            // lit.
                            SetObjsActive(_lightB, false);
                            SetObjsActive(_light, false);
                            playAnima("Current185-192");
                            break;
                        case 2:
                            // Restores the setup for measuring at A: meter A and its wires are on,
                            // marker A is shown, and reading slot 0 is hidden so lightOpen can
                            // show it again at 1.2.
                            SetObjsActive(dianLiuBiaoAWire, true);
                            playAnima("Current192-350", 0.44f);
                            OpenMesh(wireWay,true);
                            SetObjActive(dianLiuBiaoB, false);
                            SetObjActive(dianLiuBiaoA, true);
                            SetObjActive(ceLiangB, false);
                            SetObjActive(ceLiangA, true);
                            SetObjActive(dianLiuNum[0], false); 
                            SetObjsActive(_light, false);
                            SetObjsActive(_lightB, false);
                            break;
                        case 3:
                            // BackCeLiangC is cleared so lightOpen would pick _light. Meter A is
                            // left on because AchangeB swaps it for B at 1 of the clip.
                            SetObjsActive(_lightB, false);
                            SetObjActive(dianLiuNum[1], false);
                            BackCeLiangC = false;
                            SetObjActive(dianLiuBiaoA, true);
                            SetObjActive(ceLiangB, true);
                            SetObjActive(CeLiangC, false);
                            SetObjActive(dianLiuBiaoC, false);
                            SetObjsActive(_light, false);
                            SetObjsActive(dianLiuBiaoBWire,true);
                            playAnima("Current350-570", 0.49f);
                            break;
                        case 4:
                            // Sets BackCeLiangC and puts meter B back on, because BchangeC at 1 of
                            // "Current562-789" swaps B for C. It also restores the normal bulbs
                            // and their first two labels.
                            OpenScript(smallBulb, true);
                            SetObjActive(image_ABCL1L2[0], true);
                            SetObjActive(image_ABCL1L2[1], true);
                            OpenMesh(BulbaMesh,true);
                            SetObjsActive(smallBulbB,false);
                            SetObjActive(dianLiuNum[2], false); 
                            SetObjsActive(image_L1L2, false);
                            BackCeLiangC = true;
                            SetObjsActive(_lightB, false);
                            SetObjsActive(_light, false);
                            //celiang
                            SetObjsActive(dianLiuBiaoCWire,true);
                            SetObjActive(CeLiangC, true);
                            SetObjActive(dianLiuBiaoB, true);
                            playAnima("Current562-789", 0.56f);
                            break;
                        case 5:
                            // Rewinds "Current790-870" through ResetAnim before replaying it at
                            // 0.3. Reading slots 3 to 5, which only the next clip fills, are
                            // hidden.
                            ResetAnim("Current790-870");
                            SetObjsActive(smallBulbB,false);
                            SetObjsActive(smallBulb,true);
                            SetObjActive(image_ABCL1L2[0],false);
                            SetObjActive(image_ABCL1L2[1],false);
                            SetObjsActive(image_L1L2, false);
                            SetObjsActive(_lightB, false);
                            SetObjsActive(_light, false);
                            SetObjActive(dianLiuNum[5], false);
                            SetObjActive(dianLiuNum[4], false);
                            SetObjActive(dianLiuNum[3], false);
                            playAnima("Current790-870", 0.3f);
                            break;
                        case 6:
                            // The clip starts with meter A only, since aChangeb and bChangec add B
                            // and C during it.
                            SetObjActive(ceLiangA, true);
                            playAnima("Current870-1500", 1.28f);
                            SetObjsActive(jieLun, false);
                            SetObjActive(dianLiuBiaoC, false);
                            SetObjActive(dianLiuBiaoA, true);
                            SetObjsActive(seven, true);
                            break;
                        case 7:
                            // Builds the final summary: point UI off, isPart4 and sum reset,
                            // meters hidden, all readings and conclusions shown, and the drag
                            // objects replaced by the character.
                            SetObjActive(TextureACamera, false);
                            SetObjActive(TextureA,false);
                            SetObjActive(TextureCCamera, false);
                            SetObjActive(TextureC,false);
                            SetObjActive(TextureBCamera, false);
                            SetObjActive(TextureB,false);
                            SetObjActive(ChoosePoint, false);
                            SetObjActive(ChooseKaiGuan, false);
                            isPart4 = false;
                            SetObjsActive(dengpaoAll,true);
                            sum = 0;
                            
                            SetObjsActive(dianLiuBiaoAWire,true);
                            playAnima("_Current1530", 0.35f);
                            SetObjsActive(_lightB, false);
                            SetObjsActive(_light, false);
                            SetObjActive(CeLiangC, true);
                            SetObjActive(ceLiangB, false);
                            SetObjActive(ceLiangA, false);
                            SetObjActive(dianLiuBiaoA, false);
                            SetObjActive(dianLiuBiaoB, false);
                            SetObjActive(first, false);
                            SetObjActive(dianLiuBiaoC, false);
                            SetObjsActive(dianLiuNum, true);
                            SetObjsActive(jieLun, true);
                            
                            SetObjActive(m_Drag, false);
                            SetObjActive(m_Replace,false);
                            SetObjActive(m_Character,true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Handles the right button. Concept steps go forward from the current state, and App
        /// enters the application stage.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Leaves the watching stage: clearing isPart1 stops the reveal, all
                            // parts appear at once, and isPart2 keeps Update from looping
                            // "Take45-120".
                            isPart1 = false;
                            SetObjActive(ceLiangA, true);
                            SetObjsActive(image_ABCL1L2, true);
                            SetObjsActive(wireWay, true);
                            SetObjsActive(smallBulb, true);
                            SetObjActive(singleSwitch, true);
                            SetObjActive(battery, true);
                            SetObjsActive(_light, false);
                            OpenScript(wireWayABC, true);
                            OpenScript(smallBulb, true);
                            playAnima("Current160-18511");
                            SetObjActive(dianLiuBiaoA, true);
                            isPart2 = true;
                            
                            break;
                        case 1:
                            playAnima("Current185-192");
                            break;
                        case 2:
                            playAnima("Current192-350",0.44f);
                            break;
                        case 3:
                            // Moves from measuring A to measuring B: the A wires and marker go
                            // off, marker B comes on, and slot 1 shows at once.
                            SetObjActive(dianLiuNum[1], true);
                            SetObjsActive(dianLiuBiaoAWire,false);
                            SetObjActive(ceLiangA,false);
                            SetObjActive(ceLiangB,true);
                            SetObjsActive(_light, false);
                            SetObjsActive(_lightB, false);
                            playAnima("Current350-570", 0.49f);
                            break;
                        case 4:
                            // Readings 0 and 1 stay visible while point C is measured.
                            SetObjActive(dianLiuBiaoB, true);
                            SetObjActive(dianLiuNum[0], true);
                            SetObjActive(dianLiuNum[1], true);
                            SetObjsActive(dianLiuBiaoBWire, false);
                            SetObjActive(ceLiangB, false);
                            SetObjActive(CeLiangC, true);
                            SetObjsActive(_lightB, false);
                            SetObjsActive(_light, false);
                            playAnima("Current562-789", 0.56f);
                            break;
                        case 5:
                            // Shows all three readings and clears BackCeLiangC before the
                            // bulb-change clip.
                            SetObjActive(dianLiuNum[0], true);
                            SetObjActive(dianLiuNum[1], true);
                            SetObjActive(dianLiuNum[2], true);
                            BackCeLiangC = false;
                            SetObjsActive(_light, false);
                            SetObjsActive(_lightB, false);
                            SetObjsActive(dianLiuBiaoCWire, false);
                            playAnima("Current790-870",0.3f);
                            break;
                        case 6:
                            // Swaps in the smallBulbB models and the L1/L2 labels, and calls
                            // DOTween's DORewind on the Animation component before playing the
                            // clip.
                            OpenMesh(BulbbMesh,true);
                            SetObjsActive(smallBulbB, true);
                            SetObjsActive(smallBulb, false);
                            SetObjsActive(image_L1L2, true);
                            SetObjActive(image_ABCL1L2[0], false);
                            SetObjActive(image_ABCL1L2[1], false);
                            anim.GetComponent<Animation>().DORewind();
                            SetObjActive(dianLiuBiaoA, true);
                            playAnima("Current870-1500", 1.28f);
                            break;
                        case 7:
                            // Same summary as left step 7, but it also hides the seven objects.
                            playAnima("_Current1530", 0.35f);
                            SetObjsActive(_lightB, false);
                            SetObjsActive(_light, false);
                            SetObjActive(CeLiangC, true);
                            SetObjActive(ceLiangB, false);
                            SetObjActive(ceLiangA, false);
                            SetObjActive(dianLiuBiaoA, false);
                            SetObjActive(dianLiuBiaoB, false);
                            SetObjActive(first, false);
                            SetObjActive(dianLiuBiaoC, false);
                            SetObjsActive(dianLiuNum, true);
                            SetObjsActive(jieLun, true);
                            SetObjsActive(seven, false);
                            break;
                    }

                    break;
                case BtnState.App:
                    // The App button goes through the same full reset as selecting the stage
                    // directly.
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Full reset for the watching stage: point buttons, counter, reading flags, pictures and
        /// parts all go back to the start, then the timed reveal restarts through isPart1 and revealStep =
        /// 0.
        /// </summary>
        protected override void ClickIntroduce()
        {
            SetObjsActive(dzTag, false);
            SetObjsActive(wireWay,false);
            APoint.interactable = true;
            BPoint.interactable = true;
            CPoint.interactable = true;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            xuanzhongc.color = Color.white;
            xuanzhonga.color = Color.white;
            xuanzhongb.color = Color.white;
            // The frame label goes back to its default "电流表" until a point is picked.
            text.GetComponent<Text>().text = "电流表";
            SetObjActive(Tiping,false);
            firstPoint = false;
            SetObjActive(OpenButton, false);
            SetObjActive(CloseButton, true);
            tipText.text = "1";
            SetObjActive(frame,false);
            SetObjActive(Tip,false);
            shujuA = false;
            shujuB = false;
            shujuC = false;
            aover = false;
            bover = false;
            cover = false;
            isSwitch = false;
            SetObjActive(textB,false);
            SetObjActive(textC,false);
            SetObjActive(textA,false);
            SetObjActive(kong,true);
            SetObjActive(jieguo,false);
            SetObjsActive(seven,true);
            shujuA = false;
            shujuB = false;
            shujuC = false;
            SetObjActive(kong, true);
            SetObjActive(jieguo, false);

            OpenScript(wake[0],false);
            OpenScript(wake[1],false);
            OpenScript(wake[2],false);
            dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<UIFollow>().enabled = false;
            
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace,false);
            SetObjActive(m_Character,true);
            
            SetObjActive(TextureACamera, false);
            SetObjActive(TextureA,false);
            SetObjActive(TextureCCamera, false);
            SetObjActive(TextureC,false);
            SetObjActive(TextureBCamera, false);
            SetObjActive(TextureB,false);
            SetObjActive(ChoosePoint, false);
            SetObjActive(ChooseKaiGuan, false);

            // Restores the lamp objects and the meter-A wires that the concept steps may have
            // turned off.
            SetObjsActive(dengpaoAll,true);
            SetObjsActive(dianLiuBiaoAWire,true);
            //灯泡模型
            OpenMesh(wireWayABC,true);
            SetObjsActive(smallBulbB, false);
            SetObjsActive(image_L1L2, false);
            SetObjsActive(smallBulb, true);
            SetObjActive(first, true);
            SetObjsActive(jieLun, false);
            
            SetObjActive(dianLiuBiaoA, false);
            SetObjActive(dianLiuBiaoB, false);
            SetObjActive(dianLiuBiaoC, false);
            SetObjsActive(dianLiuNum,false);
            SetObjsActive(ceLiangAll,false);
            // revealStep at 0 with isPart1 set restarts the reveal. Clearing wireWayA, isPart2 and
            // isPart4 stops the "Take45-120" loop and the result check.
            revealStep = 0;
            sum = 0;
            isPart1 = true;
            isPart2 = false;
            wireWayA = false;
            isPart4 = false;
            // "Take0-0" is played before "Current130-160", so the last clip started is the slow
            // one at 0.065.
            playAnima("Take0-0");
            
            OpenScript(wireWayABC, false);
            OpenScript(smallBulb, false);
            SetObjsActive(image_ABCL1L2, false);
            SetObjsActive(Part2, false);
            SetObjsActive(_light, false);
            SetObjsActive(_lightB, false);
            playAnima("Current130-160",0.065f);
        }

        /// <summary>
        /// Enters the concept stage at the same picture as right step 0. Point UI, the counter and
        /// the reading flags are reset, the parts are shown through Part2, and isPart1 is turned
        /// off while isPart2 is turned on.
        /// </summary>
        protected override void ClickConcept()
        {
            APoint.interactable = true;
            BPoint.interactable = true;
            CPoint.interactable = true;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            xuanzhongc.color = Color.white;
            xuanzhonga.color = Color.white;
            xuanzhongb.color = Color.white;
            text.GetComponent<Text>().text = "电流表";
            SetObjActive(Tiping,false);
            firstPoint = false;
            SetObjActive(OpenButton, false);
            SetObjActive(CloseButton, true);
            tipText.text = "1";
            SetObjActive(frame,false);
            SetObjActive(Tip,false);
            SetObjActive(Tiping,false);
            isSwitch = false;
            shujuA = false;
            shujuB = false;
            shujuC = false;
            aover = false;
            bover = false;
            cover = false;
            SetObjActive(textB,false);
            SetObjActive(textC,false);
            SetObjActive(textA,false);
            SetObjActive(kong,true);
            SetObjActive(jieguo,false);
            SetObjsActive(seven,true);
            // Part1 is switched on, "Idel" is started, and Part1 is switched off again within this
            // same call.
            SetObjsActive(Part1, true);
            playAnima("Idel");
            SetObjsActive(Part1, false);
            shujuA = false;
            shujuB = false;
            shujuC = false;
            SetObjActive(kong, true);

            OpenScript(wake[0],false);
            OpenScript(wake[1],false);
            OpenScript(wake[2],false);
            dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<UIFollow>().enabled = false;
            
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace,false);
            SetObjActive(m_Character,true);
            
            SetObjActive(TextureACamera, false);
            SetObjActive(TextureA,false);
            SetObjActive(TextureCCamera, false);
            SetObjActive(TextureC,false);
            SetObjActive(TextureBCamera, false);
            SetObjActive(TextureB,false);
            SetObjActive(ChoosePoint, false);
            SetObjActive(ChooseKaiGuan, false);

            SetObjsActive(dengpaoAll,true);
            SetObjsActive(dianLiuBiaoAWire,true);
            
            // Resets both counters. Clearing isPart4 at the end makes Update hide the point UI
            // again.
            revealStep = 0;
            sum = 0;
            SetObjsActive(_light, false);
            isPart1 = false;
            SetObjsActive(Part2, true);
            SetObjsActive(image_ABCL1L2,true);
            OpenScript(wireWayABC, true);
            OpenScript(smallBulb, true);
            playAnima("Current160-18511");
            SetObjActive(ceLiangA, true);
            SetObjActive(ceLiangB, false);
            SetObjsActive(dianLiuNum,false);
            SetObjActive(CeLiangC,false);
            SetObjActive(first, false);
            SetObjsActive(jieLun, false);
            isPart2 = true;
            isPart4 = false;
        }

        /// <summary>
        /// Enters the application stage. It resets point choice, the counter and the flags, calls
        /// InitUIView with ShowPanel and InitCharacter, and clears every built part. It then sets
        /// isPart4 and hands over to dragging with ShowDrag(0.03f).
        /// </summary>
        protected override void ClickApp()
        {
            isSwitch = false;
            SetObjsActive(dzTag, false);
            APoint.interactable = true;
            BPoint.interactable = true;
            CPoint.interactable = true;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            xuanzhongc.color = Color.white;
            xuanzhonga.color = Color.white;
            xuanzhongb.color = Color.white;
            text.GetComponent<Text>().text = "电流表";
            SetObjActive(Tiping,false);
            firstPoint = false;
            SetObjActive(OpenButton, false);
            SetObjActive(CloseButton, true);
            // With the counter back at "1" and firstPoint cleared, the first reading in this stage
            // leaves the counter unchanged.
            tipText.text = "1";
            
            SetObjActive(frame,false);
            SetObjActive(Tip,false);
            InitUIView(UIPanelName.ShowPanel);
            InitCharacter();
            shujuA = false;
            shujuB = false;
            shujuC = false;
            SetObjsActive(_light, false);
            aover = false;
            bover = false;
            cover = false;
            SetObjActive(textB,false);
            SetObjActive(textC,false);
            SetObjActive(textA,false);
            SetObjActive(kong,true);
            SetObjActive(jieguo,false);
            SetObjsActive(seven,true);
            shujuA = false;
            shujuB = false;
            shujuC = false;
            SetObjActive(kong, true);

            OpenScript(wake[0],false);
            OpenScript(wake[1],false);
            OpenScript(wake[2],false);
            dianLiuBiaoA.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoB.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;
            dianLiuBiaoC.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<UIFollow>().enabled = false;
            SetObjActive(TextureACamera, false);
            SetObjActive(TextureA,false);
            SetObjActive(TextureCCamera, false);
            SetObjActive(TextureC,false);
            SetObjActive(TextureBCamera, false);
            SetObjActive(TextureB,false);
            SetObjActive(ChoosePoint, false);
            SetObjActive(ChooseKaiGuan, false);
            
            revealStep = 0;
            // Setting isPart4 keeps Update from hiding the point UI and turns on its result check.
            isPart4 = true;
            isPart1 = false;
            isPart2 = false;
            OpenScript(smallBulb, false);
            SetObjsActive(smallBulb,false);
            SetObjsActive(smallBulbB,false);
            SetObjsActive(wireWay, false);
            SetObjActive(singleSwitch, false);
            SetObjActive(battery, false);
            SetObjActive(dianLiuBiaoA, false);
            SetObjActive(dianLiuBiaoB, false);
            SetObjActive(dianLiuBiaoC, false);
            SetObjsActive(dianLiuNum,false);
            SetObjsActive(image_ABCL1L2, false);
            SetObjsActive(image_L1L2, false);

            SetObjActive(ceLiangA,false);
            SetObjActive(ceLiangB,false);
            SetObjActive(CeLiangC,false);
            SetObjActive(first, true);
            isSwitch = false;
            
            // The character is swapped for the drag and replace objects before ShowDrag starts the
            // drag step.
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
        }
        
        /// <summary>
        /// Ends the drag step. It shows the frame, the dzTag objects and all three cameras with
        /// their pictures off, and sends progress 1. It then plays "_Current165-185cz", whose end
        /// adds 1 to sum through numUP, shows ChoosePoint and lets wake[0] follow.
        /// </summary>
        protected override void FinishAllDrag()
        {
            SetObjActive(heiban_jiu,false);
            SetObjActive(frame,true);
            SetObjsActive(dzTag, true);
            OpenScript(l1l2,true);
            SetObjActive(TextureACamera, true);
            SetObjActive(TextureA,false);
            SetObjActive(TextureCCamera, true);
            SetObjActive(TextureC,false);
            SetObjActive(TextureBCamera, true);
            SetObjActive(TextureB,false);
            SendParamMsg(_MsgP, MsgId.UPDATE_PROGRESS,BtnState.Concept,1);

            SetObjsActive(caozuoObj,true);
            OpenScript(needOpen,true);
            playAnima("_Current165-185cz");
            SetObjActive(ChoosePoint, true);
            OpenScript(wake[0],true);
            SetObjActive(benzi,false);
        }
    }
}
