using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    public class VinciMilemeterController : VinciCharacterBase
    {
        /// <summary>
        /// Click the image operation.
        /// </summary>
        protected override void ClickOperate()
        {
            //Kill all DoTween.
            DOTween.KillAll();

            base.ClickOperate();

            // Holds the current local x as the end point of the slide-in tween.
            float oriX = this.transform.localPosition.x;
            SetLocalRotate(new Vector3(0, m_OpenAnimRotateY, 0));
            // Shifts the model left by m_OpenAnimStartPos so the tween can slide it back; with x 1
            // and offset 0.5 it starts at 0.5 and ends at 1.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x - m_OpenAnimStartPos, this.transform.localPosition.y,
                this.transform.localPosition.z);
            SetScale(m_OriginalScale);
            // Negative speed plays the move clip in reverse while the model slides in.
            PlayAnim("move", -m_OpenAnimAnimSpeed, PlayMode.StopSameLayer);
            transform.DOLocalMoveX(oriX, m_OpenAnimMoveDuration).SetEase(Ease.Linear).OnComplete(() =>
            {
                //The animation is paused.
                SetPinchActive(true);
                // Freezing the clip at speed 0 holds the pose once the slide ends, before the
                // start message enables clicking.
                SetAnimSpeed("move", 0);
                //Send a message to set it to be clickable.
                SendMsg(LegacyMsgId.GetDetailMsgId((int)LessonName.SoundswapMachineGunOperate,
                    LegacyMsgType.Start));
            });
        }

        /// <summary>
        /// Move the model.
        /// </summary>
        /// <param name="pos"></param>
        protected override void Move(Vector2 pos)
        {
            
            if (m_IsCanMove)
            {
                MoveController(pos);
                // Negative speed plays the move clip in reverse during every joystick move,
                // matching the slide-in.
                PlayAnim("move", -m_MoveAnimSpeed, PlayMode.StopSameLayer);
            }
        }
    }
}
