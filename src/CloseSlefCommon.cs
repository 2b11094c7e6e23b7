/*
 * UI-callable helpers for leaving the current scene. closeSelf and closeCardBookSelf set a static
 * flag on ARLibOpenResource and start loading ARLibResourceOpen asynchronously. closeChunfenDemo
 * unloads one named scene and calls back into a scene manager object, and closeEndScene unloads
 * the last two loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 通用的关闭以后场景的方法
/// </summary>
public class CloseSlefCommon : MonoBehaviour
{
    /// <summary>
    /// 关闭以后场景
    /// </summary>
    public void closeSelf()
    {
        // The flag is set before the asynchronous load starts, so it is already true when the
        // loaded scene's code first runs.
        ARLibOpenResource.needClose = true;
        SceneManager.LoadSceneAsync("ARLibResourceOpen");
    }

    public void closeChunfenDemo()
    {
        SceneManager.UnloadScene("drasalor_chunfen");
        GameObject arbookinfoGameObject = GameObject.Find("bookdemoSceneManager");
        // GameObject.Find returns null when no active object has this name, and the callback is
        // then skipped.
        if (arbookinfoGameObject != null)
        {
            arbookinfoGameObject.GetComponent<TushuPeiTaoDemo>().chunfenback();
        }
    }

    public void closeCardBookSelf()
    {
        ARLibOpenResource.needClose = true;
        SceneManager.LoadSceneAsync("ARLibResourceOpen");
    }

    public void closeEndScene()
    {
        // This needs at least two loaded scenes, because sceneCount - 2 must be a valid index for
        // GetSceneAt.
        Scene endScene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
        Scene scene2 = SceneManager.GetSceneAt(SceneManager.sceneCount-2);
        Debug.Log(endScene.name);
        Debug.Log(scene2.name);

        SceneManager.UnloadScene(scene2);
        SceneManager.UnloadScene(endScene);
    }
}
