/*
 * Copies tran's world position onto its own object each frame while tran is set.
 */
using System;

using UnityEngine;

namespace DRASALOR.App
{
    [Obsolete]
	public class PosFollow : MonoBehaviour
	{
		public Transform tran;

		void Update()
		{
			if (tran)
			{
    			transform.position = tran.position;
			}
		}
	}
}
