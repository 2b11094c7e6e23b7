/*
 * Adds animation events at startup so that three named clips on this object's Animation component
 * start particle effects at set times. The event callbacks start the effects, and texiaoStop stops
 * all of them. Effects are picked by their slot in penghuo, so the array needs at least three
 * entries.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EngineAnimaModelPlay : MonoBehaviour
{
    public Animation anim_MainModel;

    public ParticleSystem[] penghuo;

    void Start()
    {
        anim_MainModel = GetComponent<Animation>();


        // GetClip returns null for a name the component lacks, and the AddEvent calls below would
        // then fail.
        AnimationClip clip_move = anim_MainModel.GetClip("转动");

        AnimationClip clip_playboard = anim_MainModel.GetClip("排气");

        AnimationClip clip_ico = anim_MainModel.GetClip("燃烧");




        AnimationEvent _event_move = new AnimationEvent();
        AnimationEvent _event_playboard = new AnimationEvent();
        AnimationEvent _event_ico = new AnimationEvent();
        AnimationEvent _event_ico2 = new AnimationEvent();



        _event_move.functionName = "NewAttack";

        _event_playboard.functionName = "NewAttack";

        _event_ico.functionName = "NewAttack1";

        _event_ico2.functionName = "NewAttack1";



        // Event times are seconds into each clip. The rotation clip gets two events, NewAttack1 at
        // 2 s and NewAttack at 3 s, so on that clip effects 1 and 2 start one second before effect
        // 0.
        _event_move.time = 3f;

        _event_playboard.time = 0.08f;

        _event_ico.time = 2;

        _event_ico2.time = 0.05f;





        clip_move.AddEvent(_event_move);
        clip_move.AddEvent(_event_ico);

        clip_playboard.AddEvent(_event_playboard);

        clip_ico.AddEvent(_event_ico2);






    }

    /// <summary>
    /// Reached by name through the animation events, so renaming it stops those events from
    /// reaching it.
    /// </summary>
    public void NewAttack()
    {
        penghuo[0].Play();
    }

    public void NewAttack1()
    {
        penghuo[1].Play();
        penghuo[2].Play();
    }

    /// <summary>
    /// Stops the same three effects the two callbacks start.
    /// </summary>
    public void texiaoStop()
    {
        penghuo[0].Stop();
        penghuo[1].Stop();
        penghuo[2].Stop();
    }

    void Update()
    {
    }
}
