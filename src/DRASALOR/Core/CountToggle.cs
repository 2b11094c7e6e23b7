using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 计数按钮："AddBtn" and "SubBtn" change Num by one (not below 0), show it in the "NumTxt"
    /// child and raise onAddHandler/onSubHandler with the new value; Init sets Num back to startNum.
    /// </summary>
    public class CountToggle : MonoBase
    {
        public UnityEvent<int> onAddHandler = new UnityEvent<int>();
        public UnityEvent<int> onSubHandler = new UnityEvent<int>();
        public int startNum;

        private int _Num;
        private bool _IsInit;
        private Text _NumTxt;

        public int Num
        {
            get { return _Num; }
            set
            {
                _Num = value < 0 ? 0 : value;
                if (_NumTxt) _NumTxt.text = _Num.ToString();
            }
        }

        public void Init()
        {
            if (!_IsInit)
            {
                _IsInit = true;
                _NumTxt = GetAssignChildT<Text>("NumTxt", false);
                Button add = GetAssignChildT<Button>("AddBtn", false);
                Button sub = GetAssignChildT<Button>("SubBtn", false);
                if (add) add.onClick.AddListener(() => { Num++; onAddHandler.Invoke(Num); });
                if (sub) sub.onClick.AddListener(() => { Num--; onSubHandler.Invoke(Num); });
            }
            Num = startNum;
        }
    }
}
