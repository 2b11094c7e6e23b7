/*
 * Shows at most one object from the array at a time, chosen by index, or hides them all.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EngineTagsManager : MonoBehaviour
{
    public GameObject[] index;

    /// <summary>
    /// An index outside the array range hides every object.
    /// </summary>
    public void showTags(int _index)
    {
        for (int i = 0; i < index.Length; i++)
        {
            if (i == _index)
            {
                index[i].SetActive(true);
                
            }
            else
            {
                index[i].SetActive(false);
            }
        }

    }

    public void HideTags()
    {
        for (int i = 0; i < index.Length; i++)
        {

            index[i].SetActive(false);
        }
    }
    void Update()
    {
      

    }
}
