/*
 * Gives the ZhuzhuangManager behaviour a static Instance, set by the first one to wake.
 */
namespace ZENNOTIA {
    using UnityEngine;
    using UnityEngine.UI;

    public class LGSCZuzhuang : ZhuzhuangManager
    {
        public static LGSCZuzhuang Instance;

        void Awake() {
            if (Instance == null) Instance = this;
        }
    }
}
