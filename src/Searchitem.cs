/*
 * A keyword chip that keeps the full word in content but shows at most 6 characters plus "...",
 * e.g. "abcdefgh" shows "abcdef...".
 */
using UnityEngine;
using UnityEngine.UI;

public class Searchitem : MonoBehaviour
{
    public Text text;
    public string content;
    public Button btn;
    // Use this for initialization
    void Start()
    {

    }

    public void init(string keyword)
    {
        content = keyword;
        if (keyword.Length>6)
        {
            keyword = keyword.Substring(0, 6) + "...";
        }
        text.text = keyword;

    }
}
