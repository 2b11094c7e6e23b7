/*
 * Builds date lists for calendar views: 42 days for a month grid, the first day of each month of a
 * year, and twelve years around a given date.
 */
using System;
using System.Collections.Generic;

public class CalendarData
{
	public List<DateTime> Days(DateTime month)
	{
		List<DateTime> list = new List<DateTime>();
		DateTime firstOfMonth = new DateTime(month.Year, month.Month, 1);
		int leadDays = (int)firstOfMonth.DayOfWeek;
		// A month that starts on Sunday still gets a full week of earlier days. For example, a
		// Wednesday start gives 3 earlier days, then 39 from the first.
		if (leadDays.Equals(0))
		{
			leadDays = 7;
		}
		for (int i = leadDays; i > 0; i--)
		{
			list.Add(firstOfMonth.AddDays(-i));
		}
		for (int j = 0; j < 42 - leadDays; j++)
		{
			list.Add(firstOfMonth.AddDays(j));
		}
		return list;
	}

	public List<DateTime> Months(DateTime year)
	{
		List<DateTime> list = new List<DateTime>();
		DateTime firstOfYear = new DateTime(year.Year, 1, 1);
		list.Add(firstOfYear);
		for (int i = 1; i < 12; i++)
		{
			list.Add(firstOfYear.AddMonths(i));
		}
		return list;
	}

	public List<DateTime> Years(DateTime year)
	{
		List<DateTime> list = new List<DateTime>();
		for (int i = 5; i > 0; i--)
		{
			list.Add(year.AddYears(-i));
		}
		for (int j = 0; j < 7; j++)
		{
			list.Add(year.AddYears(j));
		}
		return list;
	}
}
