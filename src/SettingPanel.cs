/*
 * Drives Spine animations for a settings panel: tatAnimBG plays "out" on animSetting, and AnimRate
 * plays "click" on Animclik.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class SettingPanel : MonoBehaviour
{

    [SerializeField] SpineAnimController AnimSetting;

    public SpineAnimController Animclik;
    public SkeletonGraphic animSetting;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void goiAnimBG()
    {
        
    }
    public void tatAnimBG()
    {
        
        SetAnimSpine("out", false);
    }
    public void AnimRate()
    {
        Animclik.PlayAnim("click", false);

    }
    /// <summary>
    /// SetAnimation on track 0 replaces whatever that track is playing, and loop false plays the
    /// clip once.
    /// </summary>
    public void SetAnimSpine(string name, bool loop)
    {
        animSetting.AnimationState.SetAnimation(0, name, loop);
    }

    public void SetInActive()
    {
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Waits half a second and then ends with no further action.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(.5f);
    }
}
