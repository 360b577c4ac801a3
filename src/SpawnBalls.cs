/*
 * Runs one level of a ball-launching puzzle. Each Spawn call releases the next ball in lstBall
 * onto its spline, moves the arrow and the enlarged dot to the next spawn point, and relights the
 * matching map line. Update watches the last ball's spline progress to run the win sequence, fades
 * the balls' music after a death or while a popup is open, and hides the dot row once every ball
 * is out. Die, Replay and the hint methods handle losing and reloading the scene, and the Replay
 * PlayerPrefs key carries a hint request across the reload. Wins, launches and failures also
 * advance mission counters kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpawnBalls : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the copy in the most recently loaded scene.
    /// </summary>
    public static SpawnBalls instance;
    /// <summary>
    /// Static, so it outlives a scene reload. Die sets it to false, which makes Update fade every
    /// track in lstAudio down. Awake and Replay set it back to true.
    /// </summary>
    public static bool isClick = true;
    public GameObject arrow;
    public GameObject glowBall;

    [HideInInspector]
    public int numBall;

    /// <summary>
    /// Index of the spawn point that comes next. It is shared by lstPointSpawn, lstDots and
    /// lstMapLine, so those lists must be at least as long as the highest value it reaches. It only
    /// goes up to lstPointSpawn.Count - 1.
    /// </summary>
    [HideInInspector]
    public int numArrow;

    /// <summary>
    /// Static, so it keeps counting across scene reloads. Die raises it once per life and a win
    /// sets it back to 0.
    /// </summary>
    public static int countFail;
    /// <summary>
    /// Set once the last ball is launched, or by SkipBall when all remaining balls are out. Update
    /// then waits for the last ball to near the end of its spline before running the win.
    /// </summary>
    [HideInInspector]
    public bool checkWin;
    /// <summary>
    /// Inspector flags. The win sequence reads them to decide which shape-loop missions this level
    /// adds to.
    /// </summary>
    public bool isLoopCircle;
    public bool isLoopTriangular;
    public bool isLoopHexagon;
    /// <summary>
    /// Working copies of the mission counters. Each one is loaded from PlayerPrefs, possibly
    /// capped, and written back by its mission method.
    /// </summary>
    int countSumM1;
    int countSumM2;
    int countSumM3;
    int countSumM4;
    int countSumM5;
    int countSumM6;
    int countSumM7;
    int countSumM8;

    /// <summary>
    /// Balls in launch order. SkipBall can remove entries, so positions after index can shift.
    /// </summary>
    public List<GameObject> lstBall = new List<GameObject>();
    /// <summary>
    /// Spawn markers, one per launch position. Only the entry at numArrow is shown.
    /// </summary>
    public List<GameObject> lstPointSpawn = new List<GameObject>();
    /// <summary>
    /// Dot sprites beneath the spawn points. The one at numArrow is drawn at 1.25 scale, and its x
    /// position places the arrow.
    /// </summary>
    public List<GameObject> lstDots = new List<GameObject>();
    /// <summary>
    /// One music object per ball, indexed like lstBall. A track is raised toward full volume only
    /// once its ball has been launched.
    /// </summary>
    public List<GameObject> lstAudio = new List<GameObject>();
    /// <summary>
    /// Map lines indexed by numArrow. Each one carries either a LineRenderer or SpriteRenderer
    /// together with MapLine, or a WorldLine.
    /// </summary>
    public List<GameObject> lstMapLine = new List<GameObject>();
    public List<GameObject> lstHintBalls = new List<GameObject>();
    public List<GameObject> lstFakeDoubleTrap = new List<GameObject>();

    /// <summary>
    /// The ball chosen by ShadowBall. WaitResetShadowBall clears its shield later.
    /// </summary>
    [HideInInspector]
    public GameObject shadowBall;
    [HideInInspector]
    public GameObject allDots;
    public GameObject hint;
    public GameObject trap;
    public GameObject switchTrap;
    public static bool isDead;
    public delegate void MultiBall();
    public static event MultiBall OnNextBall;

    /// <summary>
    /// -1 means no ball has been launched yet. Spawn raises it by one per launch and never lets it
    /// pass lstBall.Count - 1.
    /// </summary>
    [HideInInspector]
    public int index = -1;
    /// <summary>
    /// Music level used for the fade-out after death. It drops by one per second from 1 and stops
    /// at 0.
    /// </summary>
    private float volume = 1f;
    /// <summary>
    /// Level that launched tracks are held at while a popup is open. It is set back to 0 whenever
    /// isClick is false.
    /// </summary>
    private float volumeIsShowPopup = 0;
    /// <summary>
    /// Seconds since the last ball reached 95% of its spline. The win only goes ahead once this is
    /// at least 2.
    /// </summary>
    private float countTime;
    private bool checkProgress;
    /// <summary>
    /// Becomes true on the first launch. Before that, Update leaves the music volumes alone.
    /// </summary>
    private bool isSpawn;
    private bool isLose;

    private void Awake()
    {
        instance = this;
        isDead = false;
        isClick = true;
    }
    /// <summary>
    /// Order matters here. The spawn point is placed first, the dot sprites are set before the
    /// tagged dots root is looked up, and all map lines are reset before the current one is lit.
    /// </summary>
    private void Start()
    {
        ActivePointSpawn(0);
        // A value of 1 means the previous scene was reloaded through UseHint. It is cleared
        // straight away, so a later plain reload does not show the hint again.
        if (PlayerPrefs.GetInt("Replay") == 1)
        {
            PlayerPrefs.SetInt("Replay", 0);
            StartCoroutine(ResetHint());
            StartCoroutine(ActiveHint());
        }
        SetDots_Ball();
        allDots = GameObject.FindGameObjectWithTag("dots");
        ResetMapColor(false,false);
        SetMapColor();
    }
    private void Update()
    {
        // Once the last ball is near the end of its spline, this counts up to 2 seconds and keeps
        // the countdown object visible. It stops adding after 2, so countTime stays at 2 or more
        // until the win sets it back to 0.
        if (checkProgress == true)
        {
            countTime += Time.deltaTime;
            GameManager.instance.countDown.SetActive(true);
            if (countTime >= 2)
            {
                checkProgress = false;
            }
        }

        // lstBall.Last() is only read when checkWin is true, because of the short-circuit &&.
        if ((checkWin == true) && (lstBall.Last().GetComponent<SplineWalker>().progress >= .95f))
        {
            checkProgress = true;
            // The win event flag is used up the first time it is seen. The win runs only if
            // countTime has already reached 2 at that moment.
            if (EventAnimation.isEventWin)
            {
                EventAnimation.isEventWin = false;
                if (countTime >= 2)
                {
                    checkWin = false;
                    // Ball colliders are switched off before anything else, so nothing hit during
                    // the celebration can trigger Die.
                    lstBall.ForEach(s => { s.GetComponent<Collider2D>().enabled = false; });
                    GameManager.instance.Win(true);
                    TimesLoop();
                    if (isLoopHexagon)
                    {
                        LoopHexagon();
                    }
                    if (isLoopCircle)
                    {
                        LoopCircle();
                    }
                    if (isLoopTriangular)
                    {
                        LoopTriangular();
                    }
                    lstBall.ForEach(s => { s.GetComponent<Ball>().Win(); });
                    lstDots.ForEach(s => { s.transform.localScale = new Vector3(1, 1, 1); });
                    arrow.SetActive(false);
                    // At the last level nothing is saved and CurrentLevel is left alone. For level
                    // 3, lv3 is saved with all three flags true. lv4 is created with (true, false,
                    // false) only if it has no key yet, so an existing lv4 keeps its stored
                    // values, and CurrentLevel becomes "lv4".
                    if (GameManager._level < GameManager.maxLevel)
                    {
                        GameManager.SaveLevel("lv" + GameManager._level, true, true, true);
                        int nextLevel = GameManager._level + 1;
                        if (!PlayerPrefs.HasKey("lv" + nextLevel))
                        {
                            GameManager.SaveLevel("lv" + nextLevel, true, false, false);
                        }
                        PlayerPrefs.SetString("CurrentLevel", "lv" + nextLevel);
                    }
                    countTime = 0;
                    TurnOffDots();
                    ResetMapColor(true,true);
                    GameManager.instance.lstrButton_SE_RE.ForEach(s => { s.enabled = false; });
                    countFail = 0;
                    Bridge.instance.LevelCompleted(GameManager._level);
                }
            }
        }
        // After a death, every track's volume is set to the falling value each frame. The value is
        // clamped at 0 only after it has been applied.
        if (isClick == false)
        {
            volume -= Time.deltaTime;
            foreach (GameObject item in lstAudio)
            {
                if (SoundsManager.b_musicMute == false)
                {
                    item.GetComponent<AudioSource>().volume = volume;
                }
            }
            if (volume <= 0)
            {
                volume = 0;
            }
            volumeIsShowPopup = 0;
        }
        else
        {
            // Only tracks 0..index (the balls launched so far) are changed. A popup holds them
            // near 0.3, and otherwise they rise by one per second up to 1. Example: at 60 fps a
            // track at 0.3 reaches 1 in about 0.7 seconds.
            if (isSpawn == true)
            {
                if (GameManager.instance.isShowPopup == true)
                {
                    volumeIsShowPopup -= Time.deltaTime;
                    if (SoundsManager.b_musicMute == false)
                    {
                        for (int i = 0; i <= index; i++)
                        {
                            lstAudio[i].GetComponent<AudioSource>().volume = volumeIsShowPopup;
                            if (volumeIsShowPopup <= 0.3f)
                            {
                                volumeIsShowPopup = 0.3f;
                            }
                        }
                    }
                }
                else
                {
                    if (SoundsManager.b_musicMute == false)
                    {
                        for (int i = 0; i <= index; i++)
                        {
                            lstAudio[i].GetComponent<AudioSource>().volume += Time.deltaTime;
                            if (lstAudio[i].GetComponent<AudioSource>().volume >= 1f)
                            {
                                lstAudio[i].GetComponent<AudioSource>().volume = 1;
                            }
                        }
                    }
                }
            }
        }
        // When every ball is active, the dot row is switched off. TurnOffDots does nothing after
        // the first time because it checks activeInHierarchy.
        if (CheckObjectsActive() == true)
        {
            TurnOffDots();
        }
    }
    /// <summary>
    /// Replay only asks for the scene to load, so the key set afterwards is already stored when
    /// Start runs in the reloaded scene. Start then shows the hint.
    /// </summary>
    public void UseHint()
    {
        Replay();
        PlayerPrefs.SetInt("Replay", 1);
    }
    IEnumerator ResetHint()
    {
        yield return new WaitForSeconds(0.01f);
    }
    /// <summary>
    /// The hint appears 0.6 seconds into the reloaded level. The trap is hidden while the hint
    /// plays, and InActive_Hint shows it again.
    /// </summary>
    IEnumerator ActiveHint()
    {
        yield return new WaitForSeconds(0.6f);
        hint.SetActive(true);
        SoundsManager.instance.Sounds("Hint");
        if (trap != null)
        {
            trap.SetActive(false);
        }
        if (switchTrap != null)
        {
            switchTrap.GetComponent<SwitchTrap>().ResetRotate();
        }
    }
    /// <summary>
    /// Launches the next ball. Example with three balls: the first call moves index from -1 to 0
    /// and numArrow from 0 to 1. The third call gives index 2, which is Count - 1, so checkWin is
    /// set, the last spawn point is hidden and, outside the tutorial, the spawn button is removed.
    /// </summary>
    public void Spawn()
    {
        isSpawn = true;
        // The arrow moves to the following spawn point before the ball at index is shown.
        if (numArrow < lstPointSpawn.Count - 1)
        {
            numArrow++;
        }
        SoundsManager.instance.SoundBall();
        // Tutorial mode turns on the first ball's walker directly. It also disables the spawn
        // button after the first and second launches, so the tutorial decides when the next launch
        // is allowed.
        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {
            TutorialManager.instance.count++;
            lstBall[0].GetComponent<SplineWalker>().enabled = true;
            TutorialManager.instance.DisableHands();
            if (TutorialManager.instance.count == 1)
            {
                TutorialManager.instance.Begin();
                TutorialManager.instance.DisplayText(2);
                GameManager.instance.btnSpawnBalls.GetComponent<Button>().enabled = false;
            }
            if (TutorialManager.instance.count == 2)
            {
                GameManager.instance.btnSpawnBalls.GetComponent<Button>().enabled = false;
            }
        }
        TutorialManager.instance.TutorialShadow();
        TutorialManager.instance.TutorialSkip();
        if (index < lstBall.Count)
        {
            // While paused, index does not move, so the current ball is shown again instead of a
            // new one, and no launch is counted.
            if (GameManager.instance.isPause == false)
            {
                index += 1;
                TimesBall();
            }
            // This clamp keeps index valid after SkipBall has shortened lstBall.
            if (index >= lstBall.Count)
            {
                index = lstBall.Count - 1;
            }
            if (index == lstBall.Count - 1)
            {
                checkWin = true;
            }
            lstBall[index].SetActive(true);
            // While more balls remain, the arrow and highlighted dot move to numArrow.
            if (index + 1 < lstBall.Count)
            {
                ActivePointSpawn(numArrow);
                lstPointSpawn[index].SetActive(false);
            }
            if (index + 1 == lstBall.Count)
            {
                lstPointSpawn.Last().SetActive(false);
                if (PlayerPrefs.GetInt("Tutorial") != 1)
                {
                    GameManager.instance.btnSpawnBalls.SetActive(false);
                }
                GameManager.instance.lstGroupItems.ForEach(s => { s.GetComponent<ItemsInGame>().GuideUseItems_1(false, true, 1); });
                GameManager.instance.lstGroupItems.ForEach(s => { s.GetComponent<ItemsInGame>().GuideUseItems_2(false); });
            }

            OnNextBall?.Invoke();
            // The music for this ball is switched on. From the next frame Update also starts
            // raising its volume, because index now includes it.
            if (lstAudio[index] != null)
            {
                lstAudio[index].GetComponent<Music>().isActiveMusic = true;
            }
            if (GameManager.isClick_ShadowBall == true)
            {
                GameManager.isClick_ShadowBall = false;
            }
            TurnOffGroupItems(false);
            // Every line is reset first and then only the current one is lit. Calling these in the
            // other order would lose the highlight. Once all balls are out, the lines are reset
            // again so none stays lit.
            ResetMapColor(false,false);
            SetMapColor();
            if (CheckObjectsActive() == true)
            {
                ResetMapColor(false,false);
            }
            // Compares by reference. The first ball plays the start effect from child 0, and every
            // later ball uses child 1.
            if (lstBall[index] == lstBall.First())
            {
                GameManager.instance.EffStartFirstBall.transform.GetChild(0).position = lstBall[index].transform.position;
                GameManager.instance.EffStartFirstBall.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                GameManager.instance.EffStartFirstBall.transform.GetChild(1).position = lstBall[index].transform.position;
                GameManager.instance.EffStartFirstBall.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Only acts once every ball is active. Spawn passes false, so the item buttons are disabled
    /// once the last ball is out.
    /// </summary>
    public void TurnOffGroupItems(bool enable)
    {
        if (CheckObjectsActive() == true)
        {
            for (int i = 0; i < GameManager.instance.lstGroupItems.Count; i++)
            {
                GameManager.instance.lstGroupItems[i].transform.GetChild(0).GetComponent<Button>().enabled = enable;
            }
        }
    }
    /// <summary>
    /// Moves the full-dots effect to the dot root's local position at the moment the root is
    /// hidden.
    /// </summary>
    private void TurnOffDots()
    {
        if (allDots.activeInHierarchy == true)
        {
            allDots.SetActive(false);
            GameManager.instance.Eff_FullDots.transform.position = allDots.transform.localPosition;
        }
    }
    /// <summary>
    /// Places everything from the numArrow field. Every call in this class passes numArrow, or 0
    /// from Start while numArrow is still 0, so the two always match here. Example: numArrow 2
    /// shows lstPointSpawn[2], moves the arrow to lstDots[2]'s x and enlarges lstDots[2] to 1.25.
    /// </summary>
    public void ActivePointSpawn(int num)
    {
        lstPointSpawn.ForEach(s => { s.SetActive(false); });
        lstPointSpawn[numArrow].SetActive(true);
        arrow.transform.localPosition = new Vector3(lstDots[numArrow].transform.localPosition.x, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
        if (glowBall != null)
        {
            glowBall.transform.localPosition = new Vector3(lstDots[numArrow].transform.localPosition.x, lstDots[numArrow].transform.localPosition.y, glowBall.transform.localPosition.z);
        }
        lstDots[numArrow].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        lstDots.ForEach(s => { s.transform.localScale = new Vector3(1, 1, 1); });
        lstDots[numArrow].transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
    }
    /// <summary>
    /// Reloading the active scene builds a fresh copy of this component. Static fields such as
    /// countFail survive the reload.
    /// </summary>
    public void Replay()
    {
        isClick = true;
        GameManager.instance.Win(false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// Turning off the spline walker and setting gravity scale 3 makes every ball fall. Setting
    /// isClick to false starts the music fade in Update. The lose popup follows 1 second later
    /// through Delay_Lose.
    /// </summary>
    public void Die()
    {
        isDead = true;
        GameManager.instance.countDown.SetActive(false);
        isClick = false;
        foreach (GameObject item in lstBall)
        {
            item.GetComponent<Rigidbody2D>().gravityScale = 3;
            item.GetComponent<SplineWalker>().enabled = false;
        }
        Camera.main.GetComponent<CameraManager>().shakeAmount = 1.5f;
        Camera.main.GetComponent<CameraManager>().VibrateForTime(0.5f);
        GameManager.instance.lstGroupItems.ForEach(a => { a.transform.GetChild(0).GetComponent<Button>().enabled = false; });
        StartCoroutine(Delay_Lose());
        GameManager.instance.lstrButton_SE_RE.ForEach(s => { s.enabled = false; });
        // isLose makes the fail counter and the failed-levels mission go up only once per life,
        // even if Die is called again.
        if (isLose == false)
        {
            isLose = true;
            countFail++;
            TimesLevelFailed();
        }
        GameManager.instance.lstGroupItems.ForEach(s => { s.GetComponent<ItemsInGame>().GuideUseItems_1(false, true, 1); });
        GameManager.instance.lstGroupItems.ForEach(s => { s.GetComponent<ItemsInGame>().GuideUseItems_2(false); });
    }
    private IEnumerator Delay_Lose()
    {
        yield return new WaitForSeconds(1f);
        GameManager.instance.Lose(true);
    }
    /// <summary>
    /// The level is only reloaded when the hint is not already showing.
    /// </summary>
    public void Hint_Click()
    {
        if (hint.activeSelf == false)
        {
            Replay();
        }
    }
    /// <summary>
    /// Closes the hint. Hint balls go back to their starting state, and the trap hidden by
    /// ActiveHint is shown again.
    /// </summary>
    public void InActive_Hint()
    {
        hint.SetActive(false);
        if (lstHintBalls.Count > 0)
        {
            SetDefaultHint();
        }
        if (trap != null)
        {
            trap.SetActive(true);
        }
        if (switchTrap != null)
        {
            switchTrap.GetComponent<SwitchTrap>().ResetRotate();
        }
    }
    /// <summary>
    /// Clears a pending hint request, so a new session does not start with the hint open.
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("Replay", 0);
    }
    /// <summary>
    /// Shields the next ball waiting to launch and removes its sprite. That is lstBall[0] when
    /// nothing has launched yet, or lstBall[index + 1] otherwise. The ball is kept in shadowBall,
    /// and the visible spawn point changes its sprite. Nothing happens once the last ball has been
    /// launched.
    /// </summary>
    public void ShadowBall()
    {
        if (index < lstBall.Count - 1)
        {
            if (index == -1)
            {
                lstBall.First().GetComponent<Ball>().isShield = true;
                lstBall.First().GetComponent<SpriteRenderer>().sprite = null;
                shadowBall = lstBall.First();
            }
            if (index >= 0)
            {
                lstBall[index + 1].GetComponent<Ball>().isShield = true;
                shadowBall = lstBall[index + 1];
                lstBall[index + 1].GetComponent<SpriteRenderer>().sprite = null;
            }

            CheckArrowShadowBall().GetComponent<PointSpawn>().ChangeSprite();
        }
    }
    public void ResetShadowBall()
    {
        StartCoroutine(WaitResetShadowBall());
    }
    /// <summary>
    /// After 0.01 seconds, clears the shield on the ball chosen by ShadowBall and plays its move
    /// effect. It needs ShadowBall to have set shadowBall first.
    /// </summary>
    public IEnumerator WaitResetShadowBall()
    {
        yield return new WaitForSeconds(0.01f);
        shadowBall.GetComponent<Ball>().isShield = false;
        shadowBall.GetComponent<Ball>().Eff_Move();
    }
    /// <summary>
    /// Takes the next waiting ball out of lstBall and moves the arrow and map highlight on by one.
    /// Example: three balls with index 1, so two are out. lstBall[2] is removed, both remaining
    /// balls are active, so checkWin is set and every spawn point is hidden.
    /// </summary>
    public void SkipBall()
    {
        if (index < lstBall.Count - 1)
        {
            if (numArrow < lstPointSpawn.Count - 1)
            {
                numArrow += 1;
                ActivePointSpawn(numArrow);
                ResetMapColor(false,false);
                SetMapColor();
            }
            if (index == -1)
            {
                lstBall.RemoveAt(0);
            }
            if (index >= 0)
            {
                lstBall.RemoveAt(index + 1);
                if (CheckObjectsActive() == true)
                {
                    checkWin = true;
                    lstPointSpawn.ForEach(s => { s.SetActive(false); });
                }
            }
        }
    }
    /// <summary>
    /// Returns true for an empty list as well, because All has no element to fail.
    /// </summary>
    private bool CheckObjectsActive()
    {
        return lstBall.All(obj => obj.gameObject.activeInHierarchy);
    }
    /// <summary>
    /// Returns the first spawn point active in the hierarchy, or null if none is.
    /// </summary>
    public GameObject CheckArrowShadowBall()
    {
        return lstPointSpawn.Find(s => s.gameObject.activeInHierarchy == true);
    }
    /// <summary>
    /// Hides every hint ball: scale 0, effect 8 off, walker stopped at progress 0. If the hint is
    /// on screen, HintDefault restarts the first ball after 0.5 seconds.
    /// </summary>
    public void SetLoopHint()
    {
        for (int i = 0; i < lstHintBalls.Count; i++)
        {
            lstHintBalls[i].GetComponent<Ball>().lstEffectBall[8].SetActive(false);
            lstHintBalls[i].transform.localScale = new Vector3(0, 0, 0);
            lstHintBalls[i].GetComponent<HintTime>().ResetPosition();
            lstHintBalls[i].GetComponent<SplineWalker>().enabled = false;
            lstHintBalls[i].GetComponent<SplineWalker>().progress = 0;
        }
        if (hint.activeInHierarchy == true)
        {
            StartCoroutine(HintDefault());
        }
    }
    IEnumerator HintDefault()
    {
        yield return new WaitForSeconds(0.5f);
        lstHintBalls[0].GetComponent<Ball>().lstEffectBall[8].SetActive(true);
        HintTime.end = false;
        lstHintBalls[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        lstHintBalls[0].GetComponent<SplineWalker>().enabled = true;
        lstHintBalls[0].GetComponent<SpriteRenderer>().enabled = true;
        ResetFakeTrap();
    }
    /// <summary>
    /// Does the same reset as SetLoopHint, but restarts the first hint ball straight away at scale
    /// 1.5 with no delay.
    /// </summary>
    private void SetDefaultHint()
    {
        for (int i = 0; i < lstHintBalls.Count; i++)
        {
            if (i == 0)
            {
                lstHintBalls[i].GetComponent<Ball>().lstEffectBall[8].SetActive(true);
                lstHintBalls[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                lstHintBalls[0].GetComponent<SplineWalker>().enabled = true;
                lstHintBalls[0].GetComponent<SplineWalker>().progress = 0;
                lstHintBalls[0].GetComponent<HintTime>().ResetPosition();
            }
            else
            {
                lstHintBalls[i].GetComponent<Ball>().lstEffectBall[8].SetActive(false);
                lstHintBalls[i].transform.localScale = new Vector3(0, 0, 0);
                lstHintBalls[i].GetComponent<HintTime>().ResetPosition();
                lstHintBalls[i].GetComponent<SplineWalker>().enabled = false;
                lstHintBalls[i].GetComponent<SplineWalker>().progress = 0;
            }
        }
        ResetFakeTrap();
    }
    /// <summary>
    /// Puts each fake double trap back to its saved progress and resets the switch trap's rotation,
    /// so the hint replays from the same layout.
    /// </summary>
    private void ResetFakeTrap()
    {
        if (lstFakeDoubleTrap.Count > 0)
        {
            lstFakeDoubleTrap.ForEach(s => { s.GetComponent<SplineWalker>().progress = s.GetComponent<DoubleTrap>().oldProgress; });
        }
        if (switchTrap != null)
        {
            switchTrap.GetComponent<SwitchTrap>().ResetRotate();
        }
    }
    /// <summary>
    /// Lights the line at numArrow. Renderer-based lines use MapLine.LineColor. A WorldLine is made
    /// to shine, rebuilt and moved to z -1, in place of the -2 that ResetMapColor gives it.
    /// </summary>
    public void SetMapColor()
    {
        if (lstMapLine.Count > 0)
        {
            if ((lstMapLine[numArrow].GetComponent<LineRenderer>() != null) || (lstMapLine[numArrow].GetComponent<SpriteRenderer>() != null))
            {
                lstMapLine[numArrow].GetComponent<MapLine>().LineColor();
            }
            else if (lstMapLine[numArrow].GetComponent<geniikw.DataRenderer2D.WorldLine>() != null)
            {
                lstMapLine[numArrow].GetComponent<geniikw.DataRenderer2D.WorldLine>().isShine = true;
                lstMapLine[numArrow].GetComponent<geniikw.DataRenderer2D.WorldLine>().UpdateGeometry();
                lstMapLine[numArrow].transform.localPosition = new Vector3(lstMapLine[numArrow].transform.localPosition.x, lstMapLine[numArrow].transform.localPosition.y, -1);
            }
        }
    }
    /// <summary>
    /// Resets every map line. A win gives renderer-based lines their line colour instead of the
    /// reset colour. WorldLines take the shine flag and go back to z -2.
    /// </summary>
    public void ResetMapColor(bool shine,bool win)
    {
        if (lstMapLine.Count > 0)
        {
            for (int i = 0; i < lstMapLine.Count; i++)
            {
                if ((lstMapLine[i].GetComponent<LineRenderer>() != null) || (lstMapLine[i].GetComponent<SpriteRenderer>() != null))
                {
                    if (win)
                    {
                        lstMapLine[i].GetComponent<MapLine>().LineColor();
                    }
                    else
                    {
                        lstMapLine[i].GetComponent<MapLine>().ResetColor();
                    }
                }
                else if (lstMapLine[i].GetComponent<geniikw.DataRenderer2D.WorldLine>() != null)
                {
                    lstMapLine[i].GetComponent<geniikw.DataRenderer2D.WorldLine>().isShine = shine;
                    lstMapLine[i].GetComponent<geniikw.DataRenderer2D.WorldLine>().UpdateGeometry();
                    lstMapLine[i].transform.localPosition = new Vector3(lstMapLine[i].transform.localPosition.x, lstMapLine[i].transform.localPosition.y, -2);
                }
            }
        }
    }
    /// <summary>
    /// Applies the selected ball skin to every dot. A missing IDBall key reads as 0, and values
    /// outside 0 to 6 leave the sprites unchanged.
    /// </summary>
    public void SetDots_Ball()
    {
        if (PlayerPrefs.GetInt("IDBall") == 0)
        {
            lstDots.ForEach(s => { s.GetComponent<SpriteRenderer>().sprite = GameManager.instance.lstSpriteBall[0]; });
        }
        else if (PlayerPrefs.GetInt("IDBall") == 1)
        {
            lstDots.ForEach(s => { s.GetComponent<SpriteRenderer>().sprite = GameManager.instance.lstSpriteBall[1]; });
        }
        else if (PlayerPrefs.GetInt("IDBall") == 2)
        {
            lstDots.ForEach(s => { s.GetComponent<SpriteRenderer>().sprite = GameManager.instance.lstSpriteBall[2]; });
        }
        else if (PlayerPrefs.GetInt("IDBall") == 3)
        {
            lstDots.ForEach(s => { s.GetComponent<SpriteRenderer>().sprite = GameManager.instance.lstSpriteBall[3]; });
        }
        else if (PlayerPrefs.GetInt("IDBall") == 4)
        {
            lstDots.ForEach(s => { s.GetComponent<SpriteRenderer>().sprite = GameManager.instance.lstSpriteBall[4]; });
        }
        else if (PlayerPrefs.GetInt("IDBall") == 5)
        {
            lstDots.ForEach(s => { s.GetComponent<SpriteRenderer>().sprite = GameManager.instance.lstSpriteBall[5]; });
        }
        else if (PlayerPrefs.GetInt("IDBall") == 6)
        {
            lstDots.ForEach(s => { s.GetComponent<SpriteRenderer>().sprite = GameManager.instance.lstSpriteBall[6]; });
        }
    }
    /// <summary>
    /// The mission1 to mission3 keys hold the type of each active mission slot. Type 6 is counted
    /// here. countMission6 selects the target: 10, 20 or 40. The cap is checked against the stored
    /// count from before this win. Example: stored 10 with target 10 gives 11, which is capped to
    /// 10. Stored 9 gives 10 with no cap.
    /// </summary>
    private void LoopHexagon()
    {
        if ((PlayerPrefs.GetInt("mission1") == 6) || (PlayerPrefs.GetInt("mission2") == 6) || (PlayerPrefs.GetInt("mission3") == 6))
        {
            countSumM6 = PlayerPrefs.GetInt("countSumM6") + 1;
        }
        // countSumM6 is written back whether or not a slot held type 6.
        if (PlayerPrefs.GetInt("countMission6") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM6") >= 10)
            {
                countSumM6 = 10;
            }
            MissionManager.SaveMission("SumM6", 10, countSumM6);
        }
        else if (PlayerPrefs.GetInt("countMission6") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM6") >= 20)
            {
                countSumM6 = 20;
            }
            MissionManager.SaveMission("SumM6", 20, countSumM6);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM6") >= 40)
            {
                countSumM6 = 40;
            }
            MissionManager.SaveMission("SumM6", 40, countSumM6);
        }

        PlayerPrefs.SetInt("countSumM6", countSumM6);
    }
    /// <summary>
    /// The same scheme as LoopHexagon, for mission type 4 with targets of 10, 20 or 40.
    /// </summary>
    private void LoopCircle()
    {
        if ((PlayerPrefs.GetInt("mission1") == 4) || (PlayerPrefs.GetInt("mission2") == 4) || (PlayerPrefs.GetInt("mission3") == 4))
        {
            countSumM4 = PlayerPrefs.GetInt("countSumM4") + 1;
        }
        if (PlayerPrefs.GetInt("countMission4") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM4") >= 10)
            {
                countSumM4 = 10;
            }
            MissionManager.SaveMission("SumM4", 10, countSumM4);
        }
        else if (PlayerPrefs.GetInt("countMission4") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM4") >= 20)
            {
                countSumM4 = 20;
            }
            MissionManager.SaveMission("SumM4", 20, countSumM4);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM4") >= 40)
            {
                countSumM4 = 40;
            }
            MissionManager.SaveMission("SumM4", 40, countSumM4);
        }
        PlayerPrefs.SetInt("countSumM4", countSumM4);
    }
    /// <summary>
    /// The same scheme for mission type 5, with targets of 10, 20 or 40.
    /// </summary>
    private void LoopTriangular()
    {
        if ((PlayerPrefs.GetInt("mission1") == 5) || (PlayerPrefs.GetInt("mission2") == 5) || (PlayerPrefs.GetInt("mission3") == 5))
        {
            countSumM5 = PlayerPrefs.GetInt("countSumM5") + 1;
        }
        if (PlayerPrefs.GetInt("countMission5") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM5") >= 10)
            {
                countSumM5 = 10;
            }
            MissionManager.SaveMission("SumM5", 10, countSumM5);
        }
        else if (PlayerPrefs.GetInt("countMission5") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM5") >= 20)
            {
                countSumM5 = 20;
            }
            MissionManager.SaveMission("SumM5", 20, countSumM5);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM5") >= 40)
            {
                countSumM5 = 40;
            }
            MissionManager.SaveMission("SumM5", 40, countSumM5);
        }
        PlayerPrefs.SetInt("countSumM5", countSumM5);
    }
    /// <summary>
    /// Called on every win. It counts toward mission type 1, with targets of 20, 40 or 60 chosen by
    /// countMission1.
    /// </summary>
    private void TimesLoop()
    {
        if ((PlayerPrefs.GetInt("mission1") == 1) || (PlayerPrefs.GetInt("mission2") == 1) || (PlayerPrefs.GetInt("mission3") == 1))
        {
            countSumM1 = PlayerPrefs.GetInt("countSumM1") + 1;
        }
        if (PlayerPrefs.GetInt("countMission1") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM1") >= 20)
            {
                countSumM1 = 20;
            }
            MissionManager.SaveMission("SumM1", 20, countSumM1);
        }
        else if (PlayerPrefs.GetInt("countMission1") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM1") >= 40)
            {
                countSumM1 = 40;
            }
            MissionManager.SaveMission("SumM1", 40, countSumM1);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM1") >= 60)
            {
                countSumM1 = 60;
            }
            MissionManager.SaveMission("SumM1", 60, countSumM1);
        }
        PlayerPrefs.SetInt("countSumM1", countSumM1);
    }
    /// <summary>
    /// Called for each launch that moves index. It counts toward mission type 2, with targets of
    /// 120, 220 or 350.
    /// </summary>
    private void TimesBall()
    {
        if ((PlayerPrefs.GetInt("mission1") == 2) || (PlayerPrefs.GetInt("mission2") == 2) || (PlayerPrefs.GetInt("mission3") == 2))
        {
            countSumM2 = PlayerPrefs.GetInt("countSumM2") + 1;
        }
        if (PlayerPrefs.GetInt("countMission2") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM2") >= 120)
            {
                countSumM2 = 120;
            }
            MissionManager.SaveMission("SumM2", 120, countSumM2);
        }
        else if (PlayerPrefs.GetInt("countMission2") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM2") >= 220)
            {
                countSumM2 = 220;
            }
            MissionManager.SaveMission("SumM2", 220, countSumM2);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM2") >= 350)
            {
                countSumM2 = 350;
            }
            MissionManager.SaveMission("SumM2", 350, countSumM2);
        }
        PlayerPrefs.SetInt("countSumM2", countSumM2);
    }
    /// <summary>
    /// The same scheme for mission type 3, with targets of 7, 14 or 22. No caller appears in this
    /// class.
    /// </summary>
    public void TimesSuccessShadow()
    {
        if ((PlayerPrefs.GetInt("mission1") == 3) || (PlayerPrefs.GetInt("mission2") == 3) || (PlayerPrefs.GetInt("mission3") == 3))
        {
            countSumM3 = PlayerPrefs.GetInt("countSumM3") + 1;
        }
        if (PlayerPrefs.GetInt("countMission3") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM3") >= 7)
            {
                countSumM3 = 7;
            }
            MissionManager.SaveMission("SumM3", 7, countSumM3);
        }
        else if (PlayerPrefs.GetInt("countMission3") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM3") >= 14)
            {
                countSumM3 = 14;
            }
            MissionManager.SaveMission("SumM3", 14, countSumM3);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM3") >= 22)
            {
                countSumM3 = 22;
            }
            MissionManager.SaveMission("SumM3", 22, countSumM3);
        }
        PlayerPrefs.SetInt("countSumM3", countSumM3);
    }
    /// <summary>
    /// Counts failed levels, once per lost level. Targets are 5, 10 and 15.
    /// </summary>
    private void TimesLevelFailed()
    {
        // Die calls this only on the first death of a life, guarded by isLose.
        if ((PlayerPrefs.GetInt("mission1") == 7) || (PlayerPrefs.GetInt("mission2") == 7) || (PlayerPrefs.GetInt("mission3") == 7))
        {
            countSumM7 = PlayerPrefs.GetInt("countSumM7") + 1;
        }
        if (PlayerPrefs.GetInt("countMission7") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM7") >= 5)
            {
                countSumM7 = 5;
            }
            MissionManager.SaveMission("SumM7", 5, countSumM7);
        }
        else if (PlayerPrefs.GetInt("countMission7") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM7") >= 10)
            {
                countSumM7 = 10;
            }
            MissionManager.SaveMission("SumM7", 10, countSumM7);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM7") >= 15)
            {
                countSumM7 = 15;
            }
            MissionManager.SaveMission("SumM7", 15, countSumM7);
        }
        PlayerPrefs.SetInt("countSumM7", countSumM7);

    }
    /// <summary>
    /// The same scheme for mission type 8, with targets of 3, 5 or 10. The first slot checked is
    /// read from the mission8 key. No caller appears in this class.
    /// </summary>
    private void ContinueWin()
    {
        if ((PlayerPrefs.GetInt("mission8") == 8) || (PlayerPrefs.GetInt("mission2") == 8) || (PlayerPrefs.GetInt("mission3") == 8))
        {
            countSumM8 = PlayerPrefs.GetInt("countSumM8") + 1;
        }
        if (PlayerPrefs.GetInt("countMission8") == 0)
        {
            if (PlayerPrefs.GetInt("countSumM8") >= 3)
            {
                countSumM8 = 3;
            }
            MissionManager.SaveMission("SumM8", 3, countSumM8);
        }
        else if (PlayerPrefs.GetInt("countMission8") == 1)
        {
            if (PlayerPrefs.GetInt("countSumM8") >= 5)
            {
                countSumM8 = 5;
            }
            MissionManager.SaveMission("SumM8", 5, countSumM8);
        }
        else
        {
            if (PlayerPrefs.GetInt("countSumM8") >= 10)
            {
                countSumM8 = 10;
            }
            MissionManager.SaveMission("SumM8", 10, countSumM8);
        }
        PlayerPrefs.SetInt("countSumM8", countSumM8);
    }
}
