/*
 * Public static values shared across the program: two unit codes as strings, member-type ids and a
 * category code.
 */
using System;

public class InterfaceFiled {
    public static String unit_day="10";
    public static String unit_week="20";

    /// <summary>
    /// Each id starts at -1 and, being a mutable static, can be reassigned from anywhere.
    /// </summary>
    public static int memTypeId_kepu = -1;
    public static int memTypeId_czwl = -1;
    public static int memTypeId_czwl2year = -1;
    public static int memTypeId_czwl3year = -1;
    public static int memTypeId_czhx = -1;
    public static int memTypeId_czsw = -1;
    public static int memTypeId_czdl = -1;
    //理化生科普
    public static int czwuliCategoryCode = 4;
}
