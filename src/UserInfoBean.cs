/*
 * User account data with profile fields and balances and dates that are kept separately for iOS
 * and Android.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInfoBean
{

    public int id;
    public string username;
    public string password;
    /// <summary>
    /// Coin balances are kept per platform, in coinsAndroid and coinsIos.
    /// </summary>
    public int coinsAndroid;

    public int coinsIos;

    /// <summary>
    /// End dates are typed object, while most start dates are strings, so each end date can hold a
    /// value of any type.
    /// </summary>
    public object memberEnddateIos;
    public string memberStartdateIos;

    public object memberEnddateAndroid;
    public string memberStartdateAndroid;

    public object czwlEnddateIos;

    public string czwlStartdateIos;

    public object czwlEnddateAndroid;

    public string czwlStartdateAndroid;

    public object czhxEnddateIos;

    public object czhxEnddateAndroid;

    public object czswEnddateIos;

    public object czswEnddateAndroid;

    public object czdlEnddateIos;

    public object czdlEnddateAndroid;

    /// <summary>
    /// Lists of product ids tied to the two membership kinds.
    /// </summary>
    public List<int> kepuMemberProductIds;

    public List<int> czwlMemberProductIds;

    public string aliasname;
    public string telphone;
    public object personsign;
    public string usersex;
    public object userage;
    public object areaid;
    public object areafullname;
    public object userarea;
    public string avatar;
    public int userstatus;
    public object birthday;
    public string formatedBirthday;
    public string education;
    public object createuserid;
    public object modifyuserid;
    public string createdatetime;
    public string modifydatetime;
    //科学订宝号
    public string KXnumber;
}
