/*
 * Response wrapper carrying a VersionBean as data, with status and message strings.
 */
using UnityEngine;

public class JsonVersionResult
{
    public string status;

    public string msg;

    public VersionBean data;
}
