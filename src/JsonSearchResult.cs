/*
 * Response wrapper carrying a SearchResultBean as data, with a status and message.
 */
using UnityEngine;

public class JsonSearchResult
{
    public string status;
    public string msg;
    public SearchResultBean data;
}
