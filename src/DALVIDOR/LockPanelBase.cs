/*
 * Shared base for the lock UI panels. It binds the demo, normal, next and back buttons to virtual
 * handlers in OnEnable and removes them in OnDisable, so clicks reach subclasses only while the
 * panel is active and re-enabling does not stack listeners. Helpers show or hide the part panel
 * and the finish UI, switch pages by name, and set the next button together with the title.
 */
using System.Collections.Generic;
using DALVIDOR.Assemble.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    public class LockPanelBase : MonoBehaviour
    {
        public LockPanel[] panels;
        public Button demoBtn;
        public Button normalBtn;
        public Button nextLevelBtn;
        public Text titleTxt;
        public Button backBtn;
        public Dictionary<string, LockPanel> dicPanel = new Dictionary<string, LockPanel>();
        public AssembleUIPanel assUIPanel;
        public AssembleFinishUI finishUI;

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            demoBtn.onClick.AddListener(DomeClickEvent);
            normalBtn.onClick.AddListener(NormalClickEvent);
            nextLevelBtn.onClick.AddListener(NextStepClickEvent);
            backBtn.onClick.AddListener(BackClickEvent);
        }

        private void OnDisable()
        {
            demoBtn.onClick.RemoveListener(DomeClickEvent);
            normalBtn.onClick.RemoveListener(NormalClickEvent);
            nextLevelBtn.onClick.RemoveListener(NextStepClickEvent);
            backBtn.onClick.RemoveListener(BackClickEvent);
        }

        /// <summary>
        /// The four click handlers do nothing here; the shown subclasses override each and call
        /// base first.
        /// </summary>
        public virtual void DomeClickEvent()
        {
        }

        public virtual void NormalClickEvent()
        {
        }

        public virtual void NextStepClickEvent()
        {
        }

        public virtual void BackClickEvent()
        {
        }

        public void ShowModelPanel()
        {
            assUIPanel.Show();
        }

        public void ShowFinishUI()
        {
            finishUI.Show();
        }

        public void HideFinishUI()
        {
            finishUI.Hide();
        }

        public void HideModelPanel()
        {
            assUIPanel.Hide(null);
        }

        public void SetTitleText(string _title)
        {
            titleTxt.text = _title;
        }
        
        public virtual void ChangedDemoTestMainText(string _str)
        {
        }

        /// <summary>
        /// The label written here is read back by subclasses' NextStepClickEvent to choose the
        /// action, so label strings must match exactly.
        /// </summary>
        public void NextButtonStateChanged(bool flag, string _btnStr, string _title)
        {
            nextLevelBtn.interactable = flag;
            nextLevelBtn.transform.GetComponentInChildren<Text>().text = _btnStr;
            titleTxt.text = _title;
        }

        /// <summary>
        /// Every panel whose panelName equals the argument is shown and all others hidden; an
        /// unknown name hides them all, and duplicate names are all shown.
        /// </summary>
        public void ChangedPage(string _panelName)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].panelName == _panelName)
                {
                    panels[i].Show();
                }
                else
                {
                    panels[i].Hide();
                }
            }
        }
    }
}
