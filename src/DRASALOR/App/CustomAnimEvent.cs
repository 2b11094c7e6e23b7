/*
 * Lets an object with an Animation component drive its own clips, named child objects, text
 * meshes, audio and app messages, each from one string or int argument. String arguments are
 * ';'-separated and are parsed by AnimParams or AudioParams into name, speed and similar fields.
 * Awake caches the Animation, so the clip methods have no effect before it runs. Pausing sets a
 * clip's speed to 0 and records the clip name and resume speed. A timed coroutine, or OnDisable,
 * then uses that record to restore the speed. Audio calls go to AudioMgr.Instance and message
 * calls go to MgrCenter.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRASALOR.Core;

using UnityEngine;

namespace DRASALOR.App
{
    //动画对象适用于，动画的播放(暂停，继续)
    public struct AnimParams
    {
        /// <summary>
        /// Fields keep their defaults (0 or null) whenever a parse method gets too few parts,
        /// because every caller starts from new AnimParams().
        /// </summary>
        public int animLayer;//动画的层级
        public float animSpeed;//动画的播放速度
        public float time;//动画的播放时间
        public float waitTime;//动画需要暂停到几秒钟
        public string animName;//动画的名称
        /// <summary>
        /// 播放动画解析
        /// </summary>
        public AnimParams ParsePlayAnimParam(string animParam)
        {
            //动画名称;动画的播放速度
            var anim_params = animParam.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            // RemoveEmptyEntries drops empty segments, which shifts later fields left: "Walk;;2"
            // becomes ["Walk","2"], so it still parses with speed 2.
            if (!anim_params.IsNullOrEmpty() && anim_params.Length >= 2)
            {
                animName = anim_params[0].Trim();
                animSpeed = anim_params[1].Trim().ToFloat();
            }
            // Returns a copy of the struct, so callers must use the returned value rather than
            // rely on the instance the method ran on.
            return this;
        }
        /// <summary>
        /// 播放动画与设置动画层级解析
        /// </summary>
        public AnimParams ParsePlayAnimAndSetLayerParam(string animParam)
        {
            //动画名称;动画的播放速度;动画的层级
            var anim_params = animParam.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            if (!anim_params.IsNullOrEmpty() && anim_params.Length >= 3)
            {
                animName = anim_params[0].Trim();
                animSpeed = anim_params[1].Trim().ToFloat();
                animLayer = anim_params[2].Trim().ToInt32();
            }
            return this;
        }

        /// <summary>
        /// 暂停动画解析
        /// </summary>
        public AnimParams ParsePauseAnimParam(string animParam)
        {
            //动画名称;动画的播放速度;暂停时间
            var anim_params = animParam.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            // A waitTime that truncates to -1 (for example "Idle;1;-1") tells PauseAnim to stay
            // paused with no timed resume.
            if (!anim_params.IsNullOrEmpty() && anim_params.Length >= 3)
            {
                animName = anim_params[0].Trim();
                animSpeed = anim_params[1].Trim().ToFloat();
                waitTime = anim_params[2].Trim().ToFloat();
            }
            return this;
        }
        /// <summary>
        /// 播放动画与设置动画时间解析
        /// </summary>
        public AnimParams ParsePlayAnimAndSetTimeParam(string animParam)
        {
            //动画名称;动画的播放速度;动画的播放时间
            var anim_params = animParam.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            // A time that truncates to -1 is treated by PlayAnimSetTime as "jump to the clip's
            // end".
            if (!anim_params.IsNullOrEmpty() && anim_params.Length >= 3)
            {
                animName = anim_params[0].Trim();
                animSpeed = anim_params[1].Trim().ToFloat();
                time = anim_params[2].Trim().ToFloat();
            }
            return this;
        }
    }

    public struct AudioParams
    {
        public bool isLoop;//是否循环播放
        public string audioName;
        public AudioParams ParsePlayAudioParam(string audioParam)
        {
            //音效名称;是否循环播放
            var audio_params = audioParam.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            if (!audio_params.IsNullOrEmpty() && audio_params.Length >= 2)
            {
                audioName = audio_params[0].Trim();
                // Looping is on only when the second part converts to exactly 1: "click;1" loops,
                // while "click;0" and "click;2" do not.
                isLoop = audio_params[1].Trim().ToInt32() == 1 ? true : false;
            }
            return this;
        }
    }


    //动画回调事件 
    [Obsolete]
	[RequireComponent(typeof(Animation))]
	public class CustomAnimEvent : MonoBehaviour
	{
		public StringEvent onStartHandle;//动画开始
        public StringEvent onPauseHandle;//动画暂停
        public StringEvent onUnpauseHandle;//继续播放动画
        public StringEvent onEndHandle;//动画结束

        /// <summary>
        /// Matched by GameObject name in SetText; the first entry with the given name wins.
        /// </summary>
        public TextMesh[] txts;//模型中的文字对象
        /// <summary>
        /// Searched by name for SetObjHide and SetObjShow; when names repeat, only the first match
        /// is affected.
        /// </summary>
        public GameObject[] objs;

        /// <summary>
        /// Holds the speed to restore after a pause, which is the speed given in the pause string,
        /// not the speed the clip had before.
        /// </summary>
        private float _CurrentClipSpeed = 1;//当前动画剪辑播放速度
        /// <summary>
        /// Non-null only while a pause is awaiting restoration; OnDisable checks it to restore
        /// speed.
        /// </summary>
        private string _CurrentClipName;//当前动画剪辑的名字
        private Animation _Anim;

        #region 动画的播放 暂停 继续播放等


        public void PlayAnim(string animParam)
        {
            // If the string has fewer than two parts, animName stays null and the lookup in the
            // helper fails, so nothing plays.
            var anim = new AnimParams().ParsePlayAnimParam(animParam);
            PlayAnim(_Anim, anim.animName, anim.animSpeed);
        }

        public void PlayAnimAndSetLayer(string animParam)
        {
            var anim = new AnimParams().ParsePlayAnimAndSetLayerParam(animParam);
            AnimationState state;
            // Speed and layer are set even when the clip is already playing, and Play runs only
            // when it is not, so a running clip changes pace without restarting.
            if (IsContain(_Anim, anim.animName, out state))
            {
                state.speed = anim.animSpeed;
                state.layer = anim.animLayer;
                if (!_Anim.IsPlaying(anim.animName))
                {
                    _Anim.Play(anim.animName);
                }
            }
        }

        public void PlayAnimSetTime(string animParam)
        {

            var anim = new AnimParams().ParsePlayAnimAndSetTimeParam(animParam);
            AnimationState state;
            if (IsContain(_Anim, anim.animName, out state))
            {
                // The cast truncates toward zero, so -1 and -1.5 both select the end, while -0.5
                // becomes time -0.5. For a clip of length 2, the end case sets time to 1.999, just
                // before the last frame.
                state.time = (int)anim.time == -1 ? state.length - 0.001f : anim.time;
                state.speed = anim.animSpeed;
                if (!_Anim.IsPlaying(anim.animName))
                {
                    _Anim.Play(anim.animName);
                }
            }
        }

        public void PauseAnim(string animParam)
        {
            // Cancels any earlier timed resume, so a pending coroutine cannot restore a clip after
            // a newer pause has replaced it.
            StopAllCoroutines();
            var anim = new AnimParams().ParsePauseAnimParam(animParam);
            _CurrentClipSpeed = anim.animSpeed;
            _CurrentClipName = anim.animName;
            // Speed 0 freezes the clip on its current frame without stopping it, so IsPlaying
            // stays true and the resume check in PauseWaitTime can pass.
            SetAnimSpeed(_Anim, anim.animName, 0);
            if((int)anim.waitTime != -1)
                StartCoroutine(PauseWaitTime(anim));
            // Raised even if the clip was not found on the Animation component.
            onPauseHandle?.Invoke(anim.animName);
        }

        public void StopAnim(string animName)
        {
            // Does nothing unless the clip exists and is currently playing.
            StopAnim(_Anim, animName);
        }

        #endregion

        #region 动画事件回调函数

        /// <summary>
        /// 开始播放动画的事件回调
        /// </summary>
        public void PlayAnimStartCallBack(string animName)
        {
            onStartHandle?.Invoke(animName);
        }

        /// <summary>
        /// 播放动画的结束回调事件
        /// </summary>
        public void PlayAnimEndCallBack(string animName)
        {
            onEndHandle?.Invoke(animName);
        }
        #endregion



        //隐藏某个对象
        public void SetObjHide(string objName)
        {
            GameObject obj;
            if (IsContain(objName, out obj))
            {
                // Hide is an extension method called on the GameObject found by name.
                obj.Hide();
            }
        }

        //设置某个对象显示
        public void SetObjShow(string objName)
        {
            GameObject obj;

            if (IsContain(objName, out obj))
            {
                obj.Show();
            }
        }

        public void SetText(string animParam)
        {
            //文字名称;文字内容
            var texts = animParam.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            if (!texts.IsNullOrEmpty() && texts.Length >= 2)
            {
                TextMesh txt;
                // The extra txt test uses Unity's overloaded bool conversion, which also rejects
                // an entry whose object has been destroyed.
                if (IsContain(texts[0].Trim(), out txt) && txt)
                {
                    txt.text = texts[1].Trim();
                }
            }
        }

        #region 播放音乐

        

        //UI相关的音乐 音效

        public void PlayUIEffectMusic(string audioParam)
        {
            var audio = new AudioParams().ParsePlayAudioParam(audioParam);
            // An unparsable string leaves audioName null and isLoop false before the call is
            // forwarded.
            AudioMgr.Instance.PlayUIEffectMusic(audio.audioName, audio.isLoop);
        }

        public void PauseUIEffectMusic()
        {
            AudioMgr.Instance.PauseUIEffectMusic();
        }

        public void UnpauseUIEffectMusic()
        {
            AudioMgr.Instance.UnpauseUIEffectMusic();
        }

        public void StopUIEffectMusic()
        {
            AudioMgr.Instance.StopUIEffectMusic();
        }

        public void SetUIAudioVolume(float volume)
        {
            AudioMgr.Instance.SetUIEffectVolume(volume);
        }

       

        //角色相关的音乐 音效

        public void PlayCharacterEffectMusic(string audioParam)
        {
            var audio = new AudioParams().ParsePlayAudioParam(audioParam);
            AudioMgr.Instance.PlayCharacterEffectMusic(audio.audioName, audio.isLoop);
        }

        public void PauseCharacterEffectMusic()
        {
            AudioMgr.Instance.PauseCharacterEffectMusic();
        }

        public void UnpauseCharacterEffectMusic()
        {
            AudioMgr.Instance.UnpauseCharacterEffectMusic();
        }

        public void StopCharacterEffectMusic()
        {
            AudioMgr.Instance.StopCharacterEffectMusic();
        }

        public void SetCharacterAudioVolume(float volume)
        {
            AudioMgr.Instance.SetCharacterEffectVolume(volume);
        }

        //其他的音乐 音效

        public void PlayOtherEffectMusic(string audioParam)
        {
            var audio = new AudioParams().ParsePlayAudioParam(audioParam);
            AudioMgr.Instance.PlayOtherEffectMusic(audio.audioName, audio.isLoop);
        }

        public void PauseOtherEffectMusic()
        {
            AudioMgr.Instance.PauseOtherEffectMusic();
        }

        public void UnpauseOtherEffectMusic()
        {
            AudioMgr.Instance.UnpauseOtherEffectMusic();
        }

        public void StopOtherEffectMusic()
        {
            AudioMgr.Instance.StopOtherEffectMusic();
        }

        public void SetOtherAudioVolume(float volume)
        {
            AudioMgr.Instance.SetOtherEffectVolume(volume);
        }
        #endregion

        //切换到其他标签模式
        public void SwitchTag(int tagId)
        {
            // Sends the tag id inside a MsgInt under MSG_Btn_TagClick; the handling is up to
            // whatever MgrCenter routes it to.
            MgrCenter.Instance.SendMsg(new MsgInt(MsgId.MSG_Btn_TagClick, tagId));
        }

        public void SwitchMeshAnim(int tagId)
        {
            MgrCenter.Instance.SendMsg(new MsgInt(MsgId.MSG_SWITCH_MESH_ANIM, tagId));
        }

        protected void SwitchExtendTxt(int index = 0)
        {
            // SwitchExtendTxt and SwitchAppTxt send the same message id and differ only in the
            // BtnState value they pass.
            MgrCenter.Instance.SendMsg(new MsgParam<BtnState, int>(MsgId.MSG_Btn_ExtendDisplay, BtnState.Extend, index));
        }

        protected void SwitchAppTxt(int index = 0)
        {
            MgrCenter.Instance.SendMsg(new MsgParam<BtnState, int>(MsgId.MSG_Btn_ExtendDisplay, BtnState.App, index));
        }

        public void SendMsg(int msgId)
        {
            // The int is narrowed to ushort without a range check in the default unchecked
            // context, so 65536 wraps to id 0 and 65537 to id 1.
            MgrCenter.Instance.SendMsg(new MsgBase((ushort)msgId));
        }



        void Awake()
        {
            // Every Animation-based call reads this cached reference, so calls made before Awake
            // find no component.
            _Anim = GetComponent<Animation>();
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            // Restores the recorded speed if a pause never finished, so the clip is not left
            // frozen at speed 0 when the object is enabled again.
            if (!_CurrentClipName.IsNullOrEmpty())//（结束异常 恢复速度）
            {
                SetAnimSpeed(_Anim, _CurrentClipName, _CurrentClipSpeed);
                _CurrentClipName = null;
            }
        }

        IEnumerator PauseWaitTime(AnimParams anim)
        {
            // The wait uses scaled time, so changes to Time.timeScale stretch or shorten the
            // pause.
            yield return new WaitForSeconds(anim.waitTime);
            AnimationState state;
            if (IsContain(_Anim, anim.animName, out state))
            {
                // Speed is restored only if the clip is still playing. Otherwise _CurrentClipName
                // stays set and OnDisable applies the speed later.
                if (_Anim && _Anim.IsPlaying(anim.animName))
                {
                    state.speed = anim.animSpeed;
                    onUnpauseHandle?.Invoke(anim.animName);
                    // Clearing the name marks the pause as resolved, so OnDisable does not reapply
                    // the speed.
                    _CurrentClipName = null;
                }
            }
        }

        #region 工具方法

        bool IsContain(string objName, out GameObject o)
        {
            o = null;
            if (!objs.IsNullOrEmpty())
            {
                for (int i = 0; i < objs.Length; i++)
                {
                    // Compares by exact, case-sensitive name.
                    if (objs[i].name == objName)
                    {
                        o = objs[i];
                        return true;
                    }
                }
            }
            return false;
        }

        bool IsContain(string objName, out TextMesh txt)
        {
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

        bool IsContain(Animation anim, string clipName, out AnimationState state)
        {
            state = null;
            // The indexer gives a null state when no clip of that name is on the component, so
            // this returns false for unknown names.
            if (anim && anim[clipName])
            {
                state = anim[clipName];
                return true;
            }
            return false;
        }

        Animation SetAnimSpeed(Animation anim, string clipName, float speed = 0f)
        {
            AnimationState state;
            if (IsContain(anim, clipName, out state))
            {
                state.speed = speed;
            }
            return anim;
        }

        Animation PlayAnim(Animation anim, string clipName, float speed = 1f, PlayMode playMode = PlayMode.StopSameLayer)
        {
            AnimationState state;
            if (IsContain(anim, clipName, out state))
            {
                state.speed = speed;
                // Skipping Play for a running clip avoids restarting it from time 0. The speed
                // above still takes effect immediately.
                if (!anim.IsPlaying(clipName))
                {
                    anim.Play(clipName, playMode);
                }
            }
            return anim;
        }

        Animation StopAnim(Animation anim, string clipName)
        {
            AnimationState state;
            // Checking IsPlaying first makes stopping an idle clip a no-op.
            if (IsContain(anim, clipName, out state) && anim.IsPlaying(clipName))
            {
                anim.Stop(clipName);
            }
            return anim;
        }
        #endregion
    }
}
