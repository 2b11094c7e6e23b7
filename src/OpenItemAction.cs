/*
 * Static fields that carry data across scenes: a screen fills them before an additive scene load,
 * and the loaded scene reads them.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenItemAction
{

    public static bool formMain;
    //打开知识详情
    public static ZhiShiItemBean mData;

    public static string libOPenType;
    public static string faileReason;

    //打开三级主题页
    public static zhuTiBean mzhutiData;

    public static BookItemBean mBookData;

    //当前运行的AssetBundle;
    public static AssetBundle runningAS;

    //卡牌书数据列表
    public static List<BookResourceItemBean> mCardBookList;

    //  卡牌书名字
    public static string curCardBookName;
}
