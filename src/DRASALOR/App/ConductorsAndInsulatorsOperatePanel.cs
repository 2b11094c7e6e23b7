/*
 * Shows one label group of the operate panel at a time: each Show method calls HideAll first and
 * then activates its own group. In App mode, ShowCaoZuo also activates each caozuodaoti entry.
 * HideDaoTi hides one of those entries while the item with the same name is dragged, and
 * ShowAllDaoTi brings it back. Closing the panel resets it through InitPanel, and OnStart leaves
 * it inactive.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class ConductorsAndInsulatorsOperatePanel : PhysicsUIBase
    {
        [Foldout("标签", true)]
        public GameObject daoti;
        public GameObject jueyuanti;
        public GameObject zhuanhuan;

        public GameObject caozuo;
        public GameObject[] caozuodaoti;

        public void ShowDaoTi()
        {
            HideAll();
            SetObjActive(daoti, true);
        }

        public void ShowJueYuanTi()
        {
            HideAll();
            SetObjActive(jueyuanti, true);
        }

        public void ShowZhuanHuan()
        {
            HideAll();
            SetObjActive(zhuanhuan, true);
        }

        public void ShowCaoZuo()
        {
            HideAll();
            SetObjActive(caozuo, true);
            SetObjsActive(caozuodaoti, true);
        }

        /// <summary>
        /// The caozuodaoti entries keep their own active state here; InitPanel and ShowCaoZuo set
        /// them active again.
        /// </summary>
        public void HideAll()
        {
            SetObjActive(daoti, false);
            SetObjActive(jueyuanti, false);
            SetObjActive(zhuanhuan, false);
            SetObjActive(caozuo, false);
        }

        public void ShowAllDaoTi()
        {
            SetObjsActive(caozuodaoti, true);
        }

        /// <summary>
        /// The name comes from the trigger that started the drag. Null entries are skipped, and
        /// every entry with that name is hidden.
        /// </summary>
        public void HideDaoTi(string name)
        {
            if (!caozuodaoti.IsNullOrEmpty())
            {
                for (int i = 0; i < caozuodaoti.Length; i++)
                {
                    if (caozuodaoti[i] && caozuodaoti[i].name == name)
                    {
                        caozuodaoti[i].SetActive(false);
                    }
                }
            }
        }

        public override void InitPanel(params object[] objs)
        {
            SetObjsActive(caozuodaoti, true);
            HideAll();
        }

        public override void ClosePanel(params object[] objs)
        {
            // Resetting before the base close means the next open starts with every label group
            // hidden.
            InitPanel();
            base.ClosePanel(objs);
        }

        protected override void OnStart()
        {
            SetActive(false);
        }
    }
}
