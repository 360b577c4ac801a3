/*
 * Owns the scrolling level list. Level buttons call btnLevel_Click to start a level, and Level
 * calls SnapTo to bring the saved current level into view. The remaining methods play Spine
 * animations on the assigned skeletons.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Unity.Notifications.Android;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    public Sprite lockSprite;

    public SpineAnimController animClaim;
    public SpineAnimController aniSetting;
    public SkeletonGraphic ani, aniShop, aniMission, aniGift;
    SkeletonGraphic anim;
    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    void Start()
    {
        // Assigned in Start rather than Awake, so callers in other Start methods may still see
        // null; Level waits briefly before using it.
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void goiSetting()
    {
        SetAnimSpine("in", false);
    }
    public void goiani()
    {
    }
    public void aniclick()
    {
        animClaim.PlayAnim("click", false, false, 0.0f, null);
    }

    public void SetAnimSpine(string name, bool loop)
    {
        ani.AnimationState.SetAnimation(0, name, loop);
    }

    public void btnOpenSpin_Click()
    {
    }

    public void btnLevel_Click(int level)
    {
        GameMenu.instance.musicDown = true;
        SoundsManager.instance.Sounds("Button");
        // The level is stored before the wait so scene 1 reads the chosen level.
        GameManager._level = level;
        StartCoroutine(LoadGame());
    }
    IEnumerator LoadGame()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(1);

    }

    public void SnapTo(RectTransform target)
    {
        // Forces a layout pass first so the positions reflect the current frame.
        Canvas.ForceUpdateCanvases();
        Vector3 v = new Vector3(0, -5, 0);
        // Moves the content so the target lands at the scroll view's local origin. Subtracting v
        // shifts the aim point 5 units up in world space.
        contentPanel.anchoredPosition =
                (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position)
                - (Vector2)scrollRect.transform.InverseTransformPoint(target.position - v);
        // Zeroing the horizontal offsets keeps the content stretched to full width, so only the
        // vertical scroll changes.
        contentPanel.offsetMax = new Vector2(0, contentPanel.offsetMax.y);
        contentPanel.offsetMin = new Vector2(0, contentPanel.offsetMin.y);
    }
}
