using System;
using UnityEngine;

/// <summary>
/// 元素周期表的分页 (PeriodicTableController): each child is one page; pageTo shows that page alone
/// and reports it through OnPageChanged, which moves the page markers.
/// </summary>
public class PeriodicTablePageView : MonoBehaviour
{
    public Action<int> OnPageChanged;

    public void pageTo(int index)
    {
        if (index < 0 || index >= transform.childCount)
        {
            return;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }
        if (OnPageChanged != null)
        {
            OnPageChanged(index);
        }
    }
}
