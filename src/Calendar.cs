using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Date picker of the user centre's birthday field: picking a day raises onDayClick with it.
/// </summary>
public class Calendar : MonoBehaviour
{
    [Serializable]
    public class DayClickEvent : UnityEvent<DateTime> { }

    public DayClickEvent onDayClick = new DayClickEvent();

    public void clickDay(DateTime day)
    {
        onDayClick.Invoke(day.Date);
    }
}
