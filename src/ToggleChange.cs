/*
 * Shows which of five tabs is selected: the chosen tab's text is disabled and its underline shown,
 * and the other four get the reverse. Reselecting the current tab does nothing. On the main page,
 * each change is forwarded to FirstSceneManager as changeTopTab with the new index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChange : MonoBehaviour {

    public Text Tab1Text, Tab2Text,Tab3Text, Tab4Text, Tab5Text;

    public GameObject Tab1Line, Tab2Line, Tab3Line, Tab4Line, Tab5Line;

    /// <summary>
    /// Starts at 0, so a first call with 0 returns at once and the scene's starting look must
    /// already match tab 0.
    /// </summary>
    private int curSelect =0;

    public bool mainPage;

    // Use this for initialization
    void Start () {
	
	}

    //0，科学 1，数学 2，语文 3，英语 4，套课
    public void TabChange(int selectRight)
    {
        if (curSelect == selectRight)
        {
            return;
        }

        curSelect = selectRight;
        // Indexes outside 0 to 4 match no case: curSelect still changes and the message is still
        // sent, but no visuals change.
        switch (curSelect)
        {
            case 0:
                Tab1Text.enabled = false;
                Tab2Text.enabled = true;
                Tab3Text.enabled = true;
                Tab4Text.enabled = true;
                Tab5Text.enabled = true;
                Tab1Line.SetActive(true);
                Tab2Line.SetActive(false);
                Tab3Line.SetActive(false);
                Tab4Line.SetActive(false);
                Tab5Line.SetActive(false);
                break;
            case 1:
                Tab1Text.enabled = true;
                Tab2Text.enabled = false;
                Tab3Text.enabled = true;
                Tab4Text.enabled = true;
                Tab5Text.enabled = true;
                Tab1Line.SetActive(false);
                Tab2Line.SetActive(true);
                Tab3Line.SetActive(false);
                Tab4Line.SetActive(false);
                Tab5Line.SetActive(false);
                break;
            case 2:
                Tab1Text.enabled = true;
                Tab2Text.enabled = true;
                Tab4Text.enabled = true;
                Tab3Text.enabled = false;
                Tab5Text.enabled = true;
                Tab1Line.SetActive(false);
                Tab2Line.SetActive(false);
                Tab3Line.SetActive(true);
                Tab4Line.SetActive(false);
                Tab5Line.SetActive(false);
                break;
            case 3:
                Tab1Text.enabled = true;
                Tab2Text.enabled = true;
                Tab3Text.enabled = true;
                Tab4Text.enabled = false;
                Tab5Text.enabled = true;
                Tab1Line.SetActive(false);
                Tab2Line.SetActive(false);
                Tab3Line.SetActive(false);
                Tab4Line.SetActive(true);
                Tab5Line.SetActive(false);
                break;
            case 4:
                Tab1Text.enabled = true;
                Tab2Text.enabled = true;
                Tab3Text.enabled = true;
                Tab4Text.enabled = true;
                Tab5Text.enabled = false;

                Tab1Line.SetActive(false);
                Tab2Line.SetActive(false);
                Tab3Line.SetActive(false);
                Tab4Line.SetActive(false);
                Tab5Line.SetActive(true);
                break;
        }
        if (mainPage)
        {
            // The object is looked up by name on each change; if none is found, nothing is sent.
            GameObject first = GameObject.Find("FirstSceneManager");
            if (first != null)
            {
                // DontRequireReceiver avoids an error when no script on that object has a
                // changeTopTab method.
                first.SendMessage("changeTopTab", curSelect, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
