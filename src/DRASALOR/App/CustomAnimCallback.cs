/*
 * Forwards each call to one of several string events, passing the clip name through and skipping
 * any event left null. StartHandle, HandleI to HandleV and EndHandle each map to exactly one
 * field, so an event bound to one method never fires from another.
 */
using System;
using UnityEngine;

namespace DRASALOR.App
{
    //动画回调事件
    [Obsolete]
	[RequireComponent(typeof(Animation))]
	public class CustomAnimCallback : MonoBehaviour
	{
		/// <summary>
		/// Each of these events is raised with the string argument given to the matching method
		/// below, not with a name the component looks up itself.
		/// </summary>
		public Core.StringEvent onStartHandle;//动画开始
		public Core.StringEvent onHandleI;//自定义动画的中间过程I
		public Core.StringEvent onHandleII;//自定义动画的中间过程II
		public Core.StringEvent onHandleIII;//自定义动画的中间过程III
		public Core.StringEvent onHandleIV;//自定义动画的中间过程IV
		public Core.StringEvent onHandleV;//自定义动画的中间过程V
		public Core.StringEvent onEndHandle;//动画结束

		/// <summary>
		/// 动画开始
		/// </summary>
		public void StartHandle(string animName)
		{
			onStartHandle?.Invoke(animName);
		}

		/// <summary>
		/// 自定义动画的过程回调处理
		/// </summary>
		public void HandleI(string animName)
		{
            onHandleI?.Invoke(animName);
		}


		public void HandleII(string animName)
		{
            onHandleII?.Invoke(animName);
		}

		public void HandleIII(string animName)
		{
            onHandleIII?.Invoke(animName);
		}

		public void HandleIV(string animName)
		{
            onHandleIV?.Invoke(animName);
		}

		public void HandleV(string animName)
		{
            onHandleV?.Invoke(animName);
		}


		/// <summary>
		/// 动画结束
		/// </summary>
		public void EndHandle(string animName)
		{
			onEndHandle?.Invoke(animName);
		}
	}
}
