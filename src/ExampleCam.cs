using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only holds references; Start and Update do nothing.
/// </summary>
public class ExampleCam : MonoBehaviour 
{
    public MouseOrbitImproved mouseOrbit;
    public List<MonoBehaviour> ImageEffectsList = new List<MonoBehaviour>();

    // Use this for initialization
    void Start () 
	{
		
	}

    // Update is called once per frame
    void Update()
    {

    }
}
