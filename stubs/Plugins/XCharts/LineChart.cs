// Stand-in for the XCharts asset's XCharts.LineChart, Series and Serie (plugin stand-in): the chart
// holds its series settings and draws nothing. A new line chart has one line serie, as the
// component's default setup gives it.
using System.Collections.Generic;
using UnityEngine;

namespace XCharts
{
    public class Serie
    {
        public bool show = true;
    }

    public class Series
    {
        readonly List<Serie> m_Series = new List<Serie>();

        public List<Serie> list => m_Series;

        public Serie GetSerie(int index)
        {
            return index >= 0 && index < m_Series.Count ? m_Series[index] : null;
        }
    }

    public class BaseChart : MonoBehaviour
    {
        public Series series { get; } = new Series();
    }

    public class LineChart : BaseChart
    {
        public LineChart()
        {
            series.list.Add(new Serie());
        }
    }
}
