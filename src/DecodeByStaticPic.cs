using UnityEngine;
using UnityEngine.UI;

public class DecodeByStaticPic : MonoBehaviour
{
    public Texture2D targetTex;
    public Text resultText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// targetTex and resultText must be set; the decoded text is shown as returned.
    /// </summary>
    public void Decode()
    {
        string result = QRCodeDecodeController.DecodeByStaticPic(targetTex);
        resultText.text = result;
    }
}
