/*
 * Runs a four-slot placement exercise. Show picks a key, and switching one of four toggles on
 * records that toggle under the key and paints the slot's mesh with the key's material. _Dict is
 * the shared state, and _Current is the key every toggle handler acts on. Each handler checks its
 * slot against the key and opens the tip panel with 0 (wrong slot), 1 (complete and correct) or 2
 * (not yet complete). A complete, correct set also sends message 6078. InitPanel clears toggles,
 * records, materials and the background scale so the exercise can start over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class NuclearEnergyOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// There are four slots. wei1 and wei2 accept the key "zhong" or "zhi", wei3 accepts only
        /// "he" and wei4 accepts only "dian", as checked in the handlers wired up in OnStart.
        /// </summary>
        [Foldout("OperatePanel", true)]
        public CToggle wei1; public CToggle wei2; public CToggle wei3; public CToggle wei4;
        /// <summary>
        /// Neutral material that goes back on a slot's mesh when its toggle turns off or the panel
        /// is reset.
        /// </summary>
        public Material mwhite;
        /// <summary>
        /// posN is the mesh painted by weiN's handler.
        /// </summary>
        public MeshRenderer pos1; public MeshRenderer pos2; public MeshRenderer pos3; public MeshRenderer pos4;
        private Transform _Btn1Bg;


        [System.Serializable] public class StringAndMat : SerializableDictionary<string, Material> { }
        /// <summary>
        /// Material per key; a handler reads mat[_Current] when its toggle turns on.
        /// </summary>
        [SerializeField] public StringAndMat mat = new StringAndMat();

        /// <summary>
        /// Key that the toggle handlers record into; it starts at "he" and InitPanel puts it back
        /// there.
        /// </summary>
        private string _Current = "he";

        /// <summary>
        /// Maps each key to the toggle last switched on for it, or to null. All four keys must
        /// exist before IsSuccess reads them, because a Dictionary indexer read throws on a missing
        /// key; OnStart and InitPanel add them.
        /// </summary>
        private Dictionary<string, CToggle> _Dict = new Dictionary<string, CToggle>(4);
        /// <summary>
        /// Makes str the active key. It enables only the toggle already recorded under that key and
        /// disables toggles stored under other keys; null entries are skipped through Unity's null
        /// check. The background then grows from zero to full scale over 0.4 s with OutBack, after
        /// any running scale tween is killed so two tweens don't drive it at once.
        /// </summary>
        public void Show(string str)
        {
            _Current = str;
            _Dict.ForEach((key, cToggle) =>
            {
                if (cToggle)
                {
                    if (key == _Current)
                    {
                        cToggle.SetEnable();
                    }
                    else
                    {
                        cToggle.SetDisable();
                    }
                }
            });
            DOKill(_Btn1Bg, false);
            SetScale(_Btn1Bg, Vector3.zero);
            DOScale(_Btn1Bg, 1f, 0.4f).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Shrinks the background to zero over 0.4 s with InBack, stopping any opening tween first.
        /// </summary>
        public void Hide()
        {
            DOKill(_Btn1Bg, false);
            DOScale(_Btn1Bg, 0f, 0.4f).SetEase(Ease.InBack);
        }

        /// <summary>
        /// Fades the canvas group from 0 to 1 over m_OpenDuration. Raycasts stay blocked until the
        /// fade completes, so the toggles can't be clicked mid-fade. Killing without completion
        /// first keeps an earlier fade's OnComplete from running.
        /// </summary>
        public override void OpenPanel(params object[] objs)
        {
            SetActive(true);

            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill(false);
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = false;
                m_CanvasGroup.DOFade(1f, m_OpenDuration).OnComplete(() =>
               {
                   m_CanvasGroup.blocksRaycasts = true;
               });
            }
        }

        /// <summary>
        /// Prepares a fresh attempt: all toggles through Init(false), the key back to "he", every
        /// record null, all four meshes white, and the background at full scale with no tween
        /// running.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            if (wei1)
            {
                wei1.Init(false);
            }

            if (wei2)
            {
                wei2.Init(false);
            }

            if (wei3)
            {
                wei3.Init(false);
            }

            if (wei4)
            {
                wei4.Init(false);
            }

            _Current = "he";
            _Dict["zhong"] = null;
            _Dict["zhi"] = null;
            _Dict["dian"] = null;
            _Dict["he"] = null;

            SetSharedMaterial(pos1, mwhite);
            SetSharedMaterial(pos2, mwhite);
            SetSharedMaterial(pos3, mwhite);
            SetSharedMaterial(pos4, mwhite);

            DOKill(_Btn1Bg, false);
            SetScale(_Btn1Bg, Vector3.one);
        }

        /// <summary>
        /// Seeds the four keys, finds the "BG" child and wires one handler per toggle, then
        /// deactivates the panel until OpenPanel is called.
        /// </summary>
        protected override void OnStart()
        {
            _Dict["zhong"] = null;
            _Dict["zhi"] = null;
            _Dict["dian"] = null;
            _Dict["he"] = null;

            _Btn1Bg = GetAssignChild("BG");
            if (wei1)
            {
                // When on, records wei1 under the current key and paints pos1. A key other than
                // "zhong" or "zhi" is wrong for this slot, so tip 0 shows and the success check is
                // skipped. When off, the handler sets the entry of whatever key is current to null
                // and restores white.
                wei1.onValueChange.AddListener((b) =>
                {
                    if (b)
                    {
                        _Dict[_Current] = wei1;

                        SetSharedMaterial(pos1, mat[_Current]);

                        if (_Current != "zhong" && _Current != "zhi")
                        {
                            OpenUIView(UIPanelName.TipPanel, 0);
                            return;
                        }

                        if (IsSuccess())
                        {
                            // IsSuccess doesn't compare names for the "zhong" and "zhi" entries,
                            // so either toggle may be stored under "zhong"; this bool reports
                            // whether that toggle is the one named "zhong".
                            SendBoolMsg(6078, _Dict["zhong"].name == "zhong");
                            OpenUIView(UIPanelName.TipPanel, 1);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                    }
                    else
                    {
                        _Dict[_Current] = null;

                        SetSharedMaterial(pos1, mwhite);
                    }
                });
            }
            if (wei2)
            {
                // Same flow as wei1's handler, for pos2 and the same two keys.
                wei2.onValueChange.AddListener((b) =>
                {
                    if (b)
                    {
                        _Dict[_Current] = wei2;

                        SetSharedMaterial(pos2, mat[_Current]);

                        if (_Current != "zhong" && _Current != "zhi")
                        {
                            OpenUIView(UIPanelName.TipPanel, 0);
                            return;
                        }

                        if (IsSuccess())
                        {
                            SendBoolMsg(6078, _Dict["zhong"].name == "zhong");
                            OpenUIView(UIPanelName.TipPanel, 1);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                    }
                    else
                    {
                        _Dict[_Current] = null;

                        SetSharedMaterial(pos2, mwhite);
                    }
                });
            }
            if (wei3)
            {
                // Same flow, but only "he" is right for this slot.
                wei3.onValueChange.AddListener((b) =>
                {
                    if (b)
                    {
                        _Dict[_Current] = wei3;

                        SetSharedMaterial(pos3, mat[_Current]);

                        if (_Current != "he")
                        {
                            OpenUIView(UIPanelName.TipPanel, 0);
                            return;
                        }

                        if (IsSuccess())
                        {
                            SendBoolMsg(6078, _Dict["zhong"].name == "zhong");
                            OpenUIView(UIPanelName.TipPanel, 1);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                    }
                    else
                    {
                        _Dict[_Current] = null;

                        SetSharedMaterial(pos3, mwhite);
                    }
                });
            }

            if (wei4)
            {
                // Same flow, but only "dian" is right for this slot.
                wei4.onValueChange.AddListener((b) =>
                {
                    if (b)
                    {
                        _Dict[_Current] = wei4;

                        SetSharedMaterial(pos4, mat[_Current]);

                        if (_Current != "dian")
                        {
                            OpenUIView(UIPanelName.TipPanel, 0);
                            return;
                        }

                        if (IsSuccess())
                        {
                            SendBoolMsg(6078, _Dict["zhong"].name == "zhong");
                            OpenUIView(UIPanelName.TipPanel, 1);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                    }
                    else
                    {
                        _Dict[_Current] = null;

                        SetSharedMaterial(pos4, mwhite);
                    }
                });
            }

            SetActive(false);
        }

        /// <summary>
        /// Returns true when all four keys hold a toggle (Unity null check) and the toggles under
        /// "dian" and "he" carry those names. Example: Show("he") then wei3 on, Show("dian") then
        /// wei4 on, Show("zhi") then wei1 on, and Show("zhong") then wei2 on. This gives true only
        /// if wei3 is named "he" and wei4 "dian".
        /// </summary>
        bool IsSuccess()
        {
            return _Dict["dian"] && _Dict["zhi"] && _Dict["he"] && _Dict["zhong"] && _Dict["dian"].name == "dian" && _Dict["he"].name == "he";
        }
    }
}
