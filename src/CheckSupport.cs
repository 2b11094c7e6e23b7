/*
 * Does nothing when attached, since its Awake method is empty.
 */
using UnityEngine;

public class CheckSupport : MonoBehaviour
{
	private void Awake()
	{
	}
}
