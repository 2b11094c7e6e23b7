using System;

namespace DRASALOR.App
{
    /// <summary>
    /// 主面板一页文字：title, detail and whether the point marker shows
    /// </summary>
    [Serializable]
    public class TextData
    {
        public string titleTxt;
        public string detailTxt;
        public bool isPoint;
    }
}
