using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only one object per name is kept. The static list survives scene loads.
/// </summary>
public class DoNotDestroyOnLoad_perName : MonoBehaviour {

    //以自身名字来判断是否唯一
    void Awake()
    {
        // A name already registered means another copy persists, so this one is removed.
        if (list.Contains(this.name))
        {
            Destroy(this.gameObject);
        }

    }

    public static List<string> list = new List<string>();
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        list.Add(this.name);
    }

    // Update is called once per frame
    void Update()
    {

    }


}
