/*
 * Startup hook that shows the engine page and starts the main engine animation.
 */
using UnityEngine.UI;
using jixie;
using UnityEngine;

/// <summary>
/// 开始页面
/// </summary>
public class WLStartApp : StartApp
{
    public EngineMainUI1 mainUI1;

    public override void OnStart()
    {
        mainUI1.ShowPage();
        EngineModeManager.Instance.ModeStart();
    }
}
