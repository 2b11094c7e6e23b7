using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 课程文字数据：the texts of one lesson, filled in the scene; the panels read them through
    /// Instance.
    /// </summary>
    public class PhysicsTextData : MgrSingletonBase<PhysicsTextData>
    {
        public string HeadStr = "";
        public string TitleStr = "";
        public string SummaryHeadStr = "";
        public string SummaryStr = "";
        public string EmptyStr = "";

        public TextData[] IntroduceStrArr = new TextData[0];
        public TextData[] ConceptStrArr = new TextData[0];
        public TextData[] AppStrArr = new TextData[0];
        public TextData[] ExtendStrArr = new TextData[0];

        /// <summary>
        /// 主面板按钮文字（介绍、概念、应用）
        /// </summary>
        public string[] MainBtnArr = new string[0];
        public string[] OtherTxtArr = new string[0];
        public string[] TagDetailTxtArr = new string[0];
        public string[] TitleDetailTxtArr = new string[0];
        /// <summary>
        /// 实验报告条目
        /// </summary>
        public string[] ShowStrArr = new string[0];
    }
}
