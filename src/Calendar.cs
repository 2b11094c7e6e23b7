using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Date picker of the user centre's birthday field. Its cells show CalendarData's 42 days of the
/// shown month, and picking a day raises onDayClick with it. Its title (up) steps out to the 12
/// months of the year and then to 12 years, where a cell steps back in to that month or year;
/// last and next move the page by a month, a year or 12 years.
/// </summary>
public class Calendar : MonoBehaviour
{
    [Serializable]
    public class DayClickEvent : UnityEvent<DateTime> { }

    public DayClickEvent onDayClick = new DayClickEvent();
    public Text title;
    public Button[] cells;

    readonly CalendarData data = new CalendarData();
    DateTime shown = DateTime.Today;
    // 0 shows days, 1 months, 2 years.
    int level;
    List<DateTime> dates;

    void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            int cell = i;
            cells[i].onClick.AddListener(() => pick(dates[cell]));
        }
        show();
    }

    public void clickDay(DateTime day)
    {
        onDayClick.Invoke(day.Date);
    }

    public void up()
    {
        level = Math.Min(level + 1, 2);
        show();
    }

    public void last()
    {
        move(-1);
    }

    public void next()
    {
        move(1);
    }

    void move(int step)
    {
        shown = level == 0 ? shown.AddMonths(step) : shown.AddYears(level == 1 ? step : 12 * step);
        show();
    }

    void pick(DateTime date)
    {
        if (level == 0)
        {
            clickDay(date);
            return;
        }
        shown = date;
        level--;
        show();
    }

    void show()
    {
        dates = level == 0 ? data.Days(shown) : level == 1 ? data.Months(shown) : data.Years(shown);
        title.text = level == 0 ? shown.Year + "年" + shown.Month + "月" : level == 1 ? shown.Year + "年" : dates[0].Year + "-" + dates[dates.Count - 1].Year;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].gameObject.SetActive(i < dates.Count);
            if (i < dates.Count)
            {
                cells[i].GetComponentInChildren<Text>().text = (level == 0 ? dates[i].Day : level == 1 ? dates[i].Month : dates[i].Year) + "";
            }
        }
    }
}
