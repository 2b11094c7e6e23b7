/*
 * Holds one category; parseJsonObject fills only categorycode, from the JSON id, and categoryname.
 * JsonCateGoryResult wraps a list of categories with a status and message.
 */
using System.Collections.Generic;
using UnityEngine;

public class CategoryBean
{
    public int id;

    public int categorytype;
    public string categoryname;
    public int categorycode;
    public int status;

    public void parseJsonObject(JSONObject data)
    {
        categorycode = (int) data["id"].i;
        categoryname = data["name"].str;
    }
}

public class JsonCateGoryResult
{
    public string status;
    public string msg;
    public List<CategoryBean> data;
}
