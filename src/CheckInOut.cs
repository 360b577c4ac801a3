using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays a Spine animation on the SkeletonGraphic of this same object when it wakes, then switches
/// to a looping idle when the "end_in" event fires.
/// </summary>
public class CheckInOut : MonoBehaviour
{
    SkeletonGraphic anim;
    private void Awake()
    {
        anim = GetComponent<SkeletonGraphic>();
        // Objects tagged ButtonItems play a looping idle only on a replay and otherwise keep their
        // current pose; every other object plays "in".
        if (tag == "ButtonItems")
        {
            if (PlayerPrefs.GetInt("Replay") == 1)
            {
                SetAnimSpine("idle", true);
            }
                
        }else
            SetAnimSpine("in", false);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Each call adds HandleEvent again, so one subscription stays attached after the switch to
    /// idle.
    /// </summary>
    public void SetAnimSpine(string name, bool loop)
    {
        anim.AnimationState.SetAnimation(0, name, loop);
        anim.AnimationState.Event += HandleEvent;
    }
    private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "end_in")
        {
            anim.AnimationState.Event -= HandleEvent;
            SetAnimSpine("idle", true);
        }
    }
}
