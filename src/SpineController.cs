using Spine.Unity;
using UnityEngine;

/// <summary>
/// The anim field must be assigned in the inspector; nothing here looks it up.
/// </summary>
public class SpineController : MonoBehaviour
{
    public SkeletonGraphic anim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public virtual void SetAnimSpine(string name, bool loop)
    {
        anim.AnimationState.SetAnimation(0, name, loop);
        anim.AnimationState.Event -= HandleEvent;
        anim.AnimationState.Event += HandleEvent;
    }
    /// <summary>
    /// Unlike CheckInOut, idle is started here without looping after "end_in".
    /// </summary>
    private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "end_in")
        {
            anim.AnimationState.Event -= HandleEvent;
            SetAnimSpine("idle", false);
        }
    }
}
