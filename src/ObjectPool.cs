/*
 * Reuses spawned copies of template objects: GetObj hands out an idle copy from the template's
 * list or instantiates a new one, parents and places it, and starts a two-step local move tween;
 * RecycleObj deactivates a copy and files it back under its template. Templates links each clone
 * to its template so recycling finds the right list, and curT holds the latest started tween.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ZENNOTIA;
public class ObjectPool : MonoBehaviour
{

    /// <summary>
    /// 单例
    /// </summary>
    private static ObjectPool instance;
    /// <summary>
    /// Template to idle, inactive copies; a list is created only by RecycleObj.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> Pool;
    /// <summary>
    /// Each entry maps a template to itself, as GetObj stores it.
    /// </summary>
    private Dictionary<GameObject, GameObject> Prefabs;
    private Dictionary<GameObject, GameObject> Templates;

    private Tweener curT;
    /// <summary>
    /// 构造方法
    /// </summary>
    private ObjectPool()
    {
        Pool = new Dictionary<GameObject, List<GameObject>>();
        Prefabs = new Dictionary<GameObject, GameObject>();
        Templates = new Dictionary<GameObject, GameObject>();
    }
    public static ObjectPool GetInstance()
    {
        // Casting to object compares the reference itself rather than using Unity's overloaded
        // null check.
        if ((object)instance == null)
        {
            instance = new ObjectPool();
        }
        return instance;
    }
    /// <summary>
    /// 初始化对象池数据
    /// </summary>
    public void InitData()
    {
        if (Pool.Count < 1)
        {
            for (int i = 0; i < 10; i++)
            {
               
            }
        }
        
    }
    /// <summary>
    /// 获取对象
    /// </summary>
    /// <returns>对象</returns>
    public GameObject GetObj(string objName, Vector3 tras, bool isPlay, GameObject game_Prent,GameObject Buttll)
    {
        GameObject result = null;
        if (Pool.ContainsKey(Buttll))
        {
            if (Pool[Buttll].Count > 0)
            {
                // Takes the first idle copy; a pooled copy keeps whatever scale it had and is not
                // rescaled.
                result = Pool[Buttll][0];
                result.SetActive(true);
                Pool[Buttll].Remove(result);
                result.transform.SetParent(game_Prent.transform);
                result.transform.position = tras;
                if (isPlay)
                {
                    // Moves to an intermediate local point over 0.3 s, then to the final one over
                    // another 0.3 s, replacing curT with the second tween when it starts.
                    curT = result.transform.DOLocalMove(new Vector3(-0.38f, 0.16f, -0.8f), 0.3f, false).OnComplete(delegate
                    {
                        curT = result.transform.DOLocalMove(new Vector3(-0.29f, 0.12f, -0.8f), 0.3f, false);
                    });
                }
                else
                {
                    curT = result.transform.DOLocalMove(new Vector3(-0.36f, 0.16f, -1), 0.3f, false).OnComplete(delegate
                    {
                        curT = result.transform.DOLocalMove(new Vector3(-0.29f, 0.12f, -1), 0.3f, false);
                    });
                }
                return result;
            }
        }

        GameObject prefab = null;
        if (Prefabs.ContainsKey(Buttll))
        {
            prefab = Prefabs[Buttll];
        }
        else
        {
            prefab = Buttll;
            Prefabs.Add(Buttll, prefab);
        }

        // Scale relative to a parent x-scale of 0.5: parent 0.5 gives r = 0.8, parent 1 gives r =
        // 1.6; it is written to the template before cloning, so the clone inherits it.
        var rt = game_Prent.transform.localScale.x / 0.5f;
        var r = 0.8f * rt;
        prefab.transform.localScale = new Vector3(r, r, r);
        result = GameObject.Instantiate(prefab);
        // Recorded so RecycleObj files this clone under Buttll rather than under itself.
        Templates[result] = Buttll;
        result.name = objName;
        result.transform.SetParent(game_Prent.transform);
        result.transform.position = tras;
        if (isPlay)
        {
            curT = result.transform.DOLocalMove(new Vector3(-0.38f, 0.16f, -0.8f), 0.3f, false).OnComplete(delegate
            {
                curT = result.transform.DOLocalMove(new Vector3(-0.29f, 0.12f, -0.8f), 0.3f, false);
            });
        }
        else
        {
            curT = result.transform.DOLocalMove(new Vector3(-0.36f, 0.16f, -1), 0.3f, false).OnComplete(delegate
            {
                curT = result.transform.DOLocalMove(new Vector3(-0.29f, 0.12f, -1), 0.3f, false);
            });
        }
        return result;
    }
    public Tweener curTweener()
    {
        return curT;
    }
    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="Obj"></param>
    public void RecycleObj(GameObject Obj)
    {
        Obj.SetActive(false);
        // Objects not created by GetObj become their own key. Recycling an object already in its
        // list adds it again.
        GameObject key = Templates.ContainsKey(Obj) ? Templates[Obj] : Obj;
        if (Pool.ContainsKey(key))
        {
            Pool[key].Add(Obj);
        }
        else
        {
            Debug.LogError("走到这了吗？");
            Pool.Add(key, new List<GameObject>() { Obj });
        }
    }
}
