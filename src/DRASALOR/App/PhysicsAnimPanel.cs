/*
 * Drives a set of MeshAnim components by id: on each switch, the entry whose id matches is told to
 * play and every other entry gets PlayAnim(false). OpenPanel resets all entries through Init and
 * then plays the inspector-set animId, while ClosePanel only resets them. Messages 3012 and 3013
 * carry the id to switch to. SwitchAnimSeq and SwitchAnimBack have identical bodies, so both
 * messages behave the same unless a subclass overrides one.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class PhysicsAnimPanel : PhysicsUIBase
    {
        [Foldout("AnimPanel Params", true)]
        public int animId;
        public MeshAnim[] meshAnim;

        public override void OpenPanel(params object[] objs)
        {
            InitPanel();
            SwitchAnimSeq(animId);
        }

        public override void ClosePanel(params object[] objs)
        {
            InitPanel();
        }

        public override void InitPanel(params object[] objs)
        {
            // A null or empty array makes this a no-op, as in every loop here.
            if(!meshAnim.IsNullOrEmpty())
            {
                for (int i = 0; i < meshAnim.Length; i++)
                {
                    meshAnim[i].Init();
                }
            }
        }

        protected override void OnAwake()
        {
            IsFixed = true;
            BindAndRegist(new ushort[] { 3012, 3013 });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case 3012:
                    // Messages with these ids that are not MsgInt are ignored.
                    if (msg as MsgInt != null)
                        SwitchAnimSeq((msg as MsgInt).Value);
                    break;
                case 3013:
                    if (msg as MsgInt != null)
                        SwitchAnimBack((msg as MsgInt).Value);
                    break;
            }
        }

        #region Private Methods

        protected override void Start()
        {
            if (!meshAnim.IsNullOrEmpty())
            {
                for (int i = 0; i < meshAnim.Length; i++)
                {
                    // Forwards Unity's Start to each MeshAnim.
                    meshAnim[i].OnStart();
                }
            }
        }

        protected virtual void SwitchAnimSeq(int animId)
        {
            if (!meshAnim.IsNullOrEmpty())
            {
                for (int i = 0; i < meshAnim.Length; i++)
                {
                    // With ids 1, 2, 3 and animId 2, only the second entry gets true. If no id
                    // matches, all get false; duplicate ids all play.
                    meshAnim[i].PlayAnim(meshAnim[i].id == animId);
                }
            }
        }

        protected virtual void SwitchAnimBack(int animId)
        {
            if (!meshAnim.IsNullOrEmpty())
            {
                for (int i = 0; i < meshAnim.Length; i++)
                {
                    meshAnim[i].PlayAnim(meshAnim[i].id == animId);
                }
            }
        }

        #endregion
    }
}
