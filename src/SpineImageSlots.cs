/*
 * On Start, puts the attachment named by status into the skeleton slot named by lockSlot, so the
 * graphic opens showing that attachment.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
public class SpineImageSlots : MonoBehaviour
{
     public SkeletonGraphic anim;
    [SpineSlot] public string lockSlot;
    [SpineAttachment(slotField: "Pause", currentSkinOnly: true)]
    public string status;

    void Start()
    {
       
        anim.Skeleton.SetAttachment(lockSlot, status);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
