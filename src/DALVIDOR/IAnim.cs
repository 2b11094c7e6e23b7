/*
 * Declares control of a demo Animation: play by name at a speed and layer, pause, stop, play
 * backward, and save its state.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 演示动画的控制接口
    /// </summary>
    public interface IAnim
    {
        Animation PlayAni { get; }
        string AniName { get; set; }
        float TimeCount { get; set; }
        void Play(string _AniName, float _speed, int _layer = 1);
        void Pause(string _name);
        void Stop(string _name);
        void PlayBack(float _speed, float _time);
        void SaveAniState();
    }
}
