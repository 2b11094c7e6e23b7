/*
 * On deselect, if xiaohuaScript reports food still animating, this object snaps back to its Start
 * position and an eating tip is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public partial class foodOndeselectListener : MonoBehaviour
{
	public Transform chouti;
	public Transform imageTarget;
	public drasalor_xiaohuaController xiaohuaScript;
	private Vector3 orginalPosition;

	void Start()
	{
		// Local position captured at Start that onDeselect restores.
		orginalPosition = transform.localPosition;
	}

	public void onDeselect()
	{
		if (xiaohuaScript.isFoodAnimating())
		{
			transform.localPosition = orginalPosition;
			xiaohuaScript.eatingTipToast();
		}
	}
}
