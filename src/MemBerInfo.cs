/*
 * Holds membership state for each subject as a flag and an end time. Only two subjects also carry
 * a start time and a product id list. All times are kept as strings, not parsed dates.
 */
using System.Collections.Generic;

public class MemBerInfo
{
    public List<int> kepuMemberProductIds;

    public List<int> czwlMemberProductIds;
    public bool kepuhuiyuan;

    public string kepuEndTime;
    public string kepuStartTime;


    public bool chuzhongwulihuiyuan;

    public string chuzhongwuliEndTime;
    public string chuzhongwuliStartTime;

    public bool chuzhonghuaxuehuiyuan;

    public string chuzhonghuaxueEndTime;

    public bool chuzhongshengwuhuiyuan;

    public string chuzhongshengwuEndTime;

    public bool chuzhongdilihuiyuan;

    public string chuzhongdiliEndTime;
}
