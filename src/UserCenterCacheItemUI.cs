/*
 * One row of the cache list: it shows an item's title and the size on disk of its cached file, and
 * keeps that file's name so the row can be deleted later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserCenterCacheItemUI : MonoBehaviour
{

    public Text titleText;
    public Toggle check;
    public Text sizeText;

    private string dirname;
    // Use this for initialization
    void Start()
    {

    }
    public void init(ZhiShiItemBean sceneName)
    {
        titleText.text = sceneName.title;
        // The file name is taken from the Android resource URL on every platform. getDirName later
        // hands it to the cache deletion in UserCenterController.
        string name = PublicFunction.getUrlNameWithExt(sceneName.resourcefileAndroid);
        dirname = name;
        System.IO.FileInfo file = new System.IO.FileInfo(System.IO.Path.Combine(AppSetting.getZhishiCacheRootPathNew(), dirname));
        long length = file.Length;
        sizeText.text = PublicFunction.GetSize(length);
    }
    public string getDirName()
    {
        return dirname;
    }
}
