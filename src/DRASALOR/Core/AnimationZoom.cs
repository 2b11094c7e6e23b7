/*
 * Sets the object's local scale to one minus the ease driver's per-axis progress vector on every
 * update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    public class AnimationZoom : AnimationTemplate
    {
        protected override bool AnimUpdate(float time)
        {
            if (m_EaseDrive == null)
                m_EaseDrive = new EaseAnimationDrive(1, 0, 1, easetype);

            Transform.localScale = Vector3.one - m_EaseDrive.GetProgressForVector3(time);
            return true;
        }
    }
}
