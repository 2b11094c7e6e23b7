/*
 * Builds a circuit on screen in two parts and then records measurements at three points. In part
 * one, Update ticks a one-second timer that brings in singleSwitch, battery, downBulb, upBulb and
 * five wireLine entries in turn. It then requests the "Para0-30" clip, whose end event lights the
 * bulbs and switches Update to "Para30-80". In part two the user picks point A, B or C, and the
 * open and close buttons play the clip for that point. Events registered partway through those
 * clips fill in the Biaoge table and the count in tiptext. The inherited step handlers and mode
 * entries reset object visibility, the flags and the clip, so they depend on the listeners and
 * clip events wired in OnStart.
 */
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
using DG.Tweening;
using UnityEngine.Events;
using HighlightPlus;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// Scene state sits in private fields that Update reads every frame and that button handlers
    /// and clip events write, so the moment a clip reaches its registered event decides what the
    /// user sees next.
    /// </summary>
    public class ParallelController : PhysicsEXPCharacterBase
    {
        #region 复杂物理-枚举
        #endregion

        #region 复杂物理-结构体、参数类


        #endregion

        #region 复杂物理-声明/实例化参数
        /// <summary>
        /// Seconds that make up one reveal step of part one; TimeUp compares the running timer
        /// against this value.
        /// </summary>
        private float showObjTime = 1f;
        /// <summary>
        /// Update ticks the reveal timer only while this is true and part1IsOver is false. Right
        /// step 0, ClickConcept and ClickApp set it false; ClickIntroduce and the Introduce step
        /// back set it true again.
        /// </summary>
        private bool isPart1 = true;
        /// <summary>
        /// While true, Update hides every addObj entry on each frame, so they cannot stay visible;
        /// only ClickApp sets it false, and ClickIntroduce and ClickConcept set it back to true.
        /// </summary>
        private bool noAdd=true;
        /// <summary>
        /// Whether the switch counts as open: duankai sets it true and bihe sets it false.
        /// openChoosePointPanel only offers the point panel while it is true, and it starts true
        /// and is set true again by each mode entry.
        /// </summary>
        private bool isOpen = true;
        /// <summary>
        /// The same instance is passed to every SendParamMsg call in this class.
        /// </summary>
        private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();
        #endregion

        #region 模型控件/动画控制    
        [Foldout("Evveto", true)]
        public Transform[] dengpao;
    
        //导线色块
        public Transform xuanzhong1;//a
        public Transform xuanzhong2;//b
        public Transform xuanzhong3;//c
        //显示点
        public Text xuanzhonga;
        /// <summary>
        /// The picked point's label is tinted grey (0.67, 0.67, 0.67) and the other two white,
        /// matching which of Apoint, Bpoint and Cpoint is left non-interactable.
        /// </summary>
        public Text xuanzhongb;
        public Text xuanzhongc;

        public Transform jielun;
        //记录动画
        public Transform[] jiluNum;
        /// <summary>
        /// The step handlers show one jilubiao entry at a time: index 0 at step 2, 1 at step 3, 2
        /// from step 4 on. jiluNum entries 0..2 are switched on by Alight, Blight and Clight when
        /// their clips reach the registered events.
        /// </summary>
        public Transform[] jilubiao;

        /// <summary>
        /// Holds the Animation component that playAnima drives; every clip name passed to playAnima
        /// has to exist on it.
        /// </summary>
        public Transform anim;

        public Transform part2;
        public Transform[] part2Light;
        public Transform[] part1All;
        public Transform upBulb;
        public Transform downBulb;
        /// <summary>
        /// Its UIFollow components are switched on and off as a group through OpenScript by nearly
        /// every handler.
        /// </summary>
        public Transform[] allBulb;

        public Transform battery;
        public Transform singleSwitch;

        /// <summary>
        /// showSceneObj reads indices 0 through 4 at sums 5 to 9, so the array needs at least five
        /// entries.
        /// </summary>
        public Transform[] wireLine;

        /// <summary>
        /// Update hides these on every frame during the part-one build-up, so they appear only once
        /// bulbLight runs.
        /// </summary>
        public Transform[] wireCircle;
        /// <summary>
        /// Alight, Blight and Clight set entries 0 and 1 to intensity 10, so at least two entries
        /// with a Light component are needed.
        /// </summary>
        public Transform[] _light;
        public Transform[] _changeLight;
        public Transform[] dianliubiaoMesh;
        #endregion

        #region 单个复杂物理模型-接口参数
        /// <summary>
        /// Number of completed showObjTime intervals. showSceneObj maps values 1 to 9 to one object
        /// each, and the count keeps rising past 9 with no effect until part one ends.
        /// </summary>
        private int sum;
        /// <summary>
        /// Accumulates Time.deltaTime and drops back to zero at each tick of sum.
        /// </summary>
        private float timer = 0f;
        /// <summary>
        /// Set when the last wire appears at sum 9; from then on Update requests "Para0-30".
        /// </summary>
        private bool isover = false;
        /// <summary>
        /// Set only by bulbLight at the end of "Para0-30". It stops the reveal timer and makes
        /// Update request "Para30-80" instead, until a step or mode handler clears it.
        /// </summary>
        private bool part1IsOver = false;

        [Foldout("EVVETO-part2", true)]
        public Transform daoxianA;
        public Transform daoxianB;
        public Transform daoxianC;

        /// <summary>
        /// Its HighlightEffect is turned on only by openChoosePointPanel while the switch is open,
        /// and every Liang method, duankai and bihe turn it off again.
        /// </summary>
        public Transform dianliubiaoA;

        //part2掉落之后的东西
        public Transform[] huanBulb;
        /// <summary>
        /// These arrays only have their MeshRenderers switched through OpenMesh by the step and
        /// mode handlers; nothing here turns them off.
        /// </summary>
        public Transform[] bulbChildMesh;
        public Transform[] bulbBchilidMesh;

        /// <summary>
        /// Hidden on every frame while noAdd is true, so they stay visible only after ClickApp.
        /// </summary>
        public Transform[] addObj;
        #endregion


        #region 单个复杂物理模型-页面UI

        public Transform choosePointPanel;
        public Transform BG;
        /// <summary>
        /// Exactly one of open and close is shown at a time: duankai shows close and hides open,
        /// bihe does the reverse, and FinishAllDrag starts with close shown.
        /// </summary>
        public Button open;
        public Button close;
        public Transform tip;//点击物体提示
        public Button Apoint;
        public Button Bpoint;
        public Button Cpoint;
        public Transform textureCamera;
        public Transform textureA;
        /// <summary>
        /// Holds "a", "b" or "c", as set by LiangA, LiangB or LiangC. chooseOpenAnim and
        /// chooseCloseAnim play nothing for any other value, including the null it holds before the
        /// first pick.
        /// </summary>
        private string pointName;

        public Transform frame;
        public Transform texture;
        public Text texture_Text;
        /// <summary>
        /// Holds a decimal count that Update and the show*text methods read with int.Parse, so any
        /// text that is not an integer throws there; clear and the three mode entries set it back
        /// to "1".
        /// </summary>
        public Text tiptext;

        public Texture frame1;
        /// <summary>
        /// Wired to clear in OnStart.
        /// </summary>
        public Button btnShowPanel;//清除

        //记录
        private bool showa;
        private bool showb;
        private bool showc;

        /// <summary>
        /// Record whether a point has been counted already, so measuring the same point again does
        /// not raise tiptext.
        /// </summary>
        private bool aover;
        private bool bover;
        private bool cover;

        /// <summary>
        /// Marks that some point has been recorded. The first point does not add to tiptext,
        /// because the count already starts at "1".
        /// </summary>
        private bool firstPoint;
        public Transform [] closeLine;

        /// <summary>
        /// showtt, LiangB and LiangC assign this texture to the RawImage on texture.
        /// </summary>
        public Texture app_texture;
        public Transform waike;
        public Button choosePoint;
        public Button chooseSithch;
        public Transform[] needOpen;
        /// <summary>
        /// Indices 0, 1 and 2 belong to points A, B and C in the show*text methods.
        /// </summary>
        public Transform[] Biaoge;
        public Transform end;

         
        /// <summary>
        /// Only one of kong and nkong is shown at a time. kong is shown after every reset, and
        /// nkong once all three points have been shown.
        /// </summary>
        public Transform kong;
        public Transform nkong;
        public Transform Tilt;
        #endregion

        #region 自定义动画相关



        /// <summary>
        /// Looks up the Animation on anim on every call and sets the state's speed before Play, so
        /// the speed given applies to this playback; the name must match a clip on anim.
        /// </summary>
        public void playAnima(string name, float speed=0.35f)
        {//播放动画
            Animation anim1 = anim.GetComponent<Animation>();
            anim1[name].speed = speed;
            anim1.Play(name);
        }
        /// <summary>
        /// AddListener adds rather than replaces, so wiring the same button and method twice runs
        /// the method twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// Every transform passed in must carry a UIFollow, or GetComponent returns null and the
        /// assignment throws.
        /// </summary>
        public void OpenScript(Transform a,bool b) {
            a.GetComponent<UIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<UIFollow>().enabled = b;
            }
        }

        /// <summary>
        /// Only toggles the MeshRenderer, so the object's active state stays as it was; each
        /// element needs a MeshRenderer.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        #endregion

        #region 功能函数方法
        /// <summary>
        /// End event of "_Parahuan"; shows dengpao again once that clip finishes.
        /// </summary>
        private void tagshow()
        {
            SetObjsActive(dengpao,true);
        }
        /// <summary>
        /// End event of "_Para180-190", the clip LiangA plays. It does what LiangB and LiangC do at
        /// once: it feeds app_texture to the RawImage and turns on textureCamera.
        /// </summary>
        private void showtt()
        {
            texture.GetComponent<RawImage>().texture = app_texture;
            SetObjActive(textureCamera, true);
        }


        //从头检测
        private void clear()
        {
            // Runs from btnShowPanel. It resets the count to "1", the point flags and the table,
            // so the next point recorded counts as the first one again; the buttons' interactable
            // state and the label tints stay as they are.
            tiptext.text = "1";
            firstPoint = false;
            SetObjActive(kong, true);
            SetObjActive(nkong, false);
            showa = false;
            showb = false;
            showc = false;
            aover = false;
            bover = false;
            cover = false;
            SetObjsActive(Biaoge, false);
        }

        //关闭试电笔
        private void closeTextuer()
        {
            // Registered one unit into each open clip; hides the lights, stops UIFollow on
            // dianliubiaoA and hides textureA.
            SetObjsActive(_light,false);
            OpenScript(dianliubiaoA,false);
            SetObjActive(textureA,false);
        }
        //显示C框的
        private void showCtext()
        {
            // Registered half a unit into "_ParaAddCclose", so closing the switch at point C
            // records it. Trace: measure A, then C. A finds firstPoint false, sets it and leaves
            // the count at "1". C finds firstPoint true and cover false, so the count goes from
            // "1" to "2". Measuring C again only shows Biaoge[2].
            SetObjsActive(_light,true);
            if (!cover&&!firstPoint)
            {
                SetObjActive(Tilt,true);
                SetObjActive(Biaoge[2],true);
                showc = true;
                firstPoint = true;
                cover = true;
               
                
            }
            else if (!cover && firstPoint)
            {
                int tipCount = int.Parse(tiptext.text);
                // Only a count of zero or more is advanced; a negative number in tiptext is left
                // as it is.
                if (tipCount >= 0)
                {
                    tipCount = tipCount + 1;
                    tiptext.text = tipCount.ToString();
                }
                SetObjActive(Tilt, true);
                SetObjActive(Biaoge[2], true);
                showc = true;
                cover = true;


            }
            else if (cover) {
                SetObjActive(Biaoge[2],true);
                showc =true;
            }
        }

        //显示B框的
        private void showBtext()
        {
            // Works like showCtext, but with bover and Biaoge[1]; it runs half a unit into
            // "_ParaAddBclose".
            SetObjsActive(_light, true);
            if (!bover&&!firstPoint)
            {
               
                firstPoint = true;
                SetObjActive(Tilt, true);
                SetObjActive(Biaoge[1],true);
                showb = true;
                bover = true;
                
            }
            else if (!bover && firstPoint)
            {
              
                int tipCount = int.Parse(tiptext.text);
                if (tipCount >= 0)
                {
                    tipCount = tipCount + 1;
                    tiptext.text = tipCount.ToString();
                }
                SetObjActive(Tilt, true);
                SetObjActive(Biaoge[1], true);
                showb = true;
                bover = true;

            }
            else if (bover) {
                SetObjActive(Biaoge[1], true);
                showb = true;
            }
        }

        //显示A框的
        private void showAtext()
        {
          
            // Works like showCtext, but with aover and Biaoge[0]; its already-counted branch only
            // shows Biaoge[0] again.
            SetObjsActive(_light, true);
            if (!aover&&!firstPoint)
            {
                SetObjActive(Tilt, true);
                SetObjActive(Biaoge[0],true);
                showa = true;
                aover = true;
                firstPoint = true;
            }
            else if (!aover && firstPoint)
            {

                int tipCount = int.Parse(tiptext.text);
                if (tipCount >= 0)
                {
                    tipCount = tipCount + 1;
                    tiptext.text = tipCount.ToString();
                }
                SetObjActive(Tilt, true);
                SetObjActive(Biaoge[0], true);
                showa = true;
                aover = true;

            }
            else if (aover) {
                SetObjActive(Biaoge[0], true);
            }
        }

        /// <summary>
        /// Registered at position 2 of "_ParaC". It raises the first two lights to intensity 10 and
        /// shows them with jiluNum[2]; the closeLight event at 7 hides the lights again and leaves
        /// jiluNum[2] on.
        /// </summary>
        private void Clight() {
            _light[0].GetComponent<Light>().intensity = 10f;
            _light[1].GetComponent<Light>().intensity = 10f;
            SetObjsActive(_light, true);
            SetObjActive(jiluNum[2], true);
        }
        /// <summary>
        /// Registered at position 2 of "_ParaB", with closeLight at 7; it leaves jiluNum[1]
        /// showing.
        /// </summary>
        private void Blight()
        {
            _light[0].GetComponent<Light>().intensity = 10f;
            _light[1].GetComponent<Light>().intensity = 10f;
            SetObjsActive(_light, true);
            SetObjActive(jiluNum[1], true);
        }
        /// <summary>
        /// Registered at position 1 of "_Para190-350", with closeLight at 6; it leaves jiluNum[0]
        /// showing.
        /// </summary>
        private void Alight()
        {
            _light[0].GetComponent<Light>().intensity = 10f;
            _light[1].GetComponent<Light>().intensity = 10f;
            SetObjsActive(_light, true);
            SetObjActive(jiluNum[0], true);
        }

        /// <summary>
        /// Maps pointName to that point's close clip. Each close clip carries the event at 0.5 that
        /// records the point, so this is the path that fills the table.
        /// </summary>
        public void chooseCloseAnim(string name)
        {
            if (name=="a")
            {
                playAnima("_ParaAddAclose",0.35f);
            }
            if (name == "b")
            {
                playAnima("_ParaAddBclose", 0.35f);
            }
            if (name == "c")
            {
                playAnima("_ParaAddCclose", 0.35f);
            }
        }
        /// <summary>
        /// Maps pointName to that point's open clip; each open clip calls closeTextuer one unit in.
        /// </summary>
        public void chooseOpenAnim(string name)
        {
            if (name == "a")
            {
                playAnima("_ParaAddAopen", 0.35f);
            }
            if (name == "b")
            {
                playAnima("_ParaAddBopen", 0.35f);
            }
            if (name == "c")
            {
                playAnima("_ParaAddCopen", 0.35f);
            }
        }
        /// <summary>
        /// Handler for Cpoint. Only Cpoint becomes non-interactable, so C cannot be picked twice in
        /// a row. It shows wires A and B, turns on the render texture and UIFollow, and hides the
        /// panel. chooseSithch comes up next, and SendParamMsg gets 3008, BtnState.Concept and 2.
        /// </summary>
        private void LiangC()
        {
            Apoint.interactable = true ;
            Bpoint.interactable = true;
            Cpoint.interactable = false;

            SetObjActive(xuanzhong1,false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, true);

            xuanzhonga.color = Color.white;
            xuanzhongc.color= new Color(0.67f,0.67f,0.67f);
            xuanzhongb.color = Color.white;
            texture.GetComponent<RawImage>().texture = app_texture;
            SetObjActive(textureCamera, true);
            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            SetObjActive(daoxianA,true);
            SetObjActive(daoxianB, true);
            SetObjActive(daoxianC, false);
            SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept, 2);

            SetObjActive(chooseSithch,true);
            OpenScript(allBulb,true);
            OpenScript(singleSwitch,true);
            SetObjActive(choosePointPanel,false);
            playAnima("_ParaAddC", 0.35f);
            pointName = "c";


        }

        /// <summary>
        /// Runs every frame: it wraps the count, hides addObj and drives part one, then checks
        /// whether the table is complete. Part one only advances while isPart1 is true and
        /// part1IsOver is false.
        /// </summary>
        void Update()
        {
          
            // With three points the highest count these methods reach is 3, so anything above that
            // wraps back to "1".
            if (int.Parse(tiptext.text) > 3)
            {
                tiptext.text = "1";
            }
            if (noAdd)
            {
                SetObjsActive(addObj,false);
            }
            if (isPart1&&!part1IsOver)
            {
                // Keeps the wire circles hidden for the whole build-up, because they may only
                // appear from bulbLight.
                SetObjsActive(wireCircle, false);
                TimeUp();
                showSceneObj();
            }
          
            // Once sum reaches 9, "Para0-30" is requested on every frame until its end event calls
            // bulbLight.
            if (isPart1&&!part1IsOver&&isover)
            {
                playAnima("Para0-30",0.35f);
            }
            // After part one, "Para30-80" is requested on every frame until a step or mode handler
            // clears part1IsOver.
            if (part1IsOver)
            {
                playAnima("Para30-80", 0.35f);
            }
            // Runs once per full set, because the show flags are cleared right away. aover, bover
            // and cover stay set, so later measurements still do not count again until clear or a
            // mode entry runs.
            if (showc&&showa&&showb)
            {
                SetObjActive(kong,false);
                SetObjActive(nkong, true);
                showb = false;
                showc = false;

                showa = false;
              
            }


        }
        /// <summary>
        /// Handler for Bpoint, matching LiangC except that it shows wires B and C, plays
        /// "_ParaAddB" and sets pointName to "b" before starting the clip.
        /// </summary>
        private void LiangB()
        {


            Apoint.interactable = true;
            Bpoint.interactable = false;
            Cpoint.interactable = true;

            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, true);
            SetObjActive(xuanzhong3, false);

            xuanzhonga.color = Color.white;
            xuanzhongb.color = new Color(0.67f, 0.67f, 0.67f);
            xuanzhongc.color = Color.white;
            texture.GetComponent<RawImage>().texture = app_texture;
            SetObjActive(textureCamera, true);

            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            OpenScript(allBulb, true);
            OpenScript(singleSwitch, true);

            SetObjActive(daoxianA, false);
            SetObjActive(daoxianB, true);
            SetObjActive(daoxianC, true);
            SetObjActive(choosePointPanel, false);
            SetObjActive(chooseSithch, true);
            pointName = "b";
            playAnima("_ParaAddB", 0.35f);
            SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept, 2);

        }

        /// <summary>
        /// Handler for Apoint. It shows only wire A and turns the wireLine meshes back on. Unlike
        /// LiangB and LiangC it leaves the RawImage alone; showtt handles that when "_Para180-190"
        /// ends.
        /// </summary>
        private void LiangA()
        {

            Apoint.interactable = false;
            Bpoint.interactable = true;
            Cpoint.interactable = true;

            SetObjActive(xuanzhong1, true);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);

            xuanzhonga.color = new Color(0.67f, 0.67f, 0.67f);
            xuanzhongb.color = Color.white;
            xuanzhongc.color = Color.white;
            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            OpenMesh(wireLine, true);
            OpenScript(allBulb, true);
            OpenScript(singleSwitch, true);

            SetObjActive(daoxianA, true);
            SetObjActive(daoxianB, false);
            SetObjActive(daoxianC, false);
            SetObjActive(choosePointPanel, false);
            SetObjActive(chooseSithch, true);
            pointName = "a";
            playAnima("_Para180-190", 0.35f);
            SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept, 2);


        }


        //打开的时候就是可以检测的
        private void duankai()
        {
            // Handler for the open button. It plays the open clip for the picked point and sets
            // isOpen, so the next choosePoint click offers the point panel again.
            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            chooseOpenAnim(pointName);
            isOpen = true;
            SetObjActive(close,true);
            SetObjActive(BG,false);
            SetObjActive(open, false);
          


        }
        private void bihe()
        {
            // Handler for the close button. Its clip's event records the point, and with isOpen
            // false, choosePoint shows tip instead of the panel.
            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            chooseCloseAnim(pointName);
            SetObjActive(open, true);
            SetObjActive(close, false);
            SetObjActive(BG, false);
            isOpen=false;


        }
        private void openChooseSwitch()
        {
          
                // Handler for chooseSithch. It highlights singleSwitch and shows BG, which duankai
                // and bihe hide again, and closes the point panel.
                singleSwitch.GetComponent<HighlightEffect>().enabled = true;
                SetObjActive(BG, true);
                SetObjActive(choosePointPanel, false);
        
         
                 
        }
        private void openChoosePointPanel()
        {
         
            // Two separate checks on isOpen. If open, dianliubiaoA is highlighted and the point
            // panel shown; if closed, only tip is shown.
            if (isOpen)
            {
                dianliubiaoA.GetComponent<HighlightEffect>().enabled = true;
                SetObjActive(choosePointPanel, true);
                SetObjActive(BG, false);
                
            }
            if (!isOpen)
            {
                SetObjActive(tip,true);
            }
        }

        private void show()
        {

        }
        private void closeLight() {

            // Registered as the later event in "_Para190-350", "_ParaB" and "_ParaC", so the
            // lights go off before each of these clips ends.
            SetObjsActive(_light,false);
        }

        private void bulbLight()
        {
            // End event of "Para0-30"; shows the lights and wire circles and sets part1IsOver,
            // which ends the reveal in Update.
            SetObjsActive(_light,true);
            SetObjsActive(wireCircle,true);
            part1IsOver = true;
        }
        #endregion

        #region 模型动画代码
        public void TimeUp()
        { 
            // Trace at 60 frames per second: deltaTime is about 0.0167, so timer passes 1 after
            // about 60 frames, sum goes from 0 to 1 and timer restarts at 0. The leftover fraction
            // is dropped, so each step lasts at least showObjTime.
            timer += Time.deltaTime;
            if (timer>=showObjTime)
            {
                sum++;
                timer = 0f;
            }
        
        }
        public void showSceneObj()
        {
            // Called every frame during part one. Sums 1 to 4 bring in the switch, battery,
            // downBulb and upBulb, and 5 to 9 bring in wireLine[0] to wireLine[4]. Earlier objects
            // stay active, and ClickIntroduce sets sum back to 0 to replay the sequence.
            if (sum==1)
            {
                SetObjActive(singleSwitch,true);
            }
            if (sum==2)
            {
                SetObjActive(battery,true);
            }
        
            if (sum==3)
            {
                SetObjActive(downBulb, true);
            }
            if (sum == 4)
            {
                SetObjActive(upBulb, true);
            }
            if (sum == 5)
            {
                SetObjActive(wireLine[0], true);
            }
            if (sum == 6)
            {
                SetObjActive(wireLine[1], true);
            }
            if (sum == 7)
            {
                SetObjActive(wireLine[2], true);
            }
            if (sum == 8)
            {
                SetObjActive(wireLine[3], true);
            }
            if (sum == 9)
            {
                SetObjActive(wireLine[4], true);
                // Last step: this flag makes Update start "Para0-30".
                isover = true;
            }
        }
        #endregion



        #region 流程控制
        protected override void OnStart()
        {
            // Wires every button and clip event once. Several handlers run only from these clip
            // events; for example, a point is recorded only when its close clip reaches 0.5, so
            // renaming a clip breaks that path.
            BtnFunc(choosePoint, openChoosePointPanel);
            BtnFunc(chooseSithch, openChooseSwitch);
          
            BtnFunc(open, duankai);
            BtnFunc(close, bihe);
           
           
            
            BtnFunc(Apoint, LiangA);
            BtnFunc(Bpoint, LiangB);
            BtnFunc(Cpoint, LiangC);
            BtnFunc(btnShowPanel, clear);

            //addanim
            AddAnimEndEvent("Para0-30", bulbLight);


            AddAnimEvent("_Para190-350", 1, Alight);
            AddAnimEvent("_Para190-350", 6, closeLight);


            AddAnimEvent("_ParaB", 2, Blight);
            AddAnimEvent("_ParaB",7, closeLight);

            AddAnimEvent("_ParaC", 2, Clight);
            AddAnimEvent("_ParaC", 7, closeLight);
            AddAnimEvent("_Parahuan", 4, show);
            AddAnimEndEvent("_Parahuan", tagshow);
            AddAnimEvent("_ParaAddAclose",0.5f , showAtext);//close的
            AddAnimEvent("_ParaAddBclose", 0.5f, showBtext);
            AddAnimEvent("_ParaAddCclose", 0.5f, showCtext);
            AddAnimEvent("_ParaAddAopen", 1f, closeTextuer);
            AddAnimEvent("_ParaAddBopen", 1f, closeTextuer);
            AddAnimEvent("_ParaAddCopen", 1f, closeTextuer);
            AddAnimEndEvent("_Para180-190",showtt);
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Steps backwards. Each case sets the visibility for that step and replays its clip
            // rather than undoing the forward step, so it rebuilds the same state whether the user
            // arrives from ahead or behind.
            switch (btnState)
            {
                case BtnState.Introduce:

                    // Returns to the start of part one. Setting sum to 0 and clearing isover and
                    // part1IsOver makes Update replay the build-up from the switch onwards.
                    SetObjsActive(jiluNum,false);
                    SetObjsActive(jilubiao,false);
                    playAnima("_ParaInitfi",1);
                    OpenScript(allBulb,false);
                    SetObjsActive(dengpao,false);
                    SetObjsActive(closeLine,false);
                    SetObjsActive(_light,false);
                    SetObjsActive(part1All,false);
                    isPart1 = true;
                    isover = false;
                    part1IsOver = false;
                    OpenMesh(wireLine, true);
                    sum = 0;

                    //Part2
                    SetObjsActive(_light, false);
                    SetObjActive(daoxianA, false);
                    SetObjActive(daoxianB, false);
                    SetObjActive(daoxianC, false);
                    OpenScript(waike, false);
                    OpenScript(dianliubiaoA, false);

                    SetObjActive(choosePoint,false);
                    SetObjActive(chooseSithch, false);

                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjsActive(_light, false);
                            OpenMesh(wireLine, true);
                            SetObjActive(daoxianA, false);
                            SetObjActive(daoxianB, false);
                            SetObjActive(daoxianC, false);
                            playAnima("Para160-180",1);

                            break;
                        case 1:
                            SetObjsActive(_light, false);
                            playAnima("Para180-190",1);
                            break;
                        case 2:
                            SetObjsActive(jiluNum, false);
                            // Step 2 shows jilubiao[0] and wire A and plays "_Para190-350", whose
                            // events run Alight and then closeLight.
                            SetObjActive(jilubiao[0],true);
                            SetObjActive(jilubiao[1], false);
                            SetObjActive(jilubiao[2], false);
                            SetObjsActive(_light, false);
                            OpenMesh(wireLine, true);
                            SetObjActive(daoxianA, true);
                            SetObjActive(daoxianB, false);
                            SetObjActive(daoxianC, false);
                            playAnima("_Para190-350",0.49f);
                          
                            break;
                        case 3:
                            // Step 3 keeps jiluNum[0] from point A, shows jilubiao[1] and wires B
                            // and C, and plays "_ParaB".
                            SetObjActive(jiluNum[0], true);
                            SetObjActive(jiluNum[1], false);
                            SetObjActive(jiluNum[2], false);
                            SetObjActive(jilubiao[1], true);
                            SetObjActive(jilubiao[2], false);
                            SetObjActive(jilubiao[0], false);
                            SetObjsActive(_light, false);

                            OpenMesh(wireLine, true);


                            SetObjActive(daoxianA, false);
                            SetObjActive(daoxianB, true);
                            SetObjActive(daoxianC, true);
                            playAnima("_ParaB", 0.42f);
                            break;

                        case 4:
                            // Step 4 keeps jiluNum 0 and 1 and shows jilubiao[2] and wires A and
                            // B. It also hides huanBulb and turns bulbChildMesh back on, undoing
                            // step 5 before "_ParaC" plays.
                            SetObjsActive(dengpao, true);
                            SetObjActive(jiluNum[0],true);
                            SetObjActive(jiluNum[1], true);
                            SetObjActive(jiluNum[2], false);
                            SetObjActive(jilubiao[2], true);
                            SetObjActive(jilubiao[1], false);
                            SetObjActive(jilubiao[0], false);

                            OpenScript(huanBulb,false);
                            OpenScript(allBulb, true);
                            SetObjsActive(huanBulb,false);

                            SetObjsActive(_light, false);
                            OpenMesh(wireLine, true);

                            SetObjActive(daoxianA, true);
                            SetObjActive(daoxianB, true);
                            SetObjActive(daoxianC, false);
                            OpenMesh(bulbChildMesh,true);


                            playAnima("_ParaC", 0.45f);
                            break;
                        case 5:
                            // Step 5 hides all wires and dengpao and shows huanBulb. It plays
                            // "_Parahuan" at 0.2 speed, and tagshow brings dengpao back when that
                            // clip ends.
                            SetObjActive(daoxianA, false);
                            SetObjActive(daoxianB, false);
                            SetObjActive(daoxianC, false);

                            SetObjsActive(huanBulb, true);
                            SetObjsActive(_light, false);

                            OpenScript(huanBulb, false);
                            OpenScript(allBulb, true);
                            SetObjsActive(dengpao, false);
                            SetObjsActive(allBulb, true);
                            SetObjsActive(_changeLight, false);
                            playAnima("_Parahuan",0.2f);
                            break;
                        case 6:
                            // Step 6 hides jielun, which forward step 7 shows, then shows every
                            // wire and dianliubiaoA before "_ParaEnd".
                            SetObjActive(jielun, false);
                            SetObjActive(daoxianA, true);
                            SetObjActive(daoxianB, true);
                            SetObjActive(daoxianC, true);
                            SetObjActive(dianliubiaoA, true);
                            OpenMesh(dianliubiaoMesh, true);
                            playAnima("_ParaEnd",1.23f);
                            break;

                   

                    }


                    break;

               
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            // Steps forwards. Step 0 starts part two, steps 2 to 4 measure A, B and C in turn, and
            // step 7 shows jielun and every record; App hands over to ClickApp.
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Clearing isPart1 stops the timed build-up. Showing part1All and
                            // dengpao puts the finished circuit in place at once.
                            SetObjActive(choosePoint,false);
                            SetObjsActive(addObj,false);
                            OpenScript(allBulb,true);
                            SetObjActive(dianliubiaoA, true);
                            OpenMesh(dianliubiaoMesh, true);
                            SetObjsActive(part1All,true);
                            SetObjsActive(_light, false);
                            playAnima("Para160-180",1);
                            isPart1 = false;
                            SetObjsActive(dengpao,true);
                            part1IsOver = false;
                            break;
                        case 1:
                            SetObjActive(daoxianA, true);
                            playAnima("Para180-190",1);
                            break;
                        case 2:
                          

                            playAnima("_Para190-350", 0.49f);
                            break;
                        case 3:
                            SetObjActive(jiluNum[0], true);
                            SetObjActive(jiluNum[1], false);
                            SetObjActive(jiluNum[2], false);
                            SetObjActive(jilubiao[2], false);
                            SetObjActive(jilubiao[1], true);
                            SetObjActive(jilubiao[0], false);
                            
                            SetObjActive(daoxianB, true);
                            SetObjActive(daoxianC, true);
                            SetObjsActive(_light, false);
                            playAnima("_ParaB", 0.42f);

                            break;
                        case 4:
                            SetObjActive(jiluNum[0], true);
                            SetObjActive(jiluNum[1], true);
                            SetObjActive(jiluNum[2], false);
                            SetObjActive(jilubiao[2], true);
                            SetObjActive(jilubiao[1], false);
                            SetObjActive(jilubiao[0], false);
                            
                            SetObjActive(daoxianA, true);
                            SetObjActive(daoxianB, true);
                           SetObjActive(daoxianC, false);
                            SetObjsActive(_light, false);
                            SetObjsActive(dengpao, true);
                            playAnima("_ParaC", 0.45f);
                            break;

                        case 5:
                            SetObjActive(jiluNum[0], true);
                            SetObjActive(jiluNum[1], true);
                            SetObjActive(jiluNum[2], true);
                            SetObjActive(jilubiao[2], true);
                            SetObjActive(jilubiao[1], false);
                            SetObjActive(jilubiao[0], false);

                            SetObjsActive(wireLine,true);
                            SetObjsActive(huanBulb,true);
                            SetObjsActive(_light, false);
                            SetObjsActive(dengpao, false);

                            OpenScript(allBulb, false);
                            OpenScript(huanBulb, false);
                            playAnima("_Parahuan",0.2f);
                            break;

                        case 6:
                            OpenMesh(bulbBchilidMesh, true);
                            SetObjActive(daoxianA, true);
                            SetObjActive(daoxianB, true);
                            SetObjActive(daoxianC, true);
                            SetObjsActive(_light, false);
                            playAnima("_ParaEnd", 1.23f);
                            break;

                        case 7:
                            // Final step: shows every jiluNum entry, jielun and jilubiao[2], and
                            // hides all wires.
                            SetObjsActive(jiluNum,true);
                            SetObjActive(jielun,true);
                            SetObjActive(jilubiao[2], true);
                            SetObjActive(jilubiao[1], false);
                            SetObjActive(jilubiao[0], false);

                            SetObjsActive(_changeLight,false);
                            playAnima("_ParaInit",0.35f);
                            SetObjActive(daoxianA,false);
                            SetObjActive(daoxianB, false);
                            SetObjActive(daoxianC, false);
                            SetObjsActive(_light, false);
                            break;
                    }


                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
       
        /// <summary>
        /// Full reset to the start of part one. The point buttons, tints, count, flags and table
        /// are restored, UIFollow is turned off, and sum is set to 0 with isPart1 true so Update
        /// rebuilds the circuit. m_Character is shown and the drag objects hidden.
        /// </summary>
        protected override void ClickIntroduce()
        {
            #region         
            // The wires are deactivated so that showSceneObj brings them in one by one; their
            // meshes are turned on further down so they render once revealed.
            SetObjsActive(wireLine, false);
            SetObjsActive(wireLine, false);
            Apoint.interactable = true;
            Bpoint.interactable = true;
            Cpoint.interactable = true;

            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);

            xuanzhonga.color = Color.white;
            xuanzhongc.color = Color.white;
            xuanzhongb.color = Color.white;

            tiptext.text = "1";
            firstPoint = false;

            SetObjActive(textureCamera, false);
            SetObjActive(frame, false);
            SetObjActive(tip, false);

            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            SetObjActive(kong, true);
            SetObjActive(nkong, false);

            showb = false;
            showc = false;
            showa = false;
            aover = false;
            bover = false;
            cover = false;
            SetObjsActive(Biaoge, false);

           
            OpenScript(allBulb, false);
            OpenScript(singleSwitch, false);

            SetObjsActive(addObj,false);
            OpenScript(waike, false);
            OpenScript(singleSwitch, false);
            OpenScript(dianliubiaoA, false);

            SetObjActive(choosePoint, false);
            SetObjActive(chooseSithch, false);


            OpenScript(allBulb, false);
            OpenScript(huanBulb, false);


            SetObjsActive(dengpao, false);
            OpenMesh(bulbChildMesh, true);
            SetObjsActive(huanBulb, false);

            playAnima("_ParaInitfi", 1);
            OpenScript(allBulb, false);
            SetObjsActive(_light, false);
            SetObjsActive(part1All, false);
            isPart1 = true;
            isover = false;
            part1IsOver = false;
            OpenMesh(wireLine, true);
            sum = 0;



            isOpen = true;
            SetObjActive(m_Character,true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjsActive(_changeLight, false);
            //天幕部分
            SetObjsActive(_light,false);
            SetObjActive(daoxianA, false);
            SetObjActive(daoxianB, false);
            OpenScript(dianliubiaoA,false);
            SetObjActive(textureA, false);
            SetObjActive(textureCamera, false);
            SetObjActive(daoxianC,false);

            noAdd = true;
            #endregion

        }
        /// <summary>
        /// The same reset as ClickIntroduce, but it goes straight to part two. isPart1 is false,
        /// part1All and dengpao are shown at once and "Para160-180" plays, so the build-up is
        /// skipped.
        /// </summary>
        protected override void ClickConcept()
        {       
            #region 
             Apoint.interactable = true;
            Bpoint.interactable = true;
            SetObjsActive(dengpao,true);
            Cpoint.interactable = true;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);

            xuanzhonga.color = Color.white;
            xuanzhongc.color = Color.white;
            xuanzhongb.color = Color.white;

            tiptext.text = "1";
            firstPoint = false;

            SetObjActive(textureCamera, false);
            SetObjActive(frame, false);
            SetObjActive(tip, false);

            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            SetObjActive(kong, true);
            SetObjActive(nkong, false);

            showb = false;
            showc = false;
            showa = false;
            aover = false;
            bover = false;
            cover = false;
            SetObjsActive(Biaoge, false);


            OpenScript(allBulb, false);
            OpenScript(singleSwitch, false);
            OpenScript(singleSwitch, false);
            SetObjsActive(addObj, false);
            OpenScript(waike, false);
            OpenScript(dianliubiaoA, false);

            SetObjActive(choosePoint, false);
            SetObjActive(chooseSithch, false);

            OpenScript(huanBulb, false);
            OpenMesh(bulbChildMesh, true);
            SetObjsActive(huanBulb, false);


            SetObjsActive(_light, false);
            OpenMesh(wireLine, true);

            SetObjActive(daoxianA, false);
            SetObjActive(daoxianB, false);
            SetObjActive(daoxianC, false);

            noAdd = true;
            SetObjsActive(_changeLight,false);

            OpenScript(allBulb, true);
            OpenScript(allBulb,true);

            SetObjActive(dianliubiaoA, true);
            OpenMesh(dianliubiaoMesh, true);
            SetObjsActive(part1All, true);
            SetObjsActive(_light, false);
            playAnima("Para160-180", 1);
            isPart1 = false;
            part1IsOver = false;

            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);

            OpenScript(dianliubiaoA, false);
            SetObjActive(textureA, false);
            isOpen = true;
            SetObjActive(textureCamera, false);
            #endregion
        }

        
        /// <summary>
        /// Resets the measuring state and switches to the drag mode. m_Drag and m_Replace are
        /// shown, m_Character hidden and ShowDrag started. The measuring buttons stay hidden until
        /// FinishAllDrag.
        /// </summary>
        protected override void ClickApp()
        {
            #region 

            SetObjsActive(dengpao, false);
            Apoint.interactable = true;
            Bpoint.interactable = true;
            Cpoint.interactable = true;

            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);

            xuanzhonga.color = Color.white;
            xuanzhongc.color = Color.white;
            xuanzhongb.color = Color.white;

            playAnima("_ParaInit", 0.35f);
            tiptext.text = "1";
            firstPoint = false;

            SetObjActive(frame, false);
            SetObjActive(tip, false);

            isOpen=true;
            OpenScript(dianliubiaoA, false);
            SetObjActive(textureA, false);
            SetObjActive(textureCamera, true);
            OpenScript(dianliubiaoA, false);
            SetObjActive(choosePoint, false);
            SetObjActive(chooseSithch, false);


            OpenScript(allBulb, false);
            OpenScript(singleSwitch, false);
            OpenScript(singleSwitch, false);
            SetObjActive(Tilt,false);
            SetObjActive(chooseSithch, false);
            SetObjActive(choosePoint, false);


            InitUIView(UIPanelName.ShowPanel);
            InitCharacter();

            SetObjActive(kong, true);
            SetObjActive(nkong, false);

            showb = false;
            showc = false;
            showa = false;
            aover = false;
            bover = false;
            cover = false;
            SetObjsActive(Biaoge, false);


            OpenScript(allBulb, false);
            isPart1 = false;
            part1IsOver = false;
            playAnima("_ParaInit", 0.35f);

            // Lets addObj stay visible, because Update stops hiding it.
            noAdd = false;

            SetObjActive(m_Character,false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
            dianliubiaoA.GetComponent<HighlightEffect>().enabled = false;
            singleSwitch.GetComponent<HighlightEffect>().enabled = false;

            #endregion
        }

        /// <summary>
        /// Runs once dragging is done. It shows frame and needOpen, turns on UIFollow for waike and
        /// shows choosePoint, so measuring can begin. Close is shown and open hidden to match
        /// isOpen, which ClickApp set true. SendParamMsg gets 3008, BtnState.Concept and 1.
        /// </summary>
        protected override void FinishAllDrag()
        {

            #region 
         
            SetObjActive(textureCamera,true);
            SetObjsActive(dengpao, true);
            playAnima("_ParaInit", 0.35f);

            SetObjsActive(needOpen,true);
            SetObjActive(frame,true);
            SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept, 1);

            playAnima("Para160-180", 0.35f);

            OpenScript(waike,true);
            SetObjActive(choosePoint,true);

            SetObjActive(choosePointPanel,false);
            SetObjActive(BG,false);
            SetObjActive(close, true);
            SetObjActive(open, false);

            OpenScript(allBulb, true);

            #endregion
        }
        #endregion
    }




}
