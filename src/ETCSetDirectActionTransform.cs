using UnityEngine;


[AddComponentMenu("EasyTouch Controls/Set Direct Action Transform ")]
public class ETCSetDirectActionTransform : MonoBehaviour {
	/// <summary>
	/// Either name may be left empty; a given name is bound to this transform, so both axes can
	/// drive the same transform.
	/// </summary>
	public string axisName1; //the axis name to auto affect this transform
    public string axisName2;
	// Use this for initialization
	void Start () {
        if (!string.IsNullOrEmpty(axisName1))
        {
            ETCInput.SetAxisDirecTransform(axisName1, this.transform);
        }

        if (!string.IsNullOrEmpty(axisName2))
        {
            ETCInput.SetAxisDirecTransform(axisName2, this.transform);
        }
    }
}
