/*
 * Exposes entry points, mostly taking one string or number argument, for animation events to call.
 * They drive the sibling legacy Animation component, show or hide listed objects, set TextMesh
 * text, forward sound requests to AudioMgr and post messages through MgrCenter. Clip and audio
 * arguments arrive as encoded strings that AnimParams or AudioParams decode before use. Every clip
 * lookup goes through the private IsContain(Animation, ...) overload, so an unknown clip name or a
 * missing Animation does nothing. A pause sets the clip's speed to 0 and records the clip name and
 * restore speed, so a timed resume or OnDisable can put the speed back.
 */
using System.Collections;
using UnityEngine;
using DRASALOR.App;

namespace DRASALOR.Core
{
    /// <summary>
    /// 自定义的动画类,包含:开始播放回调、暂停播放回调、解除暂停回调、结束播放回调、显隐物体、设置文本
    /// </summary>
    [RequireComponent(typeof(Animation))]
    public class CustomAnimEvent : MonoBehaviour
    {
        /// <summary>
        /// 开始播放动画回调
        /// </summary>
        public StringEvent onStartHandle;

        /// <summary>
        /// 暂停动画回调
        /// </summary>
        public StringEvent onPauseHandle;

        /// <summary>
        /// 解除暂停动画回调
        /// </summary>
        public StringEvent onUnpauseHandle;

        /// <summary>
        /// 结束播放动画回调
        /// </summary>
        public StringEvent onEndHandle;

        /// <summary>
        /// 文本数组
        /// </summary>
        /// <remarks>
        /// 当文本需要反向隐藏时，设置TextMesh的RectTransform的偏移,如:-0.2;0;0
        /// </remarks>
        public TextMesh[] txts;

        /// <summary>
        ///  场景对象列表
        /// </summary>
        public GameObject[] objs;

        /// <summary>
        /// _CurrentClipName and _CurrentClipSpeed remember the clip frozen by PauseAnim and the
        /// speed to give back to it. A null name means no restore is pending. OnDisable reads both,
        /// and PauseWaitTime clears the name after it resumes the clip.
        /// </summary>
        string _CurrentClipName;
        float _CurrentClipSpeed = 1f;
        /// <summary>
        /// Cached in Awake. Calls made before Awake see null here, and their clip lookups fail
        /// quietly.
        /// </summary>
        Animation _Anim;

        #region Public Functions 公开的动画播放、回调设置、对象设置接口、音频设置接口、技能切换接口
        //=================================== Animation =============================>>>

        /// <summary>
        /// 根据参数new AnimParam()播放动画，并触发开始回调
        /// </summary>
        /// <param name="animParam"></param>
        public void PlayAnim(string animParam)
        {
            // AnimParams supplies the clip name and speed. The private overload then applies the
            // speed and starts the clip with PlayMode.StopSameLayer only if it is not already
            // running.
            AnimParams animParams = new AnimParams().ParsePlayAnimParam(animParam);
            PlayAnim(_Anim, animParams.animName, animParams.animSpeed);
        }

        /// <summary>
        /// 根据参数new AnimAndLayerParam()播放动画，可以设置动画权重,可用于暂停后继续播放动画
        /// </summary>
        /// <param name="animParam"></param>
        public void PlayAnimAndSetLayer(string animParam)
        {
            AnimParams animParams = new AnimParams().ParsePlayAnimAndSetLayerParam(animParam);

            // Speed and layer are written even when the clip is already playing. Calling this on a
            // paused clip (speed 0) therefore resumes it from where it stopped instead of
            // restarting it.
            if (IsContain(_Anim, animParams.animName, out AnimationState state))
            {
                state.speed = animParams.animSpeed;
                state.layer = animParams.animLayer;
                if (!_Anim.IsPlaying(animParams.animName))
                {
                    _Anim.Play(animParams.animName);
                }
            }
        }

        /// <summary>
        /// 根据参数new AnimAndTimeParam()播放动画，可以设置动画时间,可用于暂停后继续播放动画
        /// </summary>
        /// <param name="animParam"></param>
        public void PlayAnimSetTime(string animParam)
        {
            AnimParams animParams = new AnimParams().ParsePlayAnimAndSetTimeParam(animParam);

            if (IsContain(_Anim, animParams.animName, out AnimationState state))
            {
                // A time whose integer part is -1 means the end of the clip; because the cast
                // truncates toward zero, -1.5 also qualifies. A 2-second clip is then placed at
                // 1.999 s, just short of its length. Any other value is used directly as the time
                // in seconds.
                state.time = (-1 == (int)animParams.time) ? (state.length - 0.001f) : animParams.time;
                state.speed = animParams.animSpeed;
                if (!_Anim.IsPlaying(animParams.animName))
                {
                    _Anim.Play(animParams.animName);
                }
            }
        }

        /// <summary>
        /// 根据参数new PauseAnimParam()解析结果暂停动画
        /// </summary>
        /// <param name="animParam"></param>
        public void PauseAnim(string animParam)
        {
            // Cancels a timed resume left from an earlier PauseAnim, so only the latest pause's
            // timer can restore speed.
            StopAllCoroutines();

            AnimParams animParams = new AnimParams().ParsePauseAnimParam(animParam);

            // The decoded speed is not applied now. It is stored as the speed to restore later,
            // while SetAnimSpeed's default of 0 freezes the clip.
            _CurrentClipSpeed = animParams.animSpeed;
            _CurrentClipName = animParams.animName;

            SetAnimSpeed(_Anim, animParams.animName);

            // A wait time whose integer part is -1 means an open-ended pause. No resume coroutine
            // starts, and the clip stays at speed 0 until another call changes it or OnDisable
            // restores it.
            if (-1 != (int)animParams.waitTime)
                StartCoroutine(PauseWaitTime(animParams));

            // Fires after the freeze, with the decoded name, even if the clip was not found.
            onPauseHandle?.Invoke(animParams.animName);
        }

        /// <summary>
        /// 根据动画名字 animName 停止动画
        /// </summary>
        /// <param name="animName"></param>
        public void StopAnim(string animName)
        {
            StopAnim(_Anim, animName);
        }

        // !!! 因为暂停等待会强制暂定一段时间，优先级最高
        // 如果暂停等待动画暂定，不会触发动画继续的回调
        IEnumerator PauseWaitTime(AnimParams anim)
        {
            // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the pause
            // indefinitely.
            yield return new WaitForSeconds(anim.waitTime);

            if (IsContain(_Anim, anim.animName, out AnimationState state))
            {
                // Resumes only if the clip is still playing. If it was stopped during the wait,
                // its speed stays 0, no callback fires and _CurrentClipName is kept for OnDisable.
                if (_Anim && _Anim.IsPlaying(anim.animName))
                {
                    state.speed = anim.animSpeed;
                    onUnpauseHandle?.Invoke(anim.animName);

                    // 等待时间不为0，此时暂定优先级最高，若动画暂定之后，点击播放会有BUG
                    _CurrentClipName = null;
                }
            }
        }
        #endregion <<<=====================================

        #region Call By Animation Event 动画事件回调
        //-------------- Event Callback -->>>>
        /// <summary>
        /// 触发动画开始事件
        /// </summary>
        public void PlayAnimStartCallBack(string animName)
        {
            // Called from an animation event; the string argument reaches listeners unchanged.
            onStartHandle?.Invoke(animName);
        }

        /// <summary>
        /// 触发动画结束事件
        /// </summary>
        public void PlayAnimEndCallBack(string animName)
        {
            onEndHandle?.Invoke(animName);
        }

        /// <summary>
        /// 根据物体名字 objName 隐藏物体
        /// </summary>
        /// <param name="objName"></param>
        public void SetObjHide(string objName)
        {
            // Looks the name up in objs, where the first match wins; unknown names are ignored.
            if (IsContain(objName, out GameObject o))
            {
                o.Hide();
            }
        }

        /// <summary>
        /// 根据物体名字 objName 显示物体
        /// </summary>
        /// <param name="objName"></param>
        public void SetObjShow(string objName)
        {
            if (IsContain(objName, out GameObject o))
            {
                o.Show();
            }
        }

        /// <summary>
        /// 根据参数 "文本物体名;文本内容" 设置文本
        /// </summary>
        /// <param name="animParam"></param>
        public void SetText(string animParam)
        {
            // Splits on ';' and drops empty pieces, then trims both pieces. For example, "Title;
            // Hello " sets the TextMesh named Title to "Hello". Text after a second ';' is
            // discarded, so "Title;a;b" shows only "a". An argument with fewer than two non-empty
            // pieces does nothing.
            string[] textParams = animParam.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            if (null != textParams && textParams.Length >= 2 && IsContain(textParams[0].Trim(), out TextMesh txt))
            {
                if (txt)
                    txt.text = textParams[1].Trim();
            }
        }

        /// <summary>
        /// 播放UI音频
        /// </summary>
        public void PlayUIEffectMusic(string audioParam)
        {
            // The audio methods only decode their argument and delegate to the AudioMgr singleton,
            // one group each for the UI, character and other channels.
            AudioParams audioParams = new AudioParams().ParsePlayAudioParam(audioParam);
            AudioMgr.Instance.PlayUIEffectMusic(audioParams.audioName, audioParams.isLoop);
        }

        /// <summary>
        /// 暂停UI音频
        /// </summary>
        public void PauseUIEffectMusic()
        {
            AudioMgr.Instance.PauseUIEffectMusic();
        }

        /// <summary>
        /// 继续播放UI音频
        /// </summary>
        public void UnpauseUIEffectMusic()
        {
            AudioMgr.Instance.UnpauseUIEffectMusic();
        }

        /// <summary>
        /// 停止UI音频
        /// </summary>
        public void StopUIEffectMusic()
        {
            AudioMgr.Instance.StopUIEffectMusic();
        }

        /// <summary>
        /// 设置UI音量
        /// </summary>
        /// <param name="volume"></param>
        public void SetUIAudioVolume(float volume)
        {
            AudioMgr.Instance.SetUIEffectVolume(volume);
        }

        /// <summary>
        /// 播放角色音频
        /// </summary>
        public void PlayCharacterEffectMusic(string audioParam)
        {
            AudioParams audioParams = new AudioParams().ParsePlayAudioParam(audioParam);
            AudioMgr.Instance.PlayCharacterEffectMusic(audioParams.audioName, audioParams.isLoop);
        }

        /// <summary>
        /// 暂停角色音频
        /// </summary>
        public void PauseCharacterEffectMusic()
        {
            AudioMgr.Instance.PauseCharacterEffectMusic();
        }

        /// <summary>
        /// 继续播放角色音频
        /// </summary>
        public void UnpauseCharacterEffectMusic()
        {
            AudioMgr.Instance.UnpauseCharacterEffectMusic();
        }

        /// <summary>
        /// 停止角色音频
        /// </summary>
        public void StopCharacterEffectMusic()
        {
            AudioMgr.Instance.StopCharacterEffectMusic();
        }

        /// <summary>
        /// 设置角色音量
        /// </summary>
        /// <param name="volume"></param>
        public void SetCharacterAudioVolume(float volume)
        {
            AudioMgr.Instance.SetCharacterEffectVolume(volume);
        }

        /// <summary>
        /// 播放特效音频
        /// </summary>
        public void PlayOtherEffectMusic(string audioParam)
        {
            AudioParams audioParams = new AudioParams().ParsePlayAudioParam(audioParam);
            AudioMgr.Instance.PlayOtherEffectMusic(audioParams.audioName, audioParams.isLoop);
        }

        /// <summary>
        /// 暂停特效音频
        /// </summary>
        public void PauseOtherEffectMusic()
        {
            AudioMgr.Instance.PauseOtherEffectMusic();
        }

        /// <summary>
        /// 继续播放特效音频
        /// </summary>
        public void UnpauseOtherEffectMusic()
        {
            AudioMgr.Instance.UnpauseOtherEffectMusic();
        }

        /// <summary>
        /// 停止特效音频
        /// </summary>
        public void StopOtherEffectMusic()
        {
            AudioMgr.Instance.StopOtherEffectMusic();
        }

        /// <summary>
        /// 设置特效音量
        /// </summary>
        /// <param name="volume"></param>
        public void SetOtherAudioVolume(float volume)
        {
            AudioMgr.Instance.SetOtherEffectVolume(volume);
        }

        /// <summary>
        /// 切换物体关联动画相关的标签tag，如：areaId
        /// </summary>
        /// <param name="tagId"></param>
        public void SwitchTag(int tagId)
        {
            // Posts an integer message with id 3010 carrying tagId; SwitchMeshAnim does the same
            // with id 3012.
            MgrCenter.Instance.SendMsg(new MsgInt(3010, tagId));
        }

        /// <summary>
        /// 针对网格动画，切换显示或隐藏某个显示对象
        /// </summary>
        /// <param name="tagId"></param>
        public void SwitchMeshAnim(int tagId)
        {
            MgrCenter.Instance.SendMsg(new MsgInt(3012, tagId));
        }

        /// <summary>
        /// 显示折叠按钮文本
        /// </summary>
        /// <param name="index"></param>
        protected void SwitchExtendTxt(int index = 0)
        {
            // Both button-text methods post message 3008 and differ only in the BtnState value
            // sent with the index.
            MgrCenter.Instance.SendMsg(new MsgParam<BtnState, int>(3008, BtnState.Extend, index));
        }
        /// <summary>
        /// 显示应用按钮文本
        /// </summary>
        /// <param name="index"></param>
        protected void SwitchAppTxt(int index = 0)
        {
            MgrCenter.Instance.SendMsg(new MsgParam<BtnState, int>(3008, BtnState.App, index));
        }

        /// <summary>
        /// 发送一个消息 msgId
        /// </summary>
        /// <param name="msgId"></param>
        public void SendMsg(int msgId)
        {
            // In C#'s default unchecked context the int is narrowed to ushort, so ids above 65535
            // wrap; 70000 becomes 4464.
            MgrCenter.Instance.SendMsg(new MsgBase((ushort)msgId));
        }
        #endregion <<<================================================

        #region Base Logic
        void Awake()
        {
            _Anim = GetComponent<Animation>();
        }

        void OnDisable()
        {
            StopAllCoroutines();
            // If a pause is still recorded, the clip gets its saved speed back as the component
            // goes inactive, so it is not left frozen on re-enable. Clearing the name makes this
            // restore happen once.
            if (!_CurrentClipName.IsNullOrEmpty())
            {
                SetAnimSpeed(_Anim, _CurrentClipName, _CurrentClipSpeed);
                _CurrentClipName = null;
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Linear search by GameObject name. With duplicate names the first entry in objs wins, and
        /// a null or empty array returns false with o set to null.
        /// </summary>
        bool IsContain(string objName, out GameObject o)
        {
            o = null;
            if (!objs.IsNullOrEmpty())
            {
                for (int i = 0; i < objs.Length; i++)
                {
                    if (objs[i].name == objName)
                    {
                        o = objs[i];
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断动画中是否存在目标物体对象txt
        /// </summary>
        /// <param name="objName"></param>
        /// <param name="txt"></param>
        /// <returns></returns>
        bool IsContain(string objName, out TextMesh txt)
        {
            // The same first-match search over txts, used by SetText.
            txt = null;
            if (!txts.IsNullOrEmpty())
            {
                for (int i = 0; i < txts.Length; i++)
                {
                    if (txts[i].name == objName)
                    {
                        txt = txts[i];
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断动画中是否存在目标动画名clipName
        /// </summary>
        /// <param name="clipName"></param>
        /// <returns></returns>
        bool IsContain(Animation anim, string clipName, out AnimationState state)
        {
            state = null;
            // The indexer yields the clip's AnimationState, which tests false when the clip is
            // absent. Checking anim first lets callers pass a missing component.
            if (anim && anim[clipName])
            {
                state = anim[clipName];
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置动画速度
        /// </summary>
        /// <param name="clpiName"></param>
        /// <param name="speed">动画速度 默认为 0</param>
        /// <returns></returns>
        Animation SetAnimSpeed(Animation anim, string clipName, float speed = 0f)
        {
            // Used with the default speed of 0 to freeze a clip in place, and with a saved speed
            // to resume it.
            if (IsContain(anim, clipName, out AnimationState state))
            {
                state.speed = speed;
            }
            return anim;
        }

        /// <summary>
        /// 根据动画名、动画速度&方向 播放动画
        /// </summary>
        /// <param name="clpiName"></param>
        /// <param name="speed">动画速度 默认为 1</param>
        /// <param name="mode">动画播放方向  默认为正向 遵循 PlayMode.StopSameLayer</param>
        /// <returns></returns>
        Animation PlayAnim(Animation anim, string clipName, float speed = 1f, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (IsContain(anim, clipName, out AnimationState state))
            {
                state.speed = speed;
                // Speed is always updated, but Play is skipped when the clip is already running,
                // so it is not rewound.
                if (!anim.IsPlaying(clipName))
                {
                    anim.Play(clipName, playMode);
                }
            }
            return anim;
        }

        /// <summary>
        /// 根据动画名字 animName 停止动画
        /// </summary>
        /// <param name="animName"></param>
        /// <returns></returns>
        Animation StopAnim(Animation anim, string clipName)
        {
            if (IsContain(anim, clipName, out AnimationState state))
            {
                // Stop is issued only for a playing clip.
                if (anim.IsPlaying(clipName))
                {
                    anim.Stop(clipName);
                }
            }
            return anim;
        }
        #endregion
    }
}
