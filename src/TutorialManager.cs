/*
 * Drives tutorial steps over the ball game through the SpawnBalls.instance and
 * GameManager.instance singletons. Start waits 0.1 s and, when the opening tutorial is pending,
 * freezes the first ball, selects the second spawn point and disables the spawn button. Mouse
 * presses in Update reveal the next hint; DeadInTutorial resets the balls and shows the lose
 * panel, and the next press replays the step through NextTutorial, Step1 and Step2. TutorialShadow
 * and TutorialSkip count calls on levels 4 and 8 and walk through their hints until a PlayerPrefs
 * key records completion.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several TutorialManagers exist, the last to wake is kept.
    /// </summary>
    public static TutorialManager instance;
    public GameObject tutorial;
    public GameObject tutorial_shadow_skip;
    public GameObject hands;
    public GameObject hands_2;
    public GameObject bg1;
    public GameObject bg2;
    public GameObject LoseTutorial;
    public List<GameObject> lstText = new List<GameObject>();
    public List<GameObject> lstHands = new List<GameObject>();
    public List<GameObject> lstBG = new List<GameObject>();
    /// <summary>
    /// Set by Dead after a tutorial loss; the next mouse press consumes it to restart the step.
    /// </summary>
    private bool isClick;
    /// <summary>
    /// Keeps the first-press block in Update from running more than once per instance.
    /// </summary>
    private bool isClick_0;
    [HideInInspector] public int count = 0;
    /// <summary>
    /// Call counters for TutorialShadow and TutorialSkip; they start at zero on each load and are
    /// never reset here.
    /// </summary>
    private int countBalls_1 = 0;
    private int countBalls_2 = 0;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartDelay());
    }
    IEnumerator StartDelay()
    {
        yield return new WaitForSeconds(0.1f);
        // Only the value 1 starts the opening tutorial; a missing key reads 0, and
        // OnApplicationQuit turns 1 into 2.
        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {
            tutorial.SetActive(true);
            SpawnBalls.instance.lstBall[0].GetComponent<SplineWalker>().enabled = false;
            SpawnBalls.instance.lstBall[0].SetActive(true);
            SpawnBalls.instance.lstPointSpawn[0].SetActive(false);
            SpawnBalls.instance.lstPointSpawn[1].SetActive(true);
            // Dims dot 0 to alpha 50 of 255 and enlarges dot 1 by 1.25, marking the second spawn
            // point as chosen; the arrow and glow then take dot 1's x while keeping their own y.
            SpawnBalls.instance.lstDots[0].transform.localScale = new Vector3(1, 1, 1);
            SpawnBalls.instance.lstDots[0].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 50);
            SpawnBalls.instance.lstDots[1].transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            SpawnBalls.instance.lstDots[1].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            SpawnBalls.instance.arrow.transform.localPosition = new Vector2(SpawnBalls.instance.lstDots[1].transform.localPosition.x, SpawnBalls.instance.arrow.transform.localPosition.y);
            SpawnBalls.instance.glowBall.transform.localPosition = new Vector2(SpawnBalls.instance.arrow.transform.localPosition.x, SpawnBalls.instance.glowBall.transform.localPosition.y);
            GameManager.instance.btnSpawnBalls.GetComponent<Button>().enabled = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Runs on the first press after load even when the tutorial was not started, swapping to
        // bg1 and hands_2, re-enabling the spawn button and showing text 0.
        if (!isClick_0 && Input.GetMouseButtonDown(0))
        {
            bg2.SetActive(false);
            bg1.SetActive(true);
            hands.SetActive(false);
            hands_2.SetActive(true);
            GameManager.instance.btnSpawnBalls.GetComponent<Button>().enabled = true;
            DisplayText(0);
            isClick_0 = true;
        }
        // After a loss, the next press hides the lose panel, reruns NextTutorial and shows text 3;
        // the spawn button is disabled here and re-enabled 0.3 s later by Step1.
        if (isClick && Input.GetMouseButtonDown(0))
        {
            LoseTutorial.SetActive(false);
            NextTutorial();
            instance.DisplayText(3);
            isClick = false;
            GameManager.instance.btnSpawnBalls.GetComponent<Button>().enabled = false;
        }
    }
    public void DeadInTutorial()
    {
        StartCoroutine(Dead());
    }
    /// <summary>
    /// After 0.3 s both balls are hidden, their walkers rewound to 0 and moved back to
    /// Ball.startPos, so the replay starts from the same place.
    /// </summary>
    IEnumerator Dead()
    {
        yield return new WaitForSeconds(0.3f);
        SpawnBalls.instance.lstBall[0].SetActive(false);
        SpawnBalls.instance.lstBall[0].GetComponent<SplineWalker>().progress = 0;
        SpawnBalls.instance.lstBall[0].transform.localPosition = SpawnBalls.instance.lstBall[0].GetComponent<Ball>().startPos;
        SpawnBalls.instance.lstBall[1].SetActive(false);
        SpawnBalls.instance.lstBall[1].GetComponent<SplineWalker>().progress = 0;
        SpawnBalls.instance.lstBall[1].transform.localPosition = SpawnBalls.instance.lstBall[1].GetComponent<Ball>().startPos;
        LoseTutorial.SetActive(true);
        isClick = true;
        SpawnBalls.instance.checkWin = false;
        // GameObject.Find only sees active objects, so btnSpawnBall must be active; x scale 0
        // hides it until Step2 sets it back to 1.
        var _gameObject = GameObject.Find("btnSpawnBall");
        _gameObject.transform.localScale = new Vector3(0, _gameObject.transform.localScale.y, _gameObject.transform.localScale.z);
    }
    public void NextTutorial()
    {
        bg1.SetActive(true);
        StartCoroutine(Step1());
    }
    /// <summary>
    /// Step1 and Step2 let ball 0 walk its spline for 0.5 s, starting 0.3 s after NextTutorial,
    /// then freeze it and show the tap hint again.
    /// </summary>
    IEnumerator Step1()
    {
        yield return new WaitForSeconds(0.3f);
        SpawnBalls.instance.lstBall[0].GetComponent<SplineWalker>().enabled = true;
        SpawnBalls.instance.lstBall[0].SetActive(true);
        GameManager.instance.btnSpawnBalls.GetComponent<Button>().enabled = true;
        StartCoroutine(Step2());
    }
    IEnumerator Step2()
    {
        yield return new WaitForSeconds(0.5f);
        SpawnBalls.instance.lstBall[0].GetComponent<SplineWalker>().enabled = false;
        hands.SetActive(false);
        hands_2.SetActive(true);
        var _gameObject = GameObject.Find("btnSpawnBall");
        _gameObject.transform.localScale = new Vector3(1, _gameObject.transform.localScale.y, _gameObject.transform.localScale.z);
        SpawnBalls.instance.lstPointSpawn[1].SetActive(true);
    }
    public void DisableHands()
    {
        bg1.SetActive(false);
        hands_2.SetActive(false);
        bg2.SetActive(false);
        hands.SetActive(false);
        lstText.ForEach(s =>
        {
            s.SetActive(false);
        });
    }
    public void Begin()
    {
        StartCoroutine(Step0());
    }
    /// <summary>
    /// Waits 1 s after Begin, then stops ball 0 and shows the tap hint with the spawn button
    /// enabled.
    /// </summary>
    IEnumerator Step0()
    {
        yield return new WaitForSeconds(1f);
        SpawnBalls.instance.lstBall[0].GetComponent<SplineWalker>().enabled = false;
        bg1.SetActive(true);
        hands.SetActive(false);
        hands_2.SetActive(true);
        GameManager.instance.btnSpawnBalls.GetComponent<Button>().enabled = true;
    }
    /// <summary>
    /// Hides every entry, then shows the one at num; DisplayHands and DisplayBG follow the same
    /// pattern, and num must be a valid index.
    /// </summary>
    public void DisplayText(int num)
    {
        lstText.ForEach(s =>
        {
            s.SetActive(false);
        });
        lstText[num].SetActive(true);
    }
    public void DisplayHands(int num)
    {
        lstHands.ForEach(s =>
        {
            s.SetActive(false);
        });
        lstHands[num].SetActive(true);
    }
    public void DisplayBG(int num)
    {
        lstBG.ForEach(s =>
        {
            s.SetActive(false);
        });
        lstBG[num].SetActive(true);
    }
    public void TutorialShadow()
    {
        // The counter rises on every level 4 call, even after the key exists. Call 1 hides the
        // spawn button and leaves only group item 2 clickable, call 2 brings the button back with
        // the next hint, and call 3 saves the key and re-enables every group button; later calls
        // do nothing.
        if (GameManager._level == 4)
        {
            countBalls_1++;
            if (!PlayerPrefs.HasKey("TutorialShadow"))
            {
                if (countBalls_1 == 1)
                {
                    tutorial_shadow_skip.SetActive(true);
                    GameManager.instance.btnSpawnBalls.SetActive(false);
                    DisplayHands(1);
                    DisplayBG(0);
                    DisplayText(5);
                    GroupItem(2);
                }
                else if (countBalls_1 == 2)
                {
                    GameManager.instance.btnSpawnBalls.SetActive(true);
                    DisplayHands(0);
                    DisplayBG(1);
                    DisplayText(4);
                }
                else if (countBalls_1 == 3)
                {
                    PlayerPrefs.SetInt("TutorialShadow", 1);
                    tutorial_shadow_skip.SetActive(false);
                    GameManager.instance.lstGroupItems.ForEach(s =>
                    {
                        s.transform.GetChild(0).GetComponent<Button>().enabled = true;
                    });
                }
            }
        }
    }
    public void TutorialSkip()
    {
        // Same scheme on level 8, offset by one: the first call does nothing, call 2 shows the
        // hint and leaves only group item 1 clickable, and call 3 restores the button and saves
        // the key.
        if (GameManager._level == 8)
        {
            countBalls_2++;
            if (!PlayerPrefs.HasKey("TutorialSkip"))
            {
                if (countBalls_2 == 2)
                {
                    GameManager.instance.btnSpawnBalls.SetActive(false);
                    tutorial_shadow_skip.SetActive(true);
                    DisplayHands(2);
                    DisplayText(6);
                    DisplayBG(0);
                    GroupItem(1);
                }
                else if (countBalls_2 == 3)
                {
                    GameManager.instance.btnSpawnBalls.SetActive(true);
                    PlayerPrefs.SetInt("TutorialSkip", 1);
                    tutorial_shadow_skip.SetActive(false);
                    GameManager.instance.lstGroupItems.ForEach(s =>
                    {
                        s.transform.GetChild(0).GetComponent<Button>().enabled = true;
                    });
                }
            }
        }
    }
    /// <summary>
    /// Turns off the button on child 0 of every group item except the one at index.
    /// </summary>
    private void GroupItem(int index)
    {
        // The button at index keeps whatever state it already had.
        for (int i = 0; i < GameManager.instance.lstGroupItems.Count; i++)
        {
            if (i != index)
            {
                GameManager.instance.lstGroupItems[i].transform.GetChild(0).GetComponent<Button>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Quitting while the opening tutorial is pending, or while on level 4 or 8, records it as
    /// done, so that hint will not show on the next launch even if it was never reached.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {
            PlayerPrefs.SetInt("Tutorial", 2);
        }
        if (GameManager._level == 4)
        {
            PlayerPrefs.SetInt("TutorialShadow", 1);
        }
        if (GameManager._level == 8)
        {
            PlayerPrefs.SetInt("TutorialSkip", 1);
        }
    }
}
