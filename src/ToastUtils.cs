/*
 * Shows a short text message in a panel sized to its text and hides it two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToastUtils : MonoBehaviour
{
    public RectTransform rt;
    public Text toastText;
    public ContentSizeFitter c;
    public ContentSizeFitter c2;
    private void Start()
    {
        c = rt.GetComponent<ContentSizeFitter>();
        c2 = toastText.gameObject.GetComponent<ContentSizeFitter>();
    }

    void Update()
    {
        if (rt.gameObject.activeSelf)
        {
            adjustPosition();
        }
    }

    public void adjustPosition()
    {
        // Toggling each ContentSizeFitter off and on makes it resize again; the panel is then
        // shifted left by half its width.
        c2.enabled = false;
        c2.enabled = true;
        c.enabled = false;
        c.enabled = true;
        float width = rt.sizeDelta.x;
        rt.anchoredPosition = new Vector2(-width / 2, rt.anchoredPosition.y);
    }

    public void toast(string text)
    {
        // Cancelling the pending hide lets a new toast restart the two-second timer. The panel is
        // the text width plus 100, e.g. text 300 wide gives a 400-wide panel at x = -200.
        CancelInvoke(nameof(hideToast));
        toastText.text = text;
        float width = toastText.gameObject.GetComponent<RectTransform>().sizeDelta.x;
        rt.sizeDelta = new Vector2(width+100, rt.sizeDelta.y);
        rt.anchoredPosition = new Vector2(-rt.sizeDelta.x / 2, rt.anchoredPosition.y);
        rt.gameObject.SetActive(true);
        Invoke(nameof(hideToast), 2f);
    }

    void hideToast()
    {
        toastText.text = "";
        rt.gameObject.SetActive(false);
    }
}
