using System.Collections;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays animations on the SkeletonGraphic of this same object, at once or, when isDelay is set,
/// after delay seconds; onPlay is called once the animation has started.
/// </summary>
public class SpineAnimController : MonoBehaviour
{
    SkeletonGraphic anim;

    void Awake()
    {
        anim = GetComponent<SkeletonGraphic>();
    }

    public void PlayAnim(string name, bool loop = false, bool isDelay = false, float delay = 0f, System.Action onPlay = null)
    {
        if (isDelay)
        {
            StartCoroutine(Wait(name, loop, delay, onPlay));
        }
        else
        {
            Play(name, loop, onPlay);
        }
    }

    IEnumerator Wait(string name, bool loop, float delay, System.Action onPlay)
    {
        yield return new WaitForSeconds(delay);
        Play(name, loop, onPlay);
    }

    void Play(string name, bool loop, System.Action onPlay)
    {
        anim.AnimationState.SetAnimation(0, name, loop);
        if (onPlay != null)
        {
            onPlay();
        }
    }
}
