/*
 * Turns its object each frame to face the target's position, but only while a target is set.
 */
using System;

using UnityEngine;

namespace DRASALOR.App
{
    [Obsolete]
	public class LookAtTarget:MonoBehaviour
	{
		public Transform target;

		void Update()
		{
			if(target)
    			transform.LookAt(target.position);
		}
	}
}
