using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class SpineAnim : SpineController
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Plays the clip once without looping; usable as a UI event target.
    /// </summary>
    public void Anim_Click(string anim)
    {
        SetAnimSpine(anim, false);
    }
    public override void SetAnimSpine(string name, bool loop)
    {
        base.SetAnimSpine(name, loop);
    }
    /// <summary>
    /// Plays the clip 0.15 s later, not at once.
    /// </summary>
    public void DelayAnim_Click(string anim)
    {
        StartCoroutine(Wait(anim));
    }
    IEnumerator Wait(string anim)
    {
        // The delay stops if this object is deactivated before it ends.
        yield return new WaitForSeconds(0.15f);
        SetAnimSpine(anim, false);
    }
}
