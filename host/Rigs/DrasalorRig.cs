// Lesson rig of the DRASALOR lessons (DRASALOR.App, DRASALOR.EVVETO and the top-level lessons on
// DRASALOR.Core): one scene per lesson root class (every non-abstract CharacterBase), named after it.
// A scene holds the main camera (tagged MainCamera), the shadow plane, the event system (with its
// input module), the managers (AppMgr adds MgrCenter; UIMgr, CharacterMgr, SceneMgr, AudioMgr), the lesson's texts (PhysicsTextData) with the
// narration clips named after its pages, the lesson root on the root object "Character" beside the
// plane, and its panels under the root object "Canvas": the main panel "MainPanel" (<Lesson>MainPanel, else ChemistryAppMainPanel for
// chemistry lessons, else PhysicsAppMainPanel) and each panel class of the lesson's namespace named
// <Lesson><PanelName>, <PanelName> a UIPanelName, on an object named <PanelName> (e.g.
// AmpereRuleOperatePanel on "OperatePanel"), each a canvas (with its GraphicRaycaster), and each
// field of the lesson that holds one of these panel types is that panel; the shared tag, anim, guide,
// achievement and tip panels that its code (or its panels') opens by UIPanelName only are there too, with their items (ByName), and the
// lab report of the lessons that report their experiments to it (Reports).
// Panels and the root get the children they look up by name: each identifier-like string literal of their classes (and of their App bases) becomes a child
// (a path "a/b" nested children), placed where its lookup finds it: under the object that an earlier
// lookup found when it is looked up there (Paths), else under the panel or root, and where a scene path
// puts it (GameObject.Find("Canvas/MainPanel/RightLower/SwitchRBtn"): the main panel's own arrow); each with a Button,
// Text, Image, Slider or Toggle by its suffix, digits aside (the root's other children are its models,
// with an Animation). The scene holds what every lesson scene holds (LessonScene), whose AR check
// tells SceneMgr.CheckARCallBack "no AR": it opens MainPanel and shows the character.
// The root and the panels also get the scene data their code
// reads (SceneData): each array of objects or assets that it indexes by a constant is sized to hold
// that index (one it walks whole, its size of Sizes; one it only shows or enables whole, one), each as the opening's
// Introduce state leaves it (the bulbs of Bulbs as that table says), with blank placeholders; each transform it gets a
// UI control from a UI object with that control; each label that it parses as a number shows the number it
// resets the label to (else 0); each asset field a blank asset named after it; each arc or circle
// slider the handle beside it, a lesson root's on a canvas of its own under "Canvas" (whose raycaster
// lets the slider follow the pointer); each field of a shared panel type (below; e.g. PhysicsGuidePanel, which
// the lesson gets by UIPanelName), or of another lesson's that its scene held (Borrowed), that panel, on the object of
// its UIPanelName; an array it picks from at random one object; and a step-table lesson
// (CharacterCurrencyController) one step per page of each section, playing the clip named after the
// page ("Concept0"); each text picker (ChemistryItemCheck) its row prefab and the entries that the code
// compares the pickers' choices with (ldfld p; get_CurSelected; ldstr), else one entry, its name;
// the models in Hidden are hidden; each slider of Ranges its range; the dials of Stops their stops; an EVVETO lesson's null "anim" the
// model "character" that its m_Animation plays on; the models of Receivers their anim-event receivers
// and the clip events that call them; the clips of Lengths their length; an experiment or pack lesson
// (PhysicsEXPCharacterBase, CommonCharacterPackBase: Roer) its drag parts and their holders; the card lessons of
// Cards their cards and slots (FreeCards); the click-pair
// lessons of Pairs their parts (ClickPairs); the tapping lessons of Tapped their parts (TappedParts); ConductorsAndInsulators its materials, the circuit's gap and
// the floor (Materials); Effectofforce its magnet and iron ball (Magnet); the length lesson its caliper and the
// caliper's slot (Caliper); MeasureTheLengthWithAScale its rulers "15", "20" and "30", their slot, tips and
// highlights (Ruler); Archimedes and DrainLiquid their block and its slot (Block); Roer its board, target and ammo (Range);
// the menus of Menus (which the lesson's code opens from a button) hidden,
// with their controls under them; StudySimpleInstrument its quiz, tapped (Quiz); the controls and clip events of Joins,
// Roer's operate panel (opened by the main panel's App button), Roer's pack panel (opened by the main
// panel's PackBtn; its assemble panel has a drag item per part; its achievement panel brings it back),
// NuclearEnergyStove's marker (Stove, which names its toggles) and NuclearEnergy's material buttons and position toggles (Nuclear)
// their lesson's methods, DianCiTie's operate panel the lesson's model and slider, that model's Animation the lesson's
// app, ConductorsAndInsulators' its labels the materials' names, and ProvincialWork's two lifting ways (cs10, cs11) one
// group on their Btn1/BG (Join), as the scenes joined them; the lessons'
// weights, rider and height panels start closed, as their flags say (Join).
// Every child the rig makes is a blank placeholder; a button has its label (a child Text showing 0,
// as the lessons' keypad keys), and the helper scripts a lesson's models carry (Helpers) have the
// objects they find by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using DRASALOR.App;
using DRASALOR.App.Character;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    public static partial class DrasalorRig
    {
        public const int Pages = 4;
        public static readonly string[] Sections = { "Introduce", "Concept", "App", "Extend" };

        static readonly Assembly App = typeof(CharacterBase).Assembly;
        static readonly HashSet<string> Reserved = new HashSet<string>(Enum.GetNames(typeof(UIPanelName)))
        {
            "Character", "Main Camera", "MainCamera", "shadowPlane", "DrasalorMgr", "TextData", "Interface",
        };
        static readonly BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
            | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Helper scripts that a lesson's models carry, whose named objects the scene holds.
        static readonly Dictionary<string, Type> Helpers = new Dictionary<string, Type>
        {
            ["KnowElectricityMeterController"] = typeof(DianNengBiaoController),
        };

        // Models that a lesson's scene holds hidden at the start (its formula quizzes).
        static readonly Dictionary<string, string[]> Hidden = new Dictionary<string, string[]>
        {
            ["AtomicStructure"] = new[] { "gongshiH", "gongshiC", "gongshiNA" },
            ["WireBurningExperiment"] = new[] { "gongshi" },
        };

        // Sliders whose code reads their value on another range than 0..1 (<class>.<field>, digits aside:
        // its range): the ohm panels' readings and rheostat percentages, the reading resEvent gives, a
        // radius of 1..8 (BallVolume: "(f-1)/7"), angles in steps (CentralAngle: "(720 - f) / 6", "f / 720";
        // ParallelLineDetermination: precision 4 times 180), the burning lesson's push of 0..10 ("numf==10"),
        // the oxygen measure's lighting of 0..100 ("value /100") and the App sliders of the eye lessons and the
        // broadcast (GlassesAndFixVision: "v * ... / 40", sharp within 1 of 10 or 30, starting at 20; Eye: "/ 20",
        // starting at 10; SoundBrocast: "(100 - v)", volume "0.0035f*v", starting at maxValue / 2).
        static readonly Dictionary<string, (float min, float max)> Ranges = new Dictionary<string, (float, float)>
        {
            ["VoltammterOperatePanel.slider"] = (0, 100),
            ["MeasureTheResistanceOperatePanel.slider"] = (0, 100),
            ["ResController.slider"] = (0, 100),
            ["BallSuperficialAreaController.s"] = (1, 8),
            ["BallVolumeController.s"] = (1, 8),
            ["CentralAngleController.s"] = (0, 720),
            ["DetermineCircleController.s"] = (0, 400),
            ["InscribelAngleTheoremIController.s"] = (0, 900),
            ["InscribelAngleTheoremIIController.s"] = (90, 630),
            ["ParallelLineDeterminationController.s"] = (0, 720),
            ["S_BurnTestController.slider"] = (0, 10),
            ["MeasureOxygenContent._dianHonglinSlider"] = (0, 100),
            ["GlassesAndFixVisionController.slider"] = (0, 40),
            ["EyeController.caozuoSlider"] = (0, 20),
            ["SoundBrocastController.caozuoSlider"] = (0, 100),
        };

        // The controls and clip events that the scenes joined to a public handler (lesson: "control:handler ..."; the pulley
        // lessons' panels join their sliders themselves). A control is a path from one of the lesson's panels or models
        // (OperatePanel/Btn1/OpenBtn, character), made there if the rig made none, or moved there if its panel holds it
        // directly (a panel's field, cs10); a blank one gets its control by its name's kind (Kind) or the type after "=". Its
        // event is the one named after a dot (slider.onMoveStop), else its onClick, onValueChanged or onMouseDown. The handler is
        // the lesson's method, or a panel's (OperatePanel.sliderT); one that takes a name from an event that gives none gets the
        // control's name.
        static readonly Dictionary<string, string> Joins = new Dictionary<string, string>
        {
            ["LightReflectionController"] = "OperatePanel/circleSlider:guang",
            ["LightRefractionController"] = "OperatePanel/circleSlider:guang",
            ["ExploreLightReflectionController"] = "OperatePanel/circleSlider:Guang OperatePanel/circleSlider.onPointerUp:OnClickUp",
            ["SeriesAndParallelController"] = "OperatePanel/Btn1/OpenBtn:OpenS0 OperatePanel/Btn1/CloseBtn:CloseS0 OperatePanel/Btn2/OpenBtn:OpenS1"
                + " OperatePanel/Btn2/CloseBtn:CloseS1 OperatePanel/Btn3/OpenBtn:OpenS2 OperatePanel/Btn3/CloseBtn:CloseS2",
            ["TwoKindsOfChargesController"] = "OperatePanel/btn1/BG/BXBtn:BXBtn OperatePanel/btn1/BG/BBBtn:BBBtn OperatePanel/btn2/BG/XBBtn:XBBtn"
                + " OperatePanel/btn2/BG/XXBtn:XXBtn",
            ["ProvincialWorkController"] = "OperatePanel/Btn1/BG/cs10:ShiYong OperatePanel/Btn1/BG/cs11:BuShiYong OperatePanel/Btn2/BG/cs20:F10"
                + " OperatePanel/Btn2/BG/cs21:F20 OperatePanel/Btn2/BG/cs22:F40 character.onEndHandle:Finish",
            ["TAndCOfEnergyController"] = "OperatePanel/slider:OnValueChange OperatePanel/slider.onMoveStop:OnStop OperatePanel/slider.onPointerUp:OnUp",
            ["HeatMachineController"] = "UI/Btn:OnApp",
            ["CalorificValueOfFuelController"] = "OperatePanel/mucai.onAddHandler:MuCaiAdd OperatePanel/mucai.onSubHandler:MuCaiSub"
                + " OperatePanel/yanmei.onAddHandler:YanMeiAdd OperatePanel/yanmei.onSubHandler:YanMeiSub"
                + " OperatePanel/jiaotan.onAddHandler:JiaoTanAdd OperatePanel/jiaotan.onSubHandler:JiaoTanSub",
            ["CompareHeatController"] = "character.onStartHandle:S character.onHandleI:HandleI character.onEndHandle:End",
            ["GasolineAndDieseController"] = "OperatePanel/Btn1/BG/T1=SToggle:T1 OperatePanel/Btn1/BG/T2=SToggle:T2 OperatePanel/Btn1/BG/T3=SToggle:T3"
                + " OperatePanel/Btn1/BG/T4=SToggle:T4 OperatePanel/Btn1/BG/YunXingBtn:YunXing",
            ["VoltammterController"] = "OperatePanel/slider:OperatePanel.sliderT",
            ["MeasureTheResistanceController"] = "OperatePanel/slider:OperatePanel.sliderT",
        };

        // Anim-event receivers on a lesson's model (the lesson's field, else its child), with the clip events that call
        // them: "clip:m1,m2" spreads the methods' events evenly over the clip, each given the clip's name, or the
        // string in brackets ("mj:HandleI(m)"). The receiver's fields are the lesson's of the same name, its Animation
        // the model's, else blank ones. CompareHeat's and ProvincialWork's CustomAnimCallback hands them on (Joins):
        // CompareHeat's clip of a material (m, s) starts its collision (S: mj, sj), whose clip starts its heating and report
        // (HandleI: me, se), whose clip brings the buttons back (End).
        static readonly Dictionary<string, (Type receiver, string model, string[] events)> Receivers = new Dictionary<string, (Type, string, string[])>
        {
#pragma warning disable CS0612
            ["CompareHeatController"] = (typeof(CustomAnimCallback), "character", new[] { "m:StartHandle", "mj:HandleI(m)", "me:EndHandle(m)",
                "s:StartHandle", "sj:HandleI(s)", "se:EndHandle(s)" }),
            ["ProvincialWorkController"] = (typeof(CustomAnimCallback), "character", new[] { "h10:EndHandle", "h20:EndHandle", "h40:EndHandle",
                "s10:EndHandle", "s20:EndHandle", "s40:EndHandle" }),
#pragma warning restore CS0612
            ["CurrentLawController"] = (typeof(DRASALOR.EVVETO.AnimaEvetnVolt), "anim", new[] { "Current185-192:show", "Current192-350:close" }),
            ["ResController"] = (typeof(DRASALOR.EVVETO.resEvent), "anim", new[] { "_res11:a,b,tongssi,c,d,niege,e" }),
            ["VoltammterController"] = (typeof(DRASALOR.EVVETO.OhmAnimaEvents), "anim", new[] { "_voltmmConcept0:changeIUoumu",
                "_voltmmConcept1:changeIU3,changeIU4,changeIU5", "_voltmmConcept2:changIU,changIU1,changIU2", "_voltmmConcept3:CloseTag" }),
            ["LeBalanceController"] = (typeof(DRASALOR.EVVETO.LeverAnimaEvent), "app_anima", new[] { "LeverBalanceA:playa", "LeverBalanceB:playB",
                "LeverBalancefama2:changePointAfama2", "LeverBalance20fama2:changePointBfama2", "LeverBalancefamadown:playa", "LeverBalance20famadown:playB" }),
        };

        // Archimedes' and DrainLiquid's hanging clips: the stone or the empty bucket hung, or swapped for the other.
        static readonly string[] Hangs = { "_archifangshitou", "_archishuitonghuanshikuai", "_archikongshuitong", "_archishiutouhuanshuitong" };

        // Clips whose length a lesson's code reads (lesson: the model it plays them on, seconds, clips; "clip:seconds" a clip's
        // own): LeBalance's slider scrubs its lever clips over their length, and its windows lie between 3 and 7.7 s; Archimedes'
        // and DrainLiquid's hanging clips take their readings at 2 s; Time's and MeasuringAverageSpeed's stopwatches run a full
        // minute (read in windows up to 3 s and 8.5 s, later "too late"); DianCiTie's App slider ranges over its clip's length, read in
        // bands up to 100; the others' events and times lie up to a little before their clip's length.
        static readonly Dictionary<string, (string model, float seconds, string[] clips)> Lengths = new Dictionary<string, (string, float, string[])>
        {
            ["LeBalanceController"] = ("app_anima", 8, new[] { "LeverBalance", "LeverBalance20", "LeverBalance2", "LeverBalance202" }),
            ["ArchimedesController"] = ("anim", 2.5f, Hangs),
            ["DrainLiquidController"] = ("anim", 2.5f, Hangs),
            ["DianCiTieController"] = ("all", 100, new[] { "diancitieapp" }),
            ["TimeController"] = ("miaobiao", 60, new[] { "Time8" }),
            ["MeasuringAverageSpeedController"] = ("miaobiao", 60, new[] { "Time10" }),
            ["ResistanceController"] = ("anim", 2, new[] { "_resistanceabihe", "_resistancebbihe", "_resistancecbihe", "_resistancedbihe" }),
            ["CurrentLawController"] = ("anim", 9, new[] { "Current192-350:6", "Current350-570", "Current562-789", "Current790-870:3", "Current870-1500:26" }),
            ["ParallelController"] = ("anim", 7.5f, new[] { "_Para190-350:6.5", "_ParaB", "_ParaC", "_Parahuan:4.5" }),
            ["SpeedController"] = ("anim", 10.5f, new[] { "speed5" }),
            ["SublimationController"] = ("anim", 2, new[] { "_sublimation4" }),
            ["UnderstandingSlidingRheostatController"] = ("anim", 9.7f, new[] { "_sliding0-60" }),
            ["ElectromagneticRelayController"] = ("character", 2.5f, new[] { "jia", "jian:3.5" }),
            ["PowerPController"] = ("character", 3.5f, new[] { "qiu" }),
            ["ChemistryElementController"] = ("character", 10, new[] { "yanshi1", "yanshi2:14" }),
            ["ChemistryElementSymbolController"] = ("character", 2, new[] { "yanshi4" }),
            ["EyeController"] = ("character", 3.5f, new[] { "start:2", "yanshi1", "yanshi3:3" }),
            ["GlassesAndFixVisionController"] = ("character", 1.5f, new[] { "yanshi1" }),
            ["LensController"] = ("character", 3.5f, new[] { "yanshi2", "yanshi4:1.5" }),
            ["MoleculeRunController"] = ("character", 18.5f, new[] { "yanshi1" }),
            ["SoundBrocastController"] = ("character", 5, new[] { "yanshi1", "yanshi3_1:1.5", "yanshi5:4" }),
            ["StudySimpleInstrumentController"] = ("character", 12.5f, new[] { "yanshi2", "yanshi3:17.5", "yanshi4:7.5" }),
            ["TestMassController"] = ("character", 2.5f, new[] { "shan" }),
            ["TestSolidMassController"] = ("character", 7.5f, new[] { "celiangzhiliang" }),
            ["TestStoneDensity"] = ("character", 6, new[] { "start:3.5", "yanshi2:9", "yanshi3" }),
            ["TestVolumeMassController"] = ("character", 7.5f, new[] { "yanshi2", "yanshi3:10.5", "yanshi4:11.5" }),
            ["TestWaterMassController"] = ("character", 7, new[] { "start:3", "yanshi2", "yanshi4:5.5" }),
        };

        // Arrays that a lesson's code walks whole (<class>.<field>: its size): MechanicalEfficiency's weights
        // (FaMa shows fama[0] to fama[count - 2], count up to 4), LeBalance's explanation groups (a label each),
        // ProvincialWork's two toggles of the lifting way (with and without the tool), LineRaySegment's segment lines
        // (HuiTu shows xian[i] between the chosen point and the current one, points 0 to 10) and GlassesAndFixVision's rays
        // and lenses (shown one at a time, rays 0-7, lenses 0-3), each hidden by its lesson at its start,
        // ConductorsAndInsulators' material labels (one per material, named as it by Join).
        static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
        {
            ["MechanicalEfficiencyController.fama"] = 3,
            ["LeBalanceController.text01"] = 1,
            ["LeBalanceController.text02"] = 1,
            ["LeBalanceController.text03"] = 1,
            ["LeBalanceController.text04"] = 1,
            ["ProvincialWorkOperatePanel.cs1"] = 2,
            ["LineRaySegmentController.xian"] = 10,
            ["GlassesAndFixVisionController.guangxianObjs"] = 8,
            ["GlassesAndFixVisionController.jingpianObjs"] = 4,
            ["ConductorsAndInsulatorsOperatePanel.caozuodaoti"] = 2,
        };

        // The menus that a lesson's code opens from a button and closes again (lesson: "menu:control,control ..."), each
        // held hidden with the controls it holds (an array field: its controls): the buttons, the ohm lessons' rheostat
        // sliders; an entry without controls is a control that the code shows itself, held hidden too: the App
        // controls that the code shows in its App step only (the menu buttons, the ohm lessons' switch and rheostat buttons,
        // shown once the circuit is built), LeBalance's hint tishi and conclusion jielun (shown at the conclusion), Archimedes' and
        // DrainLiquid's block holder drag and its slot repl (shown once the stone and the bucket are weighed), their hand, and
        // their readings and conclusion (Archimedes' xuanzhong1 and _tip2; DrainLiquid's jielun, a-f and _tip).
        // The same for what a lesson's Introduce hides and a later step shows (the App panel opens in the Introduce state
        // and tells the lesson nothing): tips, readings, conclusions, selection marks, the App model app, the later
        // concept models anim2.., TestMass's and TestSolidMass's lab panels.
        static readonly Dictionary<string, string> Menus = new Dictionary<string, string>
        {
            ["VoltammterController"] = "kaiguanBG:btn_bihe,btn_kaiqi sliderBG:slider btn_kaiguan btn_slider chara myTip",
            ["MeasureTheResistanceController"] = "bg:btn_kai,btn_guan bgslider:slider btn_kaiguan btn_slider myTip",
            ["LeBalanceController"] = "choosePointPanel:btn_PointA,btn_PointB chooseAddPanel:btn_add,btn_down btn_ChoosePoint btn_chooseAdd tishi jielun xuanzhong1 xuanzhong2 tip appobj",
            ["ArchimedesController"] = "firstbg:btn_shitou,btn_kongshuitong,btn_zhuangshuitong lastBG:btn_yishuitong btn_first btn_last drag repl hand xuanzhong1 _tip2 xuanzhong2 xuanzhong3",
            ["DrainLiquidController"] = "firstbg:btn_shitou,btn_kongshuitong,btn_zhuangshuitong lastBG:btn_yishuitong btn_first btn_last drag repl jielun a b c d e f _tip hand xuanzhong1 xuanzhong2 xuanzhong3 _tip2",
            ["BoilingController"] = "bg:btn_fire btn_dianhuo btn_biao tipping shuju tu mytip",
            ["BuotancyController"] = "bg:btn_bufenshui,btn_quanbushui,btn_quanbuyanshui btn_chosse xuanzhong1 xuanzhong2 xuanzhong3 tip shujuf11 shujuf12 shujuf21 shujuf22 shujuf31 shujuf32 _tipxiao _tipjiaoda _tipda",
            ["FlotageController"] = "bg:btn_bufenshui,btn_quanbushui,btn_quanbuyanshui btn_chosse xuanzhong1 xuanzhong2 xuanzhong3 _tipxiao _tipjiaoda _tipda",
            ["CurrentLawController"] = "ChoosePointPanel:APoint,BPoint,CPoint BG:CloseButton,OpenButton xuanzhong1 xuanzhong2 xuanzhong3 dianLiuBiaoA dianLiuBiaoB dianLiuBiaoC frame textA textB textC jieguo Tip Tiping TextureACamera TextureBCamera TextureCCamera",
            ["ParallelController"] = "choosePointPanel:Apoint,Bpoint,Cpoint BG:open,close choosePoint chooseSithch jielun xuanzhong1 xuanzhong2 xuanzhong3 daoxianA daoxianB daoxianC tip textureCamera textureA frame nkong Tilt",
            ["ResistanceController"] = "choosePointPanel:btn_pointA,btn_pointB,btn_pointC,btn_pointD chooseOpenPanel:btn_kaiqi,btn_bihe btn_choosePoint btn_chooseSwitch intobj2 xuanzhonga xuanzhongb xuanzhongc xuanzhongd zongjie1 zongjie2 zongjie3 endjielun myTip",
            ["ResController"] = "kaibg:btn_open,btn_close bg:btn_tongsi,btn_niege btn_kaiguan btn_chosse xiao _tip _tiplianjiadianlu xuanniege xuantoingsi",
            ["EnergyController"] = "chooseFirePanel:btnOpen,btnClose concept_dongneng concept_shineng concept_jiujingdeng uif_slider app_slider app_wenduji app_dengmao needCloseFire",
            ["ElasticController"] = "bg:addF,downF btn_fama",
            ["GravityController"] = "bg:btn_diqiu,btn_yueqiu,btn_taikong btn_choose yueqiuxuanzhong taikongxuanzhong",
            ["MeltingController"] = "bg:haibo,shila btn_choose xuanzhong1 xuanzhong2",
            ["SublimationController"] = "bg:reshui,lengshui btn_choose tip xz1 xz2 binghua",
            ["NewtonFirstLawController"] = "bg:btn_moajin,btn_haimian,btn_no btn_chosobj shuju1 shuju2 shuju3 xiao jiaoda da xuanzhongmao no",
            ["TimeController"] = "choosePanel:btn_A,btn_B btn_biao btn_chossePos myTip1 myTip2 mytip3 dangban",
            ["MeasuringAverageSpeedController"] = "choosePanel:btn_A,btn_B btn_biao btn_chossePos xuanzhonga myTip1 myTip2 mytip3 jishi tingzhi time1 speed1 time2 speed2 jielun",
            ["OnTheCondController"] = "posBG:left,right addbg1:left50,left100 addbg2:right50,right100 chosPos ok addLeft addright qinxieTip pinghengTip falTip",
            ["TwoForceBalanceController"] = "posBG:left,right addbg1:left50,left100 addbg2:right50,right100 chosPos ok addLeft addright qinxieTip pinghengTip falTip",
            ["FloatingController"] = "btn1BG:btn1_ btn_button1 tipshangsheng tipxiajiang tipfuchushuimian tipmorushuimian pa1 pa2 pa3 up1 up2 up3 down5 down1 down2 down3 down4 Idel",
            ["LengthController"] = "rotaPanel:btn_left,btn_right btn_Rota obj appObj youbiakachi",
            ["ThreeElementController"] = "btn_chose liTip fangxiangTip endTip bg liPos fangxiangPos",
            ["UniformController"] = "btn_chosseSpeed bg",
            ["DianCiTieController"] = "button1 button2 ciGanXian overQuan shiYanQiCai",
            ["UnderstandingSlidingRheostatController"] = "slider anim",
            ["CognitiveCurrentController"] = "bulbTexturre _DaoXian maopi xiangjiaobang appdaxian",
            ["KineticController"] = "h1big h2big h3big h1small h2small h3small tip mytip",
            ["KineticEnergyController"] = "mytip",
            ["MoleController"] = "slider",
            ["AboutOriginSymmetryController"] = "app",
            ["ArcLengthAndAreaController"] = "app",
            ["CCPositionRelationController"] = "app",
            ["CentralSymmetricController"] = "app",
            ["CentralSymmetricFigureController"] = "anim2 anim3 anim4 anim5 anim6 app",
            ["CombinationViewController"] = "anim",
            ["ConnectDeviceController"] = "xiangjiaosaiObj",
            ["DetermineCircleController"] = "app",
            ["DrawWhoIsLikeController"] = "app",
            ["EquipartitionSegmentTheoremController"] = "anim app",
            ["EyeController"] = "tag1",
            ["GlassesAndFixVisionController"] = "tag2",
            ["GraphicSimilarityController"] = "anim2 anim3 anim4 anim5 app",
            ["InscribedQuadrilateralController"] = "anim2 anim3 anim4 anim5 anim6 anim7 app",
            ["IntegralMultiplicationFormulaController"] = "anim2 anim3 anim4 anim5 app",
            ["KnowCircleController"] = "app",
            ["KnowPolygonController"] = "anim7 anim8",
            ["KnowVoltageController"] = "dianchi1",
            ["KonwPlaneIIController"] = "anim2 anim3 anim4 anim5 anim6 app",
            ["LAPParallelNatureController"] = "app",
            ["LCPositionRelationController"] = "anim app",
            ["MakeIsoscelesTriangleController"] = "app",
            ["MicroscopeController"] = "xianweijing",
            ["PACChangeController"] = "anim2 anim3 anim5 anim6 anim7 anim9 app",
            ["PAPParallelNatureController"] = "anim app",
            ["PCPositionRelationController"] = "app",
            ["PolygonInnerAnglesController"] = "anim7 anim8",
            ["PotentialEnergyController"] = "shuju",
            ["PythagoreanTheoremController"] = "anim2 anim3 anim4 anim5 anim6 app",
            ["RectangleViewController"] = "anim",
            ["RegularPolygonsAndCircleController"] = "app",
            ["ReversePythagoreanTheoremController"] = "anim2 anim3 anim4 anim5 anim6 app",
            ["RotationOfFigureController"] = "anim2 anim3 anim4 anim5 anim6 app1 app2",
            ["SJXPropertyController"] = "app h d e",
            ["TestMassController"] = "caozuoUIPanel dianzicheng shan shui tianping heiban heibanshuju xijie Text100g",
            ["TestSolidMassController"] = "heiban lvkuai1shuju lvkuai2shuju lvkuai3shuju shiyanqicai xijie famaMassText youmaMassText",
            ["TheoremPiecewiseProportionalityController"] = "app",
            ["TriangleCongruenceDecisionIIIController"] = "anim2 anim3 anim4 anim5 app",
            ["UseThermometersController"] = "tiwen wenduji",
            ["VerticalBisectorMappingProblemController"] = "app",
            ["WhoIsLikeController"] = "anim2 anim3 anim4 anim5 app",
        };

        // The instruments of StudySimpleInstrument's quiz (their names as its order list shows them).
        static readonly string[] Instruments = { "漏斗", "试管架", "烧杯", "量筒" };

        static Type[] types;

        static Type[] Types
        {
            get
            {
                if (types == null)
                {
                    try
                    {
                        types = App.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                }
                return types;
            }
        }

        public static void Register()
        {
            Type[] lessons = Types.Where(t => t.IsClass && !t.IsAbstract && typeof(CharacterBase).IsAssignableFrom(t)).ToArray();
            foreach (Type t in lessons)
            {
                Type root = t;
                SceneTable.Register(t.Name, () => Build(root));
            }
            var prefixes = new HashSet<string>(lessons.Select(t => Prefix(t.Name)));
            Shared = new HashSet<Type>(Types.Where(t => t.IsClass && !t.IsAbstract && typeof(UIBase).IsAssignableFrom(t)
                && t.Namespace == "DRASALOR.App" && !prefixes.Any(t.Name.StartsWith)));
        }

        // The App panels that no lesson holds as its own: shared ones and panel-only lessons.
        static HashSet<Type> Shared = new HashSet<Type>();

        // Another lesson's panels that a lesson's scene held (lesson: the field that holds it, which it opens itself):
        // ExploreLightReflection's operate panel, a LightRefractionOperatePanel.
        static readonly Dictionary<string, string> Borrowed = new Dictionary<string, string>
        {
            ["ExploreLightReflectionController"] = "_OperatePanel",
        };

        // The stops that a lesson's dials snap to (lesson: their ArcSlider.node): ExploreLightReflection's three angles, which
        // OnClickUp tells apart by the dial at 0, between, or 1.
        static readonly Dictionary<string, int> Stops = new Dictionary<string, int>
        {
            ["ExploreLightReflectionController"] = 3,
        };

        static SceneMgr Managers(Type root, int[] pages)
        {
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(UnityEngine.EventSystems.StandaloneInputModule));
            var mgr = new GameObject("DrasalorMgr");
            mgr.AddComponent<AppMgr>();
            mgr.AddComponent<UIMgr>();
            mgr.AddComponent<CharacterMgr>();
            AudioMgr audio = mgr.AddComponent<AudioMgr>();
            Texts(new GameObject("TextData").AddComponent<PhysicsTextData>(), audio, root, pages);
            return mgr.AddComponent<SceneMgr>();
        }

        // The UIPanelName a panel class is named for: AmpereRuleOperatePanel -> OperatePanel.
        static string PanelName(string rest)
        {
            return Enum.GetNames(typeof(UIPanelName)).Where(rest.EndsWith).OrderByDescending(n => n.Length).FirstOrDefault() ?? rest;
        }

        public static void Build(Type root)
        {
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            Camera camera = cam.AddComponent<Camera>();
            var plane = new GameObject("shadowPlane");
            // A lesson has as many pages in a section as its arrow handlers step through there or its progress messages name,
            // at least Pages (a maths or chemistry one of DRASALOR.App gets its own from SectionPages).
            bool own = root.Namespace?.StartsWith("DRASALOR.App") == true && (Derives(root, "MathCharacterBase") || Derives(root, "ChemistryCharacterBase"));
            SceneMgr sceneMgr = Managers(root, Sections.Select((s, i) => Math.Max(Pages, own ? 0 : Math.Max(LastPage(root, i), ProgressPage(root, i)) + 1)).ToArray());

            var character = new GameObject("Character");
            Children(character.transform, root, true);
            if (Helpers.TryGetValue(root.Name, out Type helper))
                Children(character.transform, helper, false);
            Component lesson = character.AddComponent(root);
            foreach (string h in Hidden.TryGetValue(root.Name, out string[] hidden) ? hidden : new string[0])
            {
                GameObject go = Blank(h, character.transform);
                go.SetActive(false);
                root.GetField(h).SetValue(lesson, go);
            }
            SceneData(lesson);
            Models(lesson, character.transform);
            HoldMenus(lesson);
            if (lesson is CharacterCurrencyController steps)
            {
                steps._IntroduceArr = Steps("Introduce");
                steps._ConceptArr = Steps("Concept");
                steps._AppArr = Steps("App");
            }
            Set(sceneMgr, "m_MainCam", camera);
            Set(sceneMgr, "m_Character", character.transform);
            Set(sceneMgr, "m_ShadowPlane", plane.transform);

            string prefix = Prefix(root.Name);
            Type main = Find(prefix + "MainPanel", root.Namespace)
                ?? (Derives(root, "ChemistryCharacterBase") ? Find("ChemistryAppMainPanel", "DRASALOR.App") : null)
                ?? typeof(PhysicsAppMainPanel);
            var panels = new Dictionary<string, UIBase> { ["MainPanel"] = Panel("MainPanel", main) };
            foreach (Type p in Types.Where(t => t.IsClass && !t.IsAbstract && typeof(UIBase).IsAssignableFrom(t)
                && t.Namespace == root.Namespace && t != main && t.Name.StartsWith(prefix) && t.Name.EndsWith("Panel")
                && Enum.IsDefined(typeof(UIPanelName), t.Name.Substring(prefix.Length))))
            {
                string name = p.Name.Substring(prefix.Length);
                panels[name] = Panel(name, p);
            }
            foreach (FieldInfo f in Fields(root).Where(f => Shared.Contains(f.FieldType) || Borrowed.TryGetValue(root.Name, out string b) && b == f.Name))
            {
                string name = PanelName(f.FieldType.Name);
                if (!panels.ContainsKey(name))
                    f.SetValue(lesson, panels[name] = Panel(name, f.FieldType));
            }
            if (Stops.TryGetValue(root.Name, out int stops))
                foreach (ArcSlider dial in panels.Values.SelectMany(p => p.GetComponentsInChildren<ArcSlider>(true)))
                    dial.node = stops;
            Named(lesson, panels);
            if (lesson is CharacteristicsOfPulleyController pulley)
                Pulleys(pulley, (CharacteristicsOfPulleyShowPanel)panels["ShowPanel"]);
            MathsScene(lesson, panels);
            foreach (FieldInfo f in Fields(root).Where(f => f.GetValue(lesson) == null))
                f.SetValue(lesson, panels.Values.FirstOrDefault(p => p.GetType() == f.FieldType));
            Join(lesson, panels);
            Children(panels["MainPanel"].transform.parent, root, false, "/Canvas/");
            LessonScene.Common(character, sceneMgr.CheckARCallBack, sceneMgr.PlacedCallBack);
        }

        // The highest page of a section that the lesson's own progress messages name (3008 with the section and the page:
        // ldc 3008; ldc section; ldc page; call SendParamMsg), else -1.
        static int ProgressPage(Type root, int section)
        {
            int last = -1;
            foreach ((MethodBase body, byte[] il) in Bodies(root))
            {
                foreach (int i in Starts(il))
                {
                    int a = Ldc(il, i, out int id), b = Ldc(il, i + a, out int s), c = Ldc(il, i + a + b, out int page), at = i + a + b + c;
                    if (a > 0 && b > 0 && c > 0 && id == 3008 && s == section && at + 4 < il.Length && (il[at] == 0x28 || il[at] == 0x6F)
                        && Token(body.Module, il, at + 1) == "SendParamMsg")
                        last = Math.Max(last, page);
                }
            }
            return last;
        }

        // The lesson's name without its role suffix: AmpereRuleController -> AmpereRule.
        static string Prefix(string name)
        {
            foreach (string suffix in new[] { "Controller", "Character", "App" })
            {
                if (name.EndsWith(suffix) && name.Length > suffix.Length)
                    return name.Substring(0, name.Length - suffix.Length);
            }
            return name;
        }

        static Type Find(string name, string ns)
        {
            return Types.FirstOrDefault(t => t.Name == name && t.Namespace == ns && !t.IsAbstract && typeof(UIBase).IsAssignableFrom(t));
        }

        static bool Derives(Type t, string baseName)
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.Name == baseName)
                    return true;
            }
            return false;
        }

        static UIBase Panel(string name, Type type)
        {
            var go = new GameObject(name, typeof(GraphicRaycaster));
            go.transform.SetParent(CanvasRoot(go), false);
            Children(go.transform, type, false);
            var panel = (UIBase)go.AddComponent(type);
            SceneData(panel);
            return panel;
        }

        // The scene's root object "Canvas", which holds the panels (made with the first thing it holds).
        static Transform CanvasRoot(GameObject inScene)
        {
            return (inScene.scene.GetRootGameObjects().FirstOrDefault(g => g.name == "Canvas") ?? new GameObject("Canvas")).transform;
        }

        static ControllerData[] Steps(string section, int pages = Pages)
        {
            return Enumerable.Range(0, pages).Select(i => new ControllerData
            {
                hiddenObjects = new GameObject[0],
                aloneObjects = new GameObject[0],
                animals = new[] { new AnimalInfo { animalName = section + i } },
                resetAnimaName = "",
            }).ToArray();
        }

        // The instance fields of a type and its bases in the app's assembly.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t.Assembly == App; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
            }
        }

        // Page texts of every section (pages[i] for Sections[i]) and the clip each page narrates
        // ("Title", "Introduce0", ...), as the scene's AudioMgr holds them; it reports the progress of those of Narrations.
        static void Texts(PhysicsTextData data, AudioMgr audio, Type root, int[] pages)
        {
            data.HeadStr = "Head";
            data.TitleStr = "Title";
            data.SummaryHeadStr = "SummaryHead";
            data.SummaryStr = "Summary";
            TextData[] Section(string s) => Enumerable.Range(0, pages[Array.IndexOf(Sections, s)])
                .Select(i => new TextData { titleTxt = s + " title " + i, detailTxt = s + " detail " + i, isPoint = i == 0 }).ToArray();
            data.IntroduceStrArr = Section("Introduce");
            data.ConceptStrArr = Section("Concept");
            data.AppStrArr = Section("App");
            data.ExtendStrArr = Section("Extend").Concat(Section("Extend")).ToArray();
            data.MainBtnArr = new[] { "Introduce", "Concept", "App" };
            string[] Strings(string s) => Enumerable.Range(0, 2 * Pages).Select(i => s + " " + i).ToArray();
            data.OtherTxtArr = Strings("Other");
            data.TagDetailTxtArr = Strings("TagDetail");
            data.TitleDetailTxtArr = Strings("TitleDetail");
            data.ShowStrArr = Strings("Show");
            audio.audioClip = new[] { "Title" }.Concat(Sections.SelectMany(s => Enumerable.Range(0, pages[Array.IndexOf(Sections, s)]).Select(i => s + i)))
                .Select(n => Narration(root, n)).ToArray();
            audio.isCallBackProgress = Narrations.ContainsKey(root.Name);
        }

        // A page's narration clip: 2 s, or as long as its lesson's code reads it (Narrations).
        static AudioClip Narration(Type root, string name)
        {
            float seconds = (Narrations.TryGetValue(root.Name, out string n) ? n.Split(' ') : new string[0]).Select(e => Timed(e, 2))
                .Where(e => e.name == name).Select(e => e.seconds).DefaultIfEmpty(2).First();
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        // An entry "name" or "name:seconds" of Lengths or Narrations: its name and its seconds (else the given ones).
        static (string name, float seconds) Timed(string entry, float seconds)
        {
            string[] e = entry.Split(':');
            return (e[0], e.Length > 1 ? float.Parse(e[1], System.Globalization.CultureInfo.InvariantCulture) : seconds);
        }

        static readonly Regex Identifier = new Regex("^[A-Za-z][A-Za-z0-9_]{1,39}(/[A-Za-z0-9_]{1,40})*$");

        // One child per identifier-like literal that the class (and its App bases) uses, at its path
        // (Paths; a path "a/b" as nested children), each a blank placeholder object; the lesson root's
        // plain children are its models, with an Animation. Given the start of a scene path (root,
        // "/Canvas/"), the paths under it: an object that its panel already holds moves where the path puts it.
        static void Children(Transform parent, Type type, bool models, string root = "")
        {
            foreach (string path in Paths(type).Where(p => Identifier.IsMatch(p.name) && !Reserved.Contains(p.name)
                && p.path.StartsWith(root) && Identifier.IsMatch(p.path.Substring(root.Length))).Select(p => p.path.Substring(root.Length)).Distinct())
            {
                Transform at = parent, panel = null;
                foreach (string name in path.Split('/'))
                {
                    Transform c = root == "" ? at.Find(name) : at.Cast<Transform>().FirstOrDefault(t => t.name == name) ?? panel?.GetAssignChild(name);
                    if (!c)
                    {
                        c = Blank(name, at).transform;
                        Kind(c.gameObject, name, models);
                    }
                    c.SetParent(at, false);
                    panel = panel ?? c;
                    at = c;
                }
            }
        }

        static void Kind(GameObject c, string name, bool models)
        {
            string kind = name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            if (kind.EndsWith("Btn") || kind.EndsWith("Button"))
            {
                c.AddComponent<Button>();
                Blank("Text", c.transform).AddComponent<Text>().text = "0";
            }
            else if (kind.EndsWith("Txt") || kind.EndsWith("Text"))
                c.AddComponent<Text>();
            else if (kind.EndsWith("Img") || kind.EndsWith("Image"))
                c.AddComponent<Image>();
            else if (kind.EndsWith("Slider"))
                c.AddComponent<Slider>();
            else if (kind.EndsWith("Toggle"))
                c.AddComponent<Toggle>();
            else if (models)
                c.AddComponent<Animation>();
        }

        // The lookups by name (TransformEx, MonoBase, Transform.Find) that find a child of the object
        // they are given, and the calls that give back the object they are given.
        static readonly HashSet<string> Lookups = new HashSet<string> { "GetAssignChild", "GetAssignChildT", "AddAssignChildT", "FindChild", "FindChildT", "Find" };
        static readonly HashSet<string> Same = new HashSet<string> { "get_transform", "get_Transform", "get_gameObject", "get_GameObject", "GetComponent", "GetT" };
        static readonly Dictionary<short, OpCode> Ops = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        // A value of the walked stack: an object at a path under the walked object ("" itself), or a
        // string literal and where it was loaded; else unknown (null).
        class Value
        {
            public string Path, Name;
            public int At;
        }

        // Each string literal (ldstr) of the methods of a type, its nested types and its bases up to
        // DRASALOR.Core, with the path of the child it names: a name looked up on an object that an
        // earlier lookup found (used at once, or kept in a field or local) sits under that object;
        // a path that GameObject.Find looks up ("Canvas/MainPanel/...") is a scene path, "/Canvas/MainPanel/...";
        // any other literal is a child of the walked object. The walks repeat so that a field set in
        // one method is known in the methods before it.
        static List<(string name, string path)> Paths(Type type)
        {
            var fields = new Dictionary<FieldInfo, string>();
            var paths = new List<(string, string)>();
            for (int pass = 0; pass < 3; pass++)
            {
                paths.Clear();
                foreach ((MethodBase m, byte[] il) in Bodies(type))
                    Walk(m, il, fields, paths);
            }
            return paths;
        }

        // Walks one body instruction by instruction with its stack of Values; a branch hands its stack
        // on to its target.
        static void Walk(MethodBase method, byte[] il, Dictionary<FieldInfo, string> fields, List<(string, string)> paths)
        {
            var stack = new List<Value>();
            var saved = new Dictionary<int, List<Value>>();
            var locals = new Dictionary<int, Value>();
            var placed = new Dictionary<int, string>();
            var literals = new List<Value>();
            bool dead = false;
            Value Pop()
            {
                Value v = stack.LastOrDefault();
                if (stack.Count > 0)
                    stack.RemoveAt(stack.Count - 1);
                return v;
            }
            int Count(StackBehaviour b) => b.ToString().EndsWith("0") ? 0 : b.ToString().Split('_').Length;
            for (int i = 0; i < il.Length;)
            {
                if (saved.TryGetValue(i, out List<Value> s) && (dead || stack.Count == 0))
                    stack = new List<Value>(s);
                else if (dead)
                    stack.Clear();
                dead = false;
                int at = i;
                if (!Ops.TryGetValue(il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i], out OpCode op))
                    return;
                i += op.Size;
                int size = op.OperandType switch
                {
                    OperandType.InlineNone => 0,
                    OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                    OperandType.InlineVar => 2,
                    OperandType.InlineI8 or OperandType.InlineR => 8,
                    OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i),
                    _ => 4,
                };
                int operand = i, next = i + size;
                i = next;
                int local = op.Name.StartsWith("ldloc") || op.Name.StartsWith("stloc") ? (op.Name.Length == 7 && char.IsDigit(op.Name[6])
                    ? op.Name[6] - '0' : size == 1 ? il[operand] : size == 2 ? BitConverter.ToUInt16(il, operand) : -1) : -1;
                if (op.Name.StartsWith("ldloc") && !op.Name.StartsWith("ldloca") && local >= 0)
                    stack.Add(locals.TryGetValue(local, out Value l) ? l : null);
                else if (op.Name.StartsWith("stloc") && local >= 0)
                    locals[local] = Pop();
                else if (op == OpCodes.Ldarg_0)
                    stack.Add(method.IsStatic || method.DeclaringType.Name.Contains("<") ? null : new Value { Path = "" });
                else if (op == OpCodes.Ldstr)
                {
                    var v = new Value { Name = Token(method.Module, il, operand, true), At = at };
                    literals.Add(v);
                    stack.Add(v);
                }
                else if (op == OpCodes.Dup)
                    stack.Add(stack.LastOrDefault());
                else if (op == OpCodes.Ldfld || op == OpCodes.Stfld)
                {
                    var f = Member(method, il, operand) as FieldInfo;
                    Value v = op == OpCodes.Stfld ? Pop() : null;
                    Pop();
                    if (v?.Path != null && f != null)
                        fields[f] = v.Path;
                    if (op == OpCodes.Ldfld)
                        stack.Add(f?.Name == "<>4__this" ? new Value { Path = "" } : f != null && fields.TryGetValue(f, out string p) ? new Value { Path = p } : null);
                }
                else if (op == OpCodes.Call || op == OpCodes.Callvirt || op == OpCodes.Newobj)
                {
                    if (!(Member(method, il, operand) is MethodBase m))
                    {
                        stack.Clear();
                        continue;
                    }
                    var args = new Value[m.GetParameters().Length + (m.CallingConvention.HasFlag(CallingConventions.HasThis) && op != OpCodes.Newobj ? 1 : 0)];
                    for (int a = args.Length - 1; a >= 0; a--)
                        args[a] = Pop();
                    Value result = null;
                    int n = Array.FindIndex(args, a => a?.Name != null);
                    Value on = n > 0 ? args.Take(n).LastOrDefault(a => a?.Path != null) : null;
                    if (Lookups.Contains(m.Name) && on != null)
                    {
                        string path = on.Path == "" ? args[n].Name : on.Path + "/" + args[n].Name;
                        placed[args[n].At] = path;
                        result = new Value { Path = path };
                    }
                    else if (m.DeclaringType == typeof(GameObject) && m.Name == "Find" && args[0]?.Name?.Contains('/') == true)
                        result = new Value { Path = placed[args[0].At] = "/" + args[0].Name };
                    else if (Same.Contains(m.Name) && args.Length > 0 && args[0]?.Path != null)
                        result = args[0];
                    if (op == OpCodes.Newobj || (m is MethodInfo mi && mi.ReturnType != typeof(void)))
                        stack.Add(result);
                }
                else
                {
                    for (int k = op.StackBehaviourPop == StackBehaviour.Varpop ? stack.Count : Count(op.StackBehaviourPop); k > 0; k--)
                        Pop();
                    for (int k = op.StackBehaviourPush == StackBehaviour.Varpush ? 1 : Count(op.StackBehaviourPush); k > 0; k--)
                        stack.Add(null);
                }
                var targets = op.OperandType == OperandType.ShortInlineBrTarget ? new[] { next + (sbyte)il[operand] }
                    : op.OperandType == OperandType.InlineBrTarget ? new[] { next + BitConverter.ToInt32(il, operand) }
                    : op.OperandType == OperandType.InlineSwitch ? Enumerable.Range(0, BitConverter.ToInt32(il, operand)).Select(k => next + BitConverter.ToInt32(il, operand + 4 + 4 * k)).ToArray()
                    : new int[0];
                foreach (int t in targets.Where(t => !saved.ContainsKey(t)))
                    saved[t] = new List<Value>(stack);
                dead = op.FlowControl == FlowControl.Branch || op.FlowControl == FlowControl.Return || op.FlowControl == FlowControl.Throw
                    || op == OpCodes.Endfinally;
            }
            paths.AddRange(literals.Where(v => v.Name != null).Select(v => (v.Name, placed.TryGetValue(v.At, out string p) ? p : v.Name)));
        }

        // The field or method that the token at il[at] names, in the generic context of method.
        static MemberInfo Member(MethodBase method, byte[] il, int at)
        {
            try
            {
                return method.Module.ResolveMember(BitConverter.ToInt32(il, at), method.DeclaringType.IsGenericType
                    ? method.DeclaringType.GetGenericArguments() : null, method.IsGenericMethod ? method.GetGenericArguments() : null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // The method bodies (IL) of a type, its nested types and its bases up to DRASALOR.Core.
        static IEnumerable<(MethodBase, byte[])> Bodies(Type type)
        {
            for (Type t = type; t != null && t.Assembly == App && t.Namespace != "DRASALOR.Core"; t = t.BaseType)
            {
                foreach (Type n in new[] { t }.Concat(t.GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public)))
                {
                    foreach (MethodBase m in n.GetMethods(All).Cast<MethodBase>().Concat(n.GetConstructors(All)))
                    {
                        byte[] il = m.GetMethodBody()?.GetILAsByteArray();
                        if (il != null)
                            yield return (m, il);
                    }
                }
            }
        }

        // The name of the member, or the string, that the token at il[at] names.
        static string Token(Module module, byte[] il, int at, bool str = false)
        {
            try
            {
                int token = BitConverter.ToInt32(il, at);
                return str ? module.ResolveString(token) : module.ResolveMember(token).Name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Hides a placeholder object or component: its object (whole), else the component (a renderer or a behaviour) disabled.
        static void Hide(object o, bool whole)
        {
            if (whole)
                (o as GameObject ?? ((Component)o).gameObject).SetActive(false);
            else if (o is Renderer r)
                r.enabled = false;
            else
                ((Behaviour)o).enabled = false;
        }

        // Bulbs whose start the shown-whole rule (SceneData) misreads (<class>.<field>), one placeholder each: shown (true), as
        // Parallel's allBulb, whose labels follow it from Concept's first page, and CurrentLaw's BulbaMesh, whose renderers its
        // steps turn on (only a step back, or a method nothing calls, shows them whole); its renderer off (false) until the
        // lesson's OpenMesh turns it on, as CurrentLaw's BulbbMesh and Parallel's bulbBchilidMesh.
        static readonly Dictionary<string, bool> Bulbs = new Dictionary<string, bool>
        {
            ["ParallelController.allBulb"] = true,
            ["CurrentLawController.BulbaMesh"] = true,
            ["ParallelController.bulbBchilidMesh"] = false,
            ["CurrentLawController.BulbbMesh"] = false,
        };

        // What the lost scene file held for the code of c, in its plainest form: arrays of objects
        // indexed by a constant (ldfld a; ldc.i4 n; ldelem) sized n + 1 with placeholder objects (one
        // that it picks from at random, ldfld a; call GetRandom, one object; one of Sizes, its size; one of Bulbs, one
        // object, started as Bulbs says; one that it shows or enables only whole, ldfld a; ldc.i4.1 (or a variable); call
        // SetObjsActive or SetMonosEnabled, the compiler's copy to a local aside, one object, started as the opening's
        // Introduce state leaves it: as the lesson's ClickIntroduce or InitCharacter sets it (so too one sized by its
        // constant indexes or only shown one at a time, as Parallel's record rows Biaoge), else shown where a variable
        // shows it, else hidden (disabled), as a later step shows it),
        // numeric labels (ldfld t; get_text; Parse) showing the digits the code sets them to
        // (ldfld t; ldstr "1"; set_text), else "0", and transforms that it gets a UI control from
        // (ldfld t; callvirt GetComponent<ProceduralImage>) on a UI object holding that control, and text pickers
        // holding the entries that the code compares their choices with (ldfld p; get_CurSelected; ldstr "x").
        static void SceneData(Component c)
        {
            var size = new Dictionary<int, int>();
            var parsed = new HashSet<int>();
            var digits = new Dictionary<int, string>();
            var controls = new Dictionary<int, Type>();
            var choices = new List<string>();
            var shows = new HashSet<int>();
            var start = new Dictionary<int, (int rank, bool hidden, string call)>();
            foreach ((MethodBase body, byte[] il) in Bodies(c.GetType()))
            {
                Module module = body.Module;
                foreach (int i in Starts(il).Where(i => i + 10 < il.Length))
                {
                    if (il[i] != 0x7B)
                        continue;
                    int field = BitConverter.ToInt32(il, i + 1), n = ConstantIndex(il, i);
                    if (n > 0)
                        size[field] = Math.Max(size.TryGetValue(field, out int m) ? m : 0, n);
                    else if (il[i + 5] == 0x28 && Token(module, il, i + 6) == "GetRandom" && !size.ContainsKey(field))
                        size[field] = 1;
                    int j = i + 5 + (il[i + 5] >= 0x0A && il[i + 5] <= 0x0D && il[i + 6] == il[i + 5] - 4 ? 2
                        : il[i + 5] == 0x13 && il[i + 7] == 0x11 && il[i + 6] == il[i + 8] ? 4 : 0);
                    int b = il[j] >= 0x02 && il[j] <= 0x09 || il[j] == 0x16 || il[j] == 0x17 ? 1 : il[j] == 0x0E || il[j] == 0x11 ? 2 : 0;
                    string whole = j + b + 4 < il.Length && (il[j + b] == 0x28 || il[j + b] == 0x6F) ? Token(module, il, j + b + 1) : null;
                    if (whole == "SetObjsActive" || whole == "SetMonosEnabled")
                    {
                        bool intro = body.Name == "ClickIntroduce" || body.Name == "InitCharacter", on = il[j] != 0x16;
                        int rank = intro ? 3 : il[j] == 0x17 ? 1 : on ? 2 : 0;
                        if (on)
                            shows.Add(field);
                        if (rank > start.GetValueOrDefault(field).rank)
                            start[field] = (rank, intro ? !on : rank == 1, whole);
                    }
                    if (il[i + 5] == 0x6F && il[i + 10] == 0x28 && Token(module, il, i + 6) == "get_text"
                        && Token(module, il, i + 11) == "Parse")
                        parsed.Add(field);
                    if (il[i + 5] == 0x72 && il[i + 10] == 0x6F && Token(module, il, i + 11) == "set_text")
                    {
                        string v = Token(module, il, i + 6, true);
                        if (!string.IsNullOrEmpty(v) && v.All(char.IsDigit) && !digits.ContainsKey(field))
                            digits[field] = v;
                    }
                    if (il[i + 5] == 0x6F && Member(body, il, i + 6) is MethodInfo get && get.Name == "GetComponent" && get.IsGenericMethod
                        && typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(get.GetGenericArguments()[0]))
                        controls[field] = get.GetGenericArguments()[0];
                    if (il[i + 5] == 0x6F && il[i + 10] == 0x72 && i + 14 < il.Length && Token(module, il, i + 6) == "get_CurSelected")
                        choices.Add(Token(module, il, i + 11, true));
                }
            }
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                    continue;
                Type e = f.FieldType.GetElementType();
                bool bulb = Bulbs.TryGetValue(c.GetType().Name + "." + f.Name, out bool lit);
                if (f.FieldType.IsArray && (size.TryGetValue(f.MetadataToken, out int n) || Sizes.TryGetValue(c.GetType().Name + "." + f.Name, out n)
                    || (shows.Contains(f.MetadataToken) || bulb) && (n = 1) > 0) && typeof(UnityEngine.Object).IsAssignableFrom(e))
                {
                    Array a = Array.CreateInstance(e, n);
                    for (int i = 0; i < n; i++)
                        a.SetValue(Placeholder(f.Name + i, e, c.transform), i);
                    f.SetValue(c, a);
                    var (rank, hidden, call) = start.GetValueOrDefault(f.MetadataToken);
                    if (bulb && !lit)
                        Hide(((Component)a.GetValue(0)).GetComponent<MeshRenderer>(), false);
                    else if (!bulb && hidden && (rank == 3 || shows.Contains(f.MetadataToken) && !size.ContainsKey(f.MetadataToken)))
                        foreach (object o in a)
                            Hide(o, call == "SetObjsActive");
                }
                else if (f.FieldType == typeof(Transform) && controls.TryGetValue(f.MetadataToken, out Type control))
                    f.SetValue(c, Blank(f.Name, c.transform).AddComponent(control).transform);
                else if (f.FieldType == typeof(Text) && parsed.Contains(f.MetadataToken))
                {
                    Text label = Blank(f.Name, c.transform).GetComponent<Text>();
                    label.text = digits.TryGetValue(f.MetadataToken, out string v) ? v : "0";
                    f.SetValue(c, label);
                }
                else if (f.FieldType == typeof(Slider) && Ranges.TryGetValue(c.GetType().Name + "." + f.Name.TrimEnd("0123456789".ToCharArray()), out var range))
                {
                    var slider = (Slider)Fill(c, f);
                    (slider.minValue, slider.maxValue) = range;
                }
                else if (f.FieldType == typeof(ChemistryItemCheck))
                {
                    f.SetValue(c, Picker(f.Name, c.transform, choices.Count > 0 ? choices.Distinct().ToArray() : new[] { f.Name }));
                }
                else if (typeof(ArcSlider).IsAssignableFrom(f.FieldType) || typeof(CircleSlider).IsAssignableFrom(f.FieldType))
                {
                    Transform at = c.transform;
                    if (!c.GetComponentInParent<GraphicRaycaster>(true))
                    {
                        at = new GameObject(f.Name + "Canvas", typeof(GraphicRaycaster)).transform;
                        at.SetParent(CanvasRoot(c.gameObject), false);
                    }
                    f.SetValue(c, Placeholder(f.Name, f.FieldType, at));
                    if (!at.Find("Handle"))
                        new GameObject("Handle", typeof(RectTransform)).transform.SetParent(at, false);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject)
                    && !typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    f.SetValue(c, Resources.Load(f.Name, f.FieldType));
            }
        }

        // A blank placeholder object, component (on its own blank object) or asset, named name.
        static object Placeholder(string name, Type type, Transform parent)
        {
            if (type == typeof(GameObject))
                return Blank(name, parent);
            if (typeof(Component).IsAssignableFrom(type))
                return Blank(name, parent).GetComponent(type);
            return Resources.Load(name, type);
        }

        // A text picker (ChemistryItemCheck): a looping list of the items, whose row prefab (ItemPrefab1) is a Text.
        static ChemistryItemCheck Picker(string name, Transform parent, string[] items)
        {
            var picker = (ChemistryItemCheck)Placeholder(name, typeof(ChemistryItemCheck), parent);
            picker.mitemArray = items;
            GameObject row = Blank("ItemPrefab1", picker.transform);
            row.AddComponent<Text>();
            row.SetActive(false);
            picker.mLoopListView.mItemPrefabDataList.Add(new SuperScrollView.ItemPrefabConfData { mItemPrefab = row });
            return picker;
        }

        static FieldInfo Field(Type type, string field)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f;
            }
            return null;
        }

        static void Set(object target, string field, object value)
        {
            Field(target.GetType(), field)?.SetValue(target, value);
        }

        // An event of target (a field made as the scene's data would have made it if it is still null), or of the first of a
        // GameObject's components that has one; null if there is none.
        static object Event(object target, string name)
        {
            if (target is GameObject go)
                return go.GetComponents<Component>().Select(c => Event(c, name)).FirstOrDefault(e => e != null);
            if (target.GetType().GetProperty(name) is PropertyInfo p)
                return p.GetValue(target);
            FieldInfo f = Field(target.GetType(), name);
            if (f != null && f.GetValue(target) == null)
                f.SetValue(target, Activator.CreateInstance(f.FieldType));
            return f?.GetValue(target);
        }

        // A lesson's field filled with a blank placeholder under the lesson, as the engine fills it.
        static object Fill(Component lesson, FieldInfo f)
        {
            object v = f.GetValue(lesson) ?? Placeholder(f.Name, f.FieldType, lesson.transform);
            f.SetValue(lesson, v);
            return v;
        }

        // A lesson's model: its field of that name (filled as the engine fills it), else its child.
        static Transform Model(Component lesson, string name)
        {
            FieldInfo f = lesson.GetType().GetField(name);
            object model = f != null ? Fill(lesson, f) : lesson.transform.Find(name);
            return model is GameObject go ? go.transform : ((Component)model).transform;
        }

        // The models' scene data: an EVVETO lesson's null "anim" (DianCiTie's "all") is the model "character" that its
        // m_Animation plays on; the anim-event receivers of Receivers; the clips of Lengths; an
        // experiment or pack lesson's drag parts; the cards of Cards; the click-pair parts; the tapped parts;
        // ConductorsAndInsulators' materials; Effectofforce's magnet; the length lesson's caliper;
        // MeasureTheLengthWithAScale's rulers; Archimedes' and DrainLiquid's block; StudySimpleInstrument's quiz; Roer's range.
        static void Models(Component lesson, Transform character)
        {
            Type type = lesson.GetType();
            FieldInfo anim = type.GetField("anim") ?? type.GetField("all");
            if (type.Namespace == "DRASALOR.EVVETO" && anim?.FieldType == typeof(Transform) && anim.GetValue(lesson) == null)
                anim.SetValue(lesson, character.Find("character"));
            if (Receivers.TryGetValue(type.Name, out var r))
            {
                GameObject model = Model(lesson, r.model).gameObject;
                Animation clips = model.GetComponent<Animation>() ?? model.AddComponent<Animation>();
                Component receiver = model.AddComponent(r.receiver);
                foreach (FieldInfo f in r.receiver.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
                {
                    FieldInfo same = type.GetField(f.Name);
                    f.SetValue(receiver, f.FieldType == typeof(Animation) ? clips
                        : same?.FieldType == f.FieldType ? Fill(lesson, same) : Placeholder(f.Name, f.FieldType, model.transform));
                }
                foreach (string[] e in r.events.Select(e => e.Split(':')))
                {
                    Match[] methods = Regex.Matches(e[1], @"(\w+)(?:\((\w+)\))?").ToArray();
                    AnimationClip clip = clips.GetClip(e[0]);
                    for (int i = 0; i < methods.Length; i++)
                        clip.AddEvent(new AnimationEvent { functionName = methods[i].Groups[1].Value, time = clip.length * (i + 1) / (methods.Length + 1),
                            stringParameter = methods[i].Groups[2].Success ? methods[i].Groups[2].Value : e[0] });
                }
            }
            if (Lengths.TryGetValue(type.Name, out var l))
            {
                Animation clips = Model(lesson, l.model).GetComponent<Animation>();
                foreach ((string clip, float seconds) in l.clips.Select(c => Timed(c, l.seconds)))
                    clips.GetClip(clip).SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, seconds, 0));
            }
            if (lesson is PhysicsEXPCharacterBase)
                DragParts(character, ((PhysicsDragItemAttr)Field(type, "m_DragAttr").GetValue(lesson)).DragItemCount, typeof(PhysicsDragItemByTrigger));
            if (lesson is CommonCharacterPackBase)
                DragParts(character, (int)Field(typeof(CommonDragItemAttr), "_DragItemCount").GetValue(Field(type, "m_DragAttr").GetValue(lesson)), typeof(DragItemByTrigger));
            if (Cards.TryGetValue(type.Name, out string cards))
                FreeCards(character, cards);
            if (Pairs.TryGetValue(type.Name, out var pairs))
                ClickPairs(lesson, pairs.holder, pairs.part);
            if (Tapped.TryGetValue(type.Name, out var tapped))
                TappedParts(lesson, tapped.model, tapped.parts);
            if (lesson is ConductorsAndInsulatorsController)
                Materials(character);
            if (lesson is EffectofforceController effect)
                Magnet(effect, character);
            if (lesson is DRASALOR.EVVETO.LengthController length)
                Caliper(length);
            if (lesson is DRASALOR.EVVETO.MeasureTheLengthWithAScaleController measure)
                Ruler(measure);
            if (lesson is DRASALOR.EVVETO.ArchimedesController || lesson is DRASALOR.EVVETO.DrainLiquidController)
                Block(lesson);
            if (lesson is StudySimpleInstrumentController quiz)
                Quiz(quiz, character);
            // Lens's lens holders and pieces.
            if (lesson is LensController lens)
                Lenses(lens);
            if (lesson is RoerController roer)
                Range(roer);
        }

        // Roer's range, in front of its aiming camera (the lesson's camPos, camRot), out of the character that turns to aim:
        // the board bazi where its randomPos puts it, and behind it the target, colliders on layer 15 (the aiming ray's); the
        // ammo a trigger with its TriggerCheck, which tells the lesson what the shot came into (6050), so a miss ends it too.
        static void Range(RoerController roer)
        {
            Transform target = Model(roer, "target"), bazi = Model(roer, "bazi"), ammo = Model(roer, "ammo");
            roer.randomPos[0].SetParent(null);
            roer.randomPos[0].position = new Vector3(1, -1.5f, 4);
            target.SetParent(null);
            target.position = new Vector3(0, -3.2f, 6.5f);
            target.gameObject.AddComponent<BoxCollider>().size = new Vector3(12, 10, 1);
            bazi.SetParent(null);
            bazi.gameObject.AddComponent<BoxCollider>();
            target.gameObject.layer = bazi.gameObject.layer = 15;
            var shot = ammo.gameObject.AddComponent<BoxCollider>();
            (shot.isTrigger, shot.size) = (true, 0.2f * Vector3.one);
            ammo.gameObject.AddComponent<TriggerCheck>();
        }

        // CharacteristicsOfPulley's pulleys: the clips that their sliders scrub (dong, ding) lift their check points (dongCheck,
        // dingCheck, on the model) through their ranges (dongRange, dingRange); its record table a row of six texts for each.
        static void Pulleys(CharacteristicsOfPulleyController pulley, CharacteristicsOfPulleyShowPanel table)
        {
            Transform model = pulley.transform.Find("character");
            foreach ((string clip, FloatRange range) in new[] { ("dong", pulley.dongRange), ("ding", pulley.dingRange) })
            {
                Transform check = Model(pulley, clip + "Check");
                check.SetParent(model, false);
                model.GetComponent<Animation>().GetClip(clip).SetCurve(check.name, typeof(Transform), "localPosition.y", AnimationCurve.Linear(0, range.Min, 1, range.Max));
            }
            Transform[] Row(string name)
            {
                GameObject row = Blank(name, table.transform);
                for (int i = 0; i < 6; i++)
                    Blank("t" + i, row.transform).AddComponent<Text>();
                return new[] { row.transform };
            }
            (table.dongDetails, table.dingDetails) = (Row("dongRow"), Row("dingRow"));
        }

        // An experiment or pack lesson's parts (item: PhysicsDragItemByTrigger, DragItemByTrigger): as many drag items
        // under "drag" as its code counts (m_DragAttr), each below its holder of the same name under "replace", a
        // trigger that it is dropped on (whose mesh shows where it goes), in two rows on screen at one depth.
        static void DragParts(Transform character, int count, Type item)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject holder = Blank("part" + i, character.Find("replace")), part = Blank("part" + i, character.Find("drag"));
                holder.transform.localPosition = new Vector3(2 * i - count + 1, 2, 2);
                holder.AddComponent<BoxCollider>().isTrigger = true;
                part.transform.localPosition = new Vector3(2 * i - count + 1, -1, 2);
                part.AddComponent<BoxCollider>();
                part.AddComponent<Rigidbody>().isKinematic = true;
                part.AddComponent(item);
            }
        }

        // The free-order card lessons (PhysicsFreedomDragCharacterBase; lesson: a right answer, as its code reads the cards in
        // slot order, m_IsDescending aside): a card (PhysicsDragItemByTrigger) per symbol of it under "drag", named as it and
        // matching it, beside as many slots under "replace", each of which takes any card (none is named as a card).
        static readonly Dictionary<string, string> Cards = new Dictionary<string, string>
        {
            ["InfraredRayController"] = "wroygbip",
            ["LightDispersionController"] = "rblgypqw",
            ["KnowDensityController"] = "p=miv",
            ["UltravioletRayController"] = "roygbip",
        };

        static void FreeCards(Transform character, string cards)
        {
            DragParts(character, cards.Length, typeof(PhysicsDragItemByTrigger));
            for (int i = 0; i < cards.Length; i++)
            {
                var card = character.Find("drag/part" + i).GetComponent<PhysicsDragItemByTrigger>();
                card.name = card.matchName = cards[i].ToString();
            }
        }

        // The click-pair lessons (lesson: the model holding the parts, their class): a part (its collider and
        // highlight) per name in the pairs that the lesson matches (_Match, "l1m3": l1 and m3), with its line ends
        // ("l", "r"): a left-column part (l1) its right end, a right-column one (r1) its left end, any other both.
        static readonly Dictionary<string, (string holder, Type part)> Pairs = new Dictionary<string, (string, Type)>
        {
            ["EnergyUtilizationController"] = ("kapian", typeof(EnergyUtilzaztionDrag)),
            ["IntegralMultiplicationFormulaController"] = ("app", typeof(IntegralMultiplicationFormulaDrag)),
        };

        static void ClickPairs(Component lesson, string holder, Type type)
        {
            Transform at = Model(lesson, holder);
            string[] names = ((string[])Field(lesson.GetType(), "_Match").GetValue(lesson))
                .SelectMany(m => Regex.Matches(m, "[lrm][0-9]+|[a-z]+_[0-9]+").Select(n => n.Value)).Distinct().ToArray();
            for (int i = 0; i < names.Length; i++)
            {
                var part = new GameObject(names[i], typeof(BoxCollider), typeof(HighlightPlus.HighlightEffect), type);
                part.transform.SetParent(at, false);
                part.transform.localPosition = Spot(i);
                foreach (string end in names[i][0] == 'l' ? new[] { "r" } : names[i][0] == 'r' ? new[] { "l" } : new[] { "l", "r" })
                    new GameObject(end).transform.SetParent(part.transform, false);
            }
        }

        // The i-th part of a model's parts, in rows of four facing the camera.
        static Vector3 Spot(int i)
        {
            return new Vector3(i % 4 * 1.5f - 2, i / 4 * 1.5f - 2, 0);
        }

        // The parts of a lesson's App model that its user taps (lesson: the model, the names its Click tells apart), each with
        // its collider and a MouseCheck, whose tap the scene joined to Click with the part's name, placed as ClickPairs' parts.
        static readonly Dictionary<string, (string model, string[] parts)> Tapped = new Dictionary<string, (string, string[])>
        {
            ["TimbreController"] = ("app", new[] { "makebei", "shuibei_di" }),
            ["ToneController"] = ("app", new[] { "1", "2", "3", "4", "5", "6", "7", "8" }),
        };

        static void TappedParts(Component lesson, string model, string[] parts)
        {
            Transform at = Model(lesson, model);
            for (int i = 0; i < parts.Length; i++)
            {
                Transform part = lesson.transform.Find(parts[i]);
                if (!part)
                    part = Blank(parts[i], at).transform;
                part.SetParent(at, false);
                part.localPosition = Spot(i);
                part.gameObject.AddComponent<BoxCollider>();
                Wire(Event(part.gameObject.AddComponent<MouseCheck>(), "onMouseDown"), lesson, "Click", part.name);
            }
        }

        // ConductorsAndInsulators' materials that it names (shimo, tong) under "drag" (each dragged by its QuickDrag,
        // falling back to its start when let go off the circuit: PhysicsResetModel), beside the circuit's gap "check",
        // a trigger whose mesh shows where a material goes, one level down (in "circuit", at drag's origin: every child of drag is
        // a material to the lesson), on Ignore Raycast (layer 2) so that the mouse takes a placed material out; the floor they
        // fall on is the shadow plane, a collider, on layer 2 too (a view turned below it looks at the materials through it).
        static void Materials(Transform character)
        {
            Transform drag = character.Find("drag"), check = drag.Find("check");
            check.SetParent(Blank("circuit", drag).transform, false);
            check.localPosition = new Vector3(0, 1, -2);
            check.gameObject.layer = 2;
            check.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            foreach (string name in new[] { "shimo", "tong" })
            {
                Transform m = character.Find(name);
                m.SetParent(drag, false);
                m.localPosition = new Vector3(name == "tong" ? 2 : -2, 1, -2);
                m.gameObject.AddComponent<BoxCollider>();
                m.gameObject.AddComponent<ConductorsAndInsulatorsDragTrigger>();
            }
            GameObject floor = GameObject.Find("shadowPlane");
            floor.layer = 2;
            floor.AddComponent<BoxCollider>().size = new Vector3(20, 0.02f, 20);
        }

        // Effectofforce's experiment (shiyanObj): the bar magnet (tiaoxingcitie), moved by the mouse, that pulls the
        // iron ball (tieqiu, as EffectofforceMagnetic pulls that name) within its reach; the ball, tapped or its button
        // (extMainPanel's clickBtn, above it) pressed, slides to the iron stand (tiejia).
        static void Magnet(EffectofforceController lesson, Transform character)
        {
            Transform experiment = ((GameObject)Fill(lesson, lesson.GetType().GetField("shiyanObj"))).transform;
            GameObject Body(string name, float x)
            {
                var go = new GameObject(name, typeof(BoxCollider), typeof(Rigidbody));
                go.transform.SetParent(experiment, false);
                go.transform.localPosition = new Vector3(x, 1, 0);
                return go;
            }
            var magnet = Body("tiaoxingcitie", -1).AddComponent<DRASALOR.App.Effectofforce.EffectofforceMagnetic>();
            magnet.gameObject.AddComponent<DRASALOR.App.Effectofforce.EffectofforceCubeMove>();
            (magnet.m_MagneticLayers, magnet.m_Radius, magnet.m_Force) = (~0, 2, 10);
            var ball = Body("tieqiu", 0.5f).AddComponent<DRASALOR.App.Effectofforce.EffectofforceClickCube>();
            ball.toTiejia = Blank("tiejia", experiment);
            ball.toTiejia.transform.localPosition = new Vector3(2, 2, 0);
            ball.followUI = character.Find("clickBtn").gameObject;
            ball.followUI.transform.SetParent(((GameObject)Fill(lesson, lesson.GetType().GetField("extMainPanel"))).transform, false);
        }

        // The length lesson's caliper (ldrag) in its app model (appObj, its parents): dragged (its QuickDrag; its
        // collider, a kinematic body) from its start firstPos onto its slot "pos" beside it, a trigger.
        static void Caliper(DRASALOR.EVVETO.LengthController lesson)
        {
            var app = (Transform)Fill(lesson, lesson.GetType().GetField("appObj"));
            GameObject caliper = Blank("ldrag", app), start = Blank("firstPos", app), slot = Blank("pos", app);
            caliper.transform.localPosition = start.transform.localPosition = new Vector3(0, 2, 0);
            slot.transform.localPosition = new Vector3(3, 2, 0);
            slot.AddComponent<BoxCollider>().isTrigger = true;
            caliper.AddComponent<BoxCollider>();
            caliper.AddComponent<Rigidbody>().isKinematic = true;
            lesson.ldrag = caliper.AddComponent<DRASALOR.EVVETO.LengthDrag>();
            (lesson.ldrag.q, lesson.ldrag.firstPos, lesson.ldrag.parents) = (caliper.AddComponent<HedgehogTeam.EasyTouch.QuickDrag>(), start.transform, app);
        }

        // The length-with-a-scale lesson's rulers "15", "20" and "30" (MeasureDrag; the lesson's mdrag is the "30", which holds
        // the other two and the turn buttons), in a row beside the slot "pos2", a trigger on Ignore Raycast (layer 2) so that the
        // mouse lifts the "30" that repick leaves on it: each dragged (its QuickDrag; its collider, a kinematic body) from its
        // own start firstPos. The three share their other fields but the slot each is in
        // (currentObj): the scene's tips and buttons (mytip, tiping, endejielun, needText, panel and choose hidden, as repick
        // leaves them; pos and pos1 until a turn shows them), the turned ruler appRuler, lastApp (hidden until a ruler is in its
        // slot) and hs, the highlight on each ruler.
        static void Ruler(DRASALOR.EVVETO.MeasureTheLengthWithAScaleController lesson)
        {
            Transform at = lesson.transform;
            GameObject slot = Blank("pos2", at);
            slot.transform.localPosition = new Vector3(3, 2, 0);
            slot.AddComponent<BoxCollider>().isTrigger = true;
            slot.layer = 2;
            DRASALOR.EVVETO.MeasureDrag[] rulers = new[] { "30", "20", "15" }.Select((n, i) =>
            {
                GameObject ruler = Blank(n, at), start = Blank("firstPos" + n, at);
                ruler.transform.localPosition = start.transform.localPosition = new Vector3(-2 * i, 2, 0);
                ruler.AddComponent<BoxCollider>();
                ruler.AddComponent<Rigidbody>().isKinematic = true;
                var d = ruler.AddComponent<DRASALOR.EVVETO.MeasureDrag>();
                (d.q, d.firstPos, d.parents) = (ruler.AddComponent<HedgehogTeam.EasyTouch.QuickDrag>(), start.transform, at);
                return d;
            }).ToArray();
            var m = lesson.mdrag = rulers[0];
            (m.ruler20, m.ruler15, m.lastApp) = (rulers[1].transform, rulers[2].transform, new[] { Blank("lastApp0", at).transform });
            m.hs = rulers.Select(d => d.gameObject.AddComponent<HighlightPlus.HighlightEffect>()).ToArray();
            var shared = typeof(DRASALOR.EVVETO.MeasureDrag).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (FieldInfo f in shared.Where(f => f.Name != "currentObj"))
                foreach (DRASALOR.EVVETO.MeasureDrag d in rulers)
                    f.SetValue(d, f.GetValue(d) ?? f.GetValue(m) ?? Placeholder(f.Name, f.FieldType, at));
            foreach (Transform hidden in new[] { m.pos, m.pos1, m.lastApp[0], m.mytip, m.tiping, m.endejielun, m.needText, m.panel, m.choose.transform })
                hidden.gameObject.SetActive(false);
        }

        // Archimedes' and DrainLiquid's block (ArchiDrag, the lesson's field; its collider, a kinematic body): dragged (its
        // QuickDrag) from its start firstPos in the lesson's drag onto the slot "repl" beside it (the lesson's repl: a trigger, with
        // the highlight the block turns on), where it plays the lesson's clip on anim and sets the lesson's menu: its buttons
        // btn_first, btn_shitou, btn_kongshuitong and btn_zhuangshuitong, labels _1.._3 and marks xuanzhong1, xuanzhong2.
        static void Block(Component lesson)
        {
            Component Held(string field) => (Component)Fill(lesson, lesson.GetType().GetField(field));
            Transform drag = Held("drag").transform, slot = Held("repl").transform;
            GameObject block = Blank("ArchiDrag", drag), start = Blank("firstPos", drag);
            block.transform.localPosition = start.transform.localPosition = new Vector3(0, 2, 0);
            slot.localPosition = new Vector3(3, 2, 0);
            slot.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            slot.gameObject.AddComponent<HighlightPlus.HighlightEffect>();
            block.AddComponent<BoxCollider>();
            block.AddComponent<Rigidbody>().isKinematic = true;
            var d = block.AddComponent<DRASALOR.EVVETO.ArchiDrag>();
            lesson.GetType().GetField("ArchiDrag").SetValue(lesson, d);
            (d.q, d.firstPos, d.parents, d.obj, d.other, d.anima) = (block.AddComponent<HedgehogTeam.EasyTouch.QuickDrag>(), start.transform, drag,
                block.transform, slot, Held("anim").transform);
            (d.btn_first, d.btn_1, d.btn_2, d.btn_3) = ((Button)Held("btn_first"), (Button)Held("btn_shitou"), (Button)Held("btn_kongshuitong"),
                (Button)Held("btn_zhuangshuitong"));
            (d.te1, d.te2, d.te3, d.xuanzhong1, d.xuanzhong2) = ((Text)Held("_1"), (Text)Held("_2"), (Text)Held("_3"), Held("xuanzhong1").transform,
                Held("xuanzhong2").transform);
        }

        // The menus of Menus, held hidden with their controls under them.
        static void HoldMenus(Component lesson)
        {
            if (!Menus.TryGetValue(lesson.GetType().Name, out string menus))
                return;
            foreach (string[] m in menus.Split(' ').Select(m => m.Split(':')))
            {
                Transform menu = Model(lesson, m[0]);
                menu.gameObject.SetActive(false);
                foreach (object c in m.Skip(1).SelectMany(c => c.Split(',')).Select(c => Fill(lesson, lesson.GetType().GetField(c))))
                {
                    foreach (Component control in c as Array ?? new[] { c })
                        control.transform.SetParent(menu.transform, false);
                }
            }
        }

        // StudySimpleInstrument's quiz: an instrument (with its highlight) per name of Instruments, a tap
        // on it (its collider) answering with its name (clicktest), and
        // its order list xuanzeP with a bubble per instrument (its Animation; its TextMesh two levels
        // down, as the lesson shows and hides the bubble from the text).
        static void Quiz(StudySimpleInstrumentController quiz, Transform character)
        {
            quiz.xuanzeP = Blank("xuanzeP", character);
            quiz.instrumentCaozuoitems = Instruments.Select((n, i) =>
            {
                GameObject bubble = Blank("paopao" + i, quiz.xuanzeP.transform);
                bubble.AddComponent<Animation>();
                Blank("Text", Blank("bg", bubble.transform).transform).AddComponent<TextMesh>();
                GameObject target = Blank("qicai" + i, character);
                target.AddComponent<HighlightPlus.HighlightEffect>();
                target.AddComponent<BoxCollider>();
                DalvidorRig.OnClick(target, () => quiz.clicktest(target.name));
                return new StudySimpleInstrumentCaozuoitem { paopao = bubble, target = target.transform, showName = n };
            }).ToList();
        }

        // Lens's app model (caozuoObj): a holder (LensColliderTrack, a trigger) for each lens that the lesson tells apart by its
        // name's start (trueContains: 凸透镜, 凹透镜), with the slot targetPos1 where its piece numbered 1 snaps; and beneath the
        // holders, at their depth, the pieces (its numbered lenses, 三棱镜, 平面镜), each dragged (QuickDrag) from its start.
        static void Lenses(LensController lesson)
        {
            var app = (GameObject)Fill(lesson, lesson.GetType().GetField("caozuoObj"));
            string[] lenses = { "凸透镜", "凹透镜" }, pieces = { "凸透镜1", "凹透镜1", "三棱镜", "平面镜" };
            for (int i = 0; i < lenses.Length; i++)
            {
                var holder = Blank(lenses[i], app.transform).AddComponent<LensColliderTrack>();
                (holder.trueContains, holder.targetPos1) = (lenses[i], Blank("targetPos1", app.transform).transform);
                holder.transform.localPosition = holder.targetPos1.localPosition = new Vector3(4 * i - 2, 2, -2);
                holder.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            }
            for (int i = 0; i < pieces.Length; i++)
            {
                GameObject piece = Blank(pieces[i], app.transform);
                piece.transform.localPosition = new Vector3(2 * i - 3, 0, -2);
                piece.AddComponent<BoxCollider>();
                piece.AddComponent<Rigidbody>().isKinematic = true;
                piece.AddComponent<HedgehogTeam.EasyTouch.QuickDrag>();
                piece.AddComponent<LensInitPositionReset>();
            }
        }

        // The shared panels that a lesson's code or its panels' open by their UIPanelName only (OpenUIView; the guide
        // pointer of OxygenProperties and the mirror lessons; the achievement panel of Roer's finished assembly and of
        // UltravioletRay's right order, whose again button, 6013, UltravioletRay takes; the tip panel, which shows the tip
        // number it is given, as the card lessons' does), with their scene data: the tag panel a tag item (with its label) per tag id that the lesson
        // switches to (SwitchTagSeq/Back) and its own tagID, beside its target: a spot of the lesson
        // that faces the camera (so that showing it turns the model only once turned away); the anim
        // panel a mesh anim of its animId on the lesson's model, with a length label counting up to 1.
        static readonly Dictionary<UIPanelName, Type> ByName = new Dictionary<UIPanelName, Type>
        {
            [UIPanelName.TagPanel] = typeof(PhysicsTagPanel),
            [UIPanelName.AnimPanel] = typeof(PhysicsAnimPanel),
            [UIPanelName.GuidePanel] = typeof(PhysicsGuidePanel),
            [UIPanelName.AchievementPanel] = typeof(PhysicsAchievementPanel),
            [UIPanelName.TipPanel] = typeof(MathByTimeTipPanel),
        };

        // The lessons whose scene held the shared lab report (PhysicsShowPanel, on ShowPanel), closed: they report each
        // experiment done to it (3030 with its row), and no panel of their own takes the report.
        static readonly HashSet<string> Reports = new HashSet<string>
        {
            "CompareHeatController", "EnergizedSolenoidController", "ExplorePlaneMirrorImagingController", "LawOfSolidMeltingController",
            "TheEffectOfResistanceController",
        };

        static void Named(Component lesson, Dictionary<string, UIBase> panels)
        {
            if (Reports.Contains(lesson.GetType().Name))
                panels["ShowPanel"] = Panel("ShowPanel", typeof(PhysicsShowPanel));
            HashSet<int> opened = Args(lesson.GetType(), "OpenUIView", "ShowUIView");
            foreach (UIBase p in panels.Values)
                opened.UnionWith(Args(p.GetType(), "OpenUIView", "ShowUIView"));
            foreach (UIPanelName name in ByName.Keys.Where(n => opened.Contains((int)n) && !panels.ContainsKey(n.ToString())))
            {
                UIBase panel = panels[name.ToString()] = Panel(name.ToString(), ByName[name]);
                if (panel is PhysicsTagPanel tags)
                {
                    Transform spot = Blank("tagTarget", lesson.transform).transform;
                    spot.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
                    foreach (int id in Args(lesson.GetType(), "SwitchTagSeq", "SwitchTagBack").Append(tags.tagID).Where(i => i >= 0).Distinct().OrderBy(i => i))
                    {
                        GameObject item = Blank("Tag" + id, panel.transform);
                        Blank("Text", item.transform).AddComponent<Text>();
                        TagItem tag = item.AddComponent<TagItem>();
                        (tag.id, tag.targets) = (id, new[] { spot });
                    }
                }
                else if (panel is PhysicsAnimPanel anims)
                {
                    GameObject mesh = Blank("meshAnim", lesson.transform), label = Blank("Len", mesh.transform);
                    label.SetActive(false);
                    label.AddComponent<TxtMesh>().num = 1;
                    label.SetActive(true);
                    MeshAnim m = mesh.AddComponent<MeshAnim>();
                    m.id = anims.animId;
                    anims.meshAnim = new[] { m };
                }
            }
        }

        // The int constants that the code of type passes first to the named methods: ldc.i4 n; call m,
        // or with a params array between (call Array.Empty, or ldc.i4 k; newarr, filled up to the call).
        static HashSet<int> Args(Type type, params string[] methods)
        {
            var found = new HashSet<int>();
            foreach ((MethodBase body, byte[] il) in Bodies(type))
            {
                int pending = -1;
                foreach (int i in Starts(il).Where(i => i + 6 < il.Length))
                {
                    int s = Ldc(il, i, out int n), k = s > 0 ? Ldc(il, i + s, out _) : 0;
                    if (s > 0 && (il[i + s] == 0x28 || il[i + s] == 0x6F) && methods.Contains(Token(body.Module, il, i + s + 1)))
                    {
                        found.Add(n);
                        pending = -1;
                    }
                    else if (s > 0 && (il[i + s] == 0x28 && Token(body.Module, il, i + s + 1) == "Empty" || k > 0 && i + s + k < il.Length && il[i + s + k] == 0x8D))
                        pending = n;
                    else if (pending >= 0 && (il[i] == 0x28 || il[i] == 0x6F) && methods.Contains(Token(body.Module, il, i + 1)))
                    {
                        found.Add(pending);
                        pending = -1;
                    }
                }
            }
            return found;
        }

        // The panel controls the lost scenes joined to the lesson: the controls of Joins; Roer's operate
        // panel, opened by the main panel's App button, starts the lesson's operate step
        // (UIEventID.Play), whose end unlocks its button, and its crosshair Circle, at the screen's centre, is the lesson's aimPos;
        // NuclearEnergyStove's operate panel (Stove) and NuclearEnergy's (Nuclear); ConductorsAndInsulators', whose material
        // labels are named as the materials, as HideDaoTi hides the dragged one's; DianCiTie's, whose model (all) and slider
        // ("01", its one entry of Sliders) are the lesson's, and the model's Animation the lesson's app (the clip the slider scrubs);
        // a pack lesson's (Roer's) pack panel (CommonPackPanel), opened by the main panel's pack button
        // PackBtn (as the Legacy main panel's), starts its take-apart clip (UIEventID.Img: ClickPack),
        // the lesson's second step beside the operate one (each a button of CommonCharacterBase's); its
        // assemble panel (CommonAssemblePanel), which the lesson opens, has a drag item (an Image under
        // DragItem) per part under the lesson's "drag", named as the part; the again and close buttons of its
        // achievement panel bring the lesson back, reset and shown, and close the assemble panel (as the Legacy
        // achievement panel does), again starting the take-apart over.
        static void Join(Component lesson, Dictionary<string, UIBase> panels)
        {
            foreach (string[] j in (Joins.TryGetValue(lesson.GetType().Name, out string joins) ? joins.Split(' ') : new string[0]).Select(j => j.Split(':')))
            {
                int dot = j[0].LastIndexOf('.');
                GameObject control = Control(dot > 0 ? j[0].Substring(0, dot) : j[0], lesson, panels);
                string[] handler = j[1].Split('.');
                object evt = dot > 0 ? Event(control, j[0].Substring(dot + 1)) : new[] { "onClick", "onValueChanged", "onMouseDown" }.Select(e => Event(control, e)).First(e => e != null);
                Wire(evt, handler.Length > 1 ? panels[handler[0]] : lesson, handler[^1], control.name);
            }
            if (panels.TryGetValue("OperatePanel", out UIBase roer) && roer is RoerOperatePanel)
            {
                ((UnityEngine.Events.UnityEvent)Event(roer, "m_OnOpenPanel")).AddListener(() => MgrCenter.Instance.SendMsg(new MsgBase((ushort)UIEventID.Play)));
                panels["MainPanel"].transform.GetAssignChildT<Button>("AppBtn").onClick.AddListener(() => roer.OpenPanel());
                Transform aim = ((RoerController)lesson).aimPos = roer.transform.Find("Circle").gameObject.AddComponent<RectTransform>();
                aim.position = new Vector3(Screen.width / 2, Screen.height / 2);
            }
            if (panels.TryGetValue("OperatePanel", out UIBase op) && op is NuclearEnergyStoveOperatePanel stove)
                Stove(stove);
            if (op is NuclearEnergyOperatePanel nuclear)
                Nuclear(nuclear);
            if (op is ConductorsAndInsulatorsOperatePanel labels)
                (labels.caozuodaoti[0].name, labels.caozuodaoti[1].name) = ("shimo", "tong");
            // ProvincialWork's two lifting ways (cs10, cs11) are one choice: one group on their Btn1/BG, left empty at the start.
            if (op is ProvincialWorkOperatePanel work)
                Group(work.cs1[0].transform.parent.gameObject, work.cs1).allowSwitchOff = true;
            // A lesson's weights, rider and height panels (famaExtendUIbg, famaExtendUIbg2, youmaExtendUIbg, gaoduExtendUIbg),
            // which its button scales open while its flag says closed, start closed as every such flag starts: at scale 0 once
            // the lesson's start has found them.
            EngineLoop.Post(() => { foreach (FieldInfo f in Fields(lesson.GetType()).Where(f => f.Name.Contains("ExtendUIbg"))) ((Transform)f.GetValue(lesson)).localScale = Vector3.zero; });
            if (op is DRASALOR.EVVETO.DianCiTieOperatePanel dian && lesson is DRASALOR.EVVETO.DianCiTieController d)
            {
                d.slider.name = "01";
                Slider slider = d.slider.GetComponent<Slider>();
                (dian.all, dian.slider, dian.Sliders, d.app) = (d.all, slider, new[] { slider }, d.all.GetComponent<Animation>());
            }
            if (lesson is CommonCharacterPackBase)
            {
                UIBase pack = panels["PackPanel"] = Panel("PackPanel", typeof(CommonPackPanel));
                UIBase assemble = panels["AssemblePanel"] = Panel("AssemblePanel", typeof(CommonAssemblePanel));
                foreach (Transform part in lesson.transform.Find("drag"))
                    Blank(part.name, assemble.transform.Find("DragItem")).AddComponent<Image>();
                ((UnityEngine.Events.UnityEvent)Event(pack, "m_OnOpenPanel")).AddListener(() => MgrCenter.Instance.SendMsg(new MsgBase((ushort)UIEventID.Img)));
                GameObject btn = Blank("PackBtn", panels["MainPanel"].transform);
                Kind(btn, btn.name, false);
                btn.GetComponent<Button>().onClick.AddListener(() => pack.OpenPanel());
                foreach (string again in new[] { "AgainBtn", "CloseBtn" })
                {
                    panels["AchievementPanel"].transform.GetAssignChildT<Button>(again).onClick.AddListener(() =>
                    {
                        ((CharacterBase)lesson).InitCharacter();
                        assemble.ClosePanel();
                        if (again == "AgainBtn")
                            pack.OpenPanel();
                    });
                }
            }
        }

        // The control at a path of Joins: under the lesson's panel or model that its first name names, each further name
        // a child (looked up among the children, as a placeholder's Find makes what it looks for; the panel's field of the
        // first name, filled as the engine fills it), made there unless the panel holds it directly, whence it moves there;
        // a blank one is given its control (by its name's kind, or the type after "=").
        static GameObject Control(string path, Component lesson, Dictionary<string, UIBase> panels)
        {
            string[] names = path.Split('/');
            Transform top = panels.TryGetValue(names[0], out UIBase panel) ? panel.transform : Model(lesson, names[0]), at = top;
            foreach (string[] n in names.Skip(1).Select(n => n.Split('=')))
            {
                Transform c = at == top && panel && panel.GetType().GetField(n[0]) != null ? Model(panel, n[0])
                    : at.Cast<Transform>().Concat(top.Cast<Transform>()).FirstOrDefault(t => t.name == n[0]) ?? Blank(n[0], at).transform;
                if (c.GetComponents<Component>().Length == 1 && n.Length > 1)
                    c.gameObject.AddComponent(Types.First(t => t.Name == n[1]));
                else if (c.GetComponents<Component>().Length == 1)
                    Kind(c.gameObject, n[0], false);
                c.SetParent(at, false);
                at = c;
            }
            return at.gameObject;
        }

        // Joins an event to the target's public method named handler, which takes what the event gives, else the name
        // (or nothing).
        static void Wire(object evt, object target, string handler, string name)
        {
            MethodInfo add = evt.GetType().GetMethod("AddListener"), m = target.GetType().GetMethod(handler);
            Type action = add.GetParameters()[0].ParameterType;
            ParameterExpression[] given = action.GetGenericArguments().Select(t => Expression.Parameter(t)).ToArray();
            IEnumerable<Expression> args = m.GetParameters().Length == given.Length ? given : m.GetParameters().Select(p => Expression.Constant(name));
            add.Invoke(evt, new object[] { Expression.Lambda(action, Expression.Call(Expression.Constant(target), m, args), given).Compile() });
        }

        // NuclearEnergyStove's operate panel: its toggles, named as the pairs it judges ("A" ... "F": "EF"); the marker
        // (move) that flies to a reactor part follows the rod (di) once there, by its PosFollow (pos).
        static void Stove(NuclearEnergyStoveOperatePanel panel)
        {
            foreach (string t in new[] { "a", "b", "c", "d", "e", "f" })
            {
                var toggle = (CToggle)Fill(panel, panel.GetType().GetField(t));
                toggle.name = t.ToUpper();
            }
#pragma warning disable CS0612
            panel.pos = ((Transform)Fill(panel, panel.GetType().GetField("move"))).gameObject.AddComponent<DRASALOR.App.PosFollow>();
#pragma warning restore CS0612
            panel.pos.tran = (Transform)Fill(panel, panel.GetType().GetField("di"));
        }

        // NuclearEnergy's operate panel: a button per material (zhong, zhi, he, dian) selects it (Show); its position
        // toggles wei1..wei4, under the background BG that pops in as a material is selected, are named as the material
        // each takes (zhong, zhi, he, dian), as IsSuccess reads them; mat holds a blank material named after each.
        static void Nuclear(NuclearEnergyOperatePanel panel)
        {
            string[] keys = { "zhong", "zhi", "he", "dian" };
            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                var toggle = (CToggle)Fill(panel, panel.GetType().GetField("wei" + (i + 1)));
                toggle.name = key;
                toggle.transform.SetParent(panel.transform.Find("BG"), false);
                panel.mat[key] = Resources.Load<Material>(key);
                panel.transform.Find(key).gameObject.AddComponent<Button>().onClick.AddListener(() => panel.Show(key));
            }
        }
    }
}
