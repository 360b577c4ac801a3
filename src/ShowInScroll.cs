/*
 * Each frame after Update, hides effect objects whose world y lies outside the band between bottom
 * and top, and shows those inside it.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class ShowInScroll : MonoBehaviour
{
    public List<GameObject> lstEff = new List<GameObject>();
    public Transform top;
    public Transform bottom;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        // On the object named ScrollViewLevel only child 0 of each entry is toggled, so the entry
        // itself stays active. Leaving the band also sets track 0 of the Spine graphic on child
        // 0's first child to "in", played once.
        if (this.name == "ScrollViewLevel")
        {
            foreach (var item in lstEff)
            {
                // A position exactly equal to top or bottom counts as inside the band.
                if (item.transform.position.y < bottom.position.y || item.transform.position.y > top.position.y)
                {
                    item.transform.GetChild(0).gameObject.SetActive(false);
                    item.transform.GetChild(0).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "in", false);
                }
                else
                {
                    item.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
        }
        else
        {
            foreach (var item in lstEff)
            {
                if (item.transform.position.y < bottom.position.y || item.transform.position.y > top.position.y)
                {
                    item.SetActive(false);
                }
                else
                {
                    item.SetActive(true);
                }
            }
        }
    }
}
