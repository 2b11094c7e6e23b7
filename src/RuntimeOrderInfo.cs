/*
 * Static order number and amount, kept as strings and shared globally.
 */
using UnityEngine;

public class RuntimeOrderInfo
{
    public static string orderNum = "";
    public static string amount = "";
}
