/*
 * Holds one dinosaur's inspector-editable data: audio clips and speech lines for each behaviour
 * state, plus the name, titles and introduction texts shown in its scenes.
 */
using UnityEngine;

public class drasalor_baolongTexts : MonoBehaviour {
    /// <summary>
    /// Each clip array matches one of the behaviour text arrays below: attack, fangshou, jingti,
    /// sleap and relax.
    /// </summary>
    public AudioClip[] attackAudioClip;
    public AudioClip[] fangshouAudioClip;
    public AudioClip[] jingtiAudioClip;
    public AudioClip[] sleapAudioClip;
    public AudioClip[] relaxAudioClip;
    [Header("场景展示恐龙的名字")]
    public string ModelName = "暴龙";
    [Header("进入自由互动场景显示的标题")]
    public string controlSceneTitle= "请和暴龙自由互动吧！";
    [Tooltip("模型展示分步介绍文字"), TextArea]
    public string[] introduceTexts = {
        "【体长】成年暴龙体长6米左右，是体型最大的肉食性恐龙之一。",
        "【食性】暴龙是不折不扣的肉食性恐龙，不过对于它们是食肉还是食腐，古生物学家们却争论了许久。从目前的研究来看，大部分古生物学家认为暴龙既会主动出击，也不拒绝送上门的美食。",
        "【体重】暴龙体型巨大，食量也惊人，成年暴龙的体重可达5~9吨，接近一只亚洲象的体重。",
        "【生活时代】暴龙繁荣于白垩纪晚期，代表了恐龙家族最后的辉煌。",
        "【前肢】与暴龙庞大的身躯相比，它们的前肢非常短小，位置也较为靠后。对于这两个“小短手”到底有什么用，古生物学家们还没有达成共识。",
        "【头部】暴龙的头部非常大，颅骨上的大型孔洞和骨头之间的空隙可以减轻头部重量。暴龙的眼睛朝向前面，说明它们拥有立体视觉。",
        "【羽毛】近年研究发现，暴龙幼年时可能长有部分原始羽毛，随着体形变大，成年暴龙更容易保存热量，于是羽毛脱落。",
        "【牙齿】暴龙是咬合力最大的恐龙之一，这样的一张大嘴中的牙齿十分惊人。目前发现的最长的暴龙牙齿长达20厘米，而且暴龙的牙齿和鲨鱼一样可以不断生长、更换。"
    };
    [Tooltip("动画场景中的分步介绍.")]
    public string[] aniStepTexts = {
        "暴龙是恐龙时代最让植食性恐龙闻风丧胆的“暴君”之一，它们的大嘴仿佛能吞下一切食物。",
        "暴龙是白垩纪晚期陆地上的绝对王者，即使是属于天空的爬行动物——翼龙也需要运气好才能逃过一劫。",
        "然而再强大的个体在自然面前也显得微不足道，最近大地有时会振动，远处的山也冒着灰烟。",
        "突然天边出现了一颗巨大的流星，像一颗火球冲向了远方，不一会儿传来了一声巨响。这让暴龙有些不安。",
        "暴龙的不安成为了现实，从那声巨响后地面的振动、火山的喷发都变得剧烈起来，天空也逐渐笼罩了一层灰蒙蒙的火山云。",
        "恐龙们四散逃跑，然而这次撞击的后遗症非常严重，也许很快，也许很慢，总之恐龙们逐渐消失在地球上，昔日的地球霸主暴龙也是其中一员。"
    };
    [Tooltip("主介绍文本"), TextArea]
    public string mainText= "暴龙<i>（Tyrannosaurus）</i>可谓是恐龙世界中的最令人瞩目的明星选手，即使你没听过这个名字，也一定听过暴龙家族的一员猛将——霸王龙的名字吧。它们庞大的身躯、尖利的牙齿、强健的肌肉和萌萌的小前爪无一不是人们讨论的对象。";
    /// <summary>
    /// Each behaviour state has a pool of three lines; relaxTexts ends with a trailing comma, which
    /// C# array initializers allow.
    /// </summary>
    [Tooltip("攻击动画时候")] public string[] attackTexts = {
        "我生气了，接招吧！",
        "啊啊啊……小样看招！",
        "运气不错，午餐来了。"};
    [Tooltip("防守动画时候")] public string[] fangshouTexts = {
        "前面好像很危险，怎么办？",
        "发生了什么，太吓人了。",
        "你别过来，我好害怕。"};
    [Tooltip("警惕动画时候")] public string[] jingtiTexts = {
        "嗯，我好像闻到了危险的味道。",
        "草在动，是风还是肉食性恐龙来了?",
        "要想活命就得记得，吃饭的时候也不能放松警惕。"};
    [Tooltip("睡觉动画时候")] public string[] sleapTexts = {
        "有点累了，休息一会儿吧。",
        "吃完饭就是容易犯困呢。",
        "没有什么比打个盹更舒服的了。"};
    [Tooltip("休息动画时候")] public string[] relaxTexts = {
        "风和日丽，今天的天气真好啊。",
        "抖一抖，今天我是最帅的恐龙。",
        "啦啦啦，小风轻拂，好惬意。",};
}
