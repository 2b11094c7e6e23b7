/*
 * Wraps a list of file names in a serializable class so that Unity serialization can handle it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EasyarFileNameBean
{
    public List<string> names;
}
