/*
 * Represents one level button on the level map. Awake makes sure level 1 has a save entry. Start
 * reads the JSON stored in PlayerPrefs under levelName to choose the lock artwork on the Spine
 * skeleton, show the passed marker and enable the button. If levelName matches the saved
 * "CurrentLevel", it asks LevelManager to scroll the list to this button.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    [SerializeField] string levelName;
    GameObject pass_level;
    GameObject lockLevel;
    GameObject imgMap;
    SkeletonGraphic anim;
    [SpineSlot] public string lockSlot;
    [SpineSlot] public string lockSlot_1;

    [SpineAttachment(slotField: "Level BG Pass")] public string openLock;
    [SpineAttachment(slotField: "Level BG Pass")] public string openLock_1;

    [SpineAttachment(slotField: "Level BG UnPass")] public string _lock;
    [SpineAttachment(slotField: "Level BG UnPass")] public string _lock_1;

    private void Awake()
    {
        // Fetched in Awake because Start's SetAnimSpine and LoadLevel calls need it.
        anim = transform.GetChild(0).GetChild(0).gameObject.GetComponent<SkeletonGraphic>();
        if (!PlayerPrefs.HasKey("lv1"))
        {
            // Seeds level 1's entry on a fresh install so the first level has saved data.
            GameManager.SaveLevel("lv" + 1, true, false, false);
        }
    }
    void Start()
    {
        imgMap = transform.GetChild(0).GetChild(1).gameObject;
        lockLevel = transform.GetChild(0).GetChild(2).gameObject;
        pass_level = transform.GetChild(0).GetChild(4).gameObject;
        SetAnimSpine("in", false);
        LoadLevel();

        StartCoroutine(ScrollCurrentLevel());
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator ScrollCurrentLevel()
    {
        // The short wait lets LevelManager.Start, which sets LevelManager.instance, and the canvas
        // layout run before snapping, since Start order between objects is not fixed.
        yield return new WaitForSeconds(0.01f);
        if (PlayerPrefs.HasKey("CurrentLevel") && string.Equals(PlayerPrefs.GetString("CurrentLevel"), levelName))
        {
            LevelManager.instance.SnapTo(GetComponent<RectTransform>());
        }
    }

    void LoadLevel()
    {
        DaTaLevel dta = JsonUtility.FromJson<DaTaLevel>(PlayerPrefs.GetString(levelName));
        // A saved entry enables the button and image, hides the lock and shows the map. When
        // isLock is true, the openLock attachment is set as well.
        if (PlayerPrefs.HasKey(levelName))
        {
            if (dta.isLock)
            {
                anim.Skeleton.SetAttachment(lockSlot, openLock);
            }
            if (dta.passLevel)
            {
                pass_level.SetActive(true);
            }
            else
            {
                pass_level.SetActive(false);
            }
            GetComponent<Button>().enabled = true;
            GetComponent<Image>().enabled = true;
            lockLevel.SetActive(false);
            imgMap.SetActive(true);

        }
        else
        {
            // With no saved entry, the _lock attachment is shown and the button's enabled state
            // stays as set in the scene.
            anim.Skeleton.SetAttachment(lockSlot, _lock);
            pass_level.SetActive(false);
        }
    }
    public void EffectButtons_Click()
    {
        SetAnimSpine("click", false);
    }

    public void SetAnimSpine(string name, bool loop)
    {
        anim.AnimationState.SetAnimation(0, name, loop);
        // Removing before adding keeps HandleEvent attached only once, however many times this
        // runs.
        anim.AnimationState.Event -= HandleEvent;
        anim.AnimationState.Event += HandleEvent;
    }

    void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Detaches itself at the "end_in" event.
        if (e.Data.Name == "end_in")
        {
            anim.AnimationState.Event -= HandleEvent;
            return;
        }
    }
}
