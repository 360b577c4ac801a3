using UnityEngine;

/// <summary>
/// On each in-game item group (skip level, skip ball, shadow, hint). The guide points the player at
/// this item: guide child 0 for an item to get, child 1 for an item to use. While it shows, the dim
/// background is on and the spawn button is off; GameManager.ResetItemGroup gives them back.
/// </summary>
public class ItemsInGame : MonoBehaviour
{
    public GameObject guide;

    public void GuideUseItems_1(bool isGuide, bool isIdle, int index)
    {
        guide.SetActive(isGuide);
        guide.transform.GetChild(0).gameObject.SetActive(index == 0);
        guide.transform.GetChild(1).gameObject.SetActive(index == 1);
        // The item skeleton calls attention to itself while it is pointed at.
        GetComponent<SpineAnim>().SetAnimSpine(isIdle ? "idle" : "click", !isIdle);
        if (isGuide)
        {
            GameManager.instance.bgUseItem.SetActive(true);
            GameManager.instance.btnSpawnBalls.SetActive(false);
        }
    }

    public void GuideUseItems_2(bool isGuide)
    {
        if (isGuide)
        {
            GuideUseItems_1(true, false, 1);
        }
        else
        {
            guide.SetActive(false);
        }
    }
}
