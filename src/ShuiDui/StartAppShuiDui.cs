/*
 * Startup hook that shows the main UI page, then initialises the water model.
 */
using UnityEngine;
using ZENNOTIA;
namespace ShuiDui
{
public class StartAppShuiDui : StartApp
{
    public MainUIShuidui MainUI;//UI界面管理
    public override void OnStart()
    {
        MainUI.ShowPage();
        ModelManagerShuiDui.Instance.ModelInitialize();
    }
}
}
