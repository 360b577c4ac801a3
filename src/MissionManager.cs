/*
 * Drives a missions popup whose state is kept entirely in PlayerPrefs. Each of eight missions
 * stores its progress as a JSON-serialized DataMission under "SumM1" to "SumM8", and its reward
 * under "coinM1" to "coinM8". Start seeds any missing keys, then draws progress, rewards and claim
 * buttons. ClickMission opens the panel and calls CheckMission after a short delay to activate the
 * panels whose indexes are stored under "mission1" to "mission3". Each BtnClamp_Click method pays
 * the reward, moves its mission through a three-step cycle of growing targets, and activates the
 * next panel in a rotating "numCount" sequence.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this component's Start has run.
    /// Bridge and GameMenu are reached through their own static instance fields in the same way.
    /// </summary>
    public static MissionManager instance;
    /// <summary>
    /// Only used to seed the "numCount" key on the very first run; afterwards the stored key is
    /// read and incremented instead. With the seed of 3, the first claim activates lstMission[4].
    /// </summary>
    int numCount = 3;
    /// <summary>
    /// Mission panels addressed by the indexes stored under "mission1" to "mission3" and
    /// "numCount". The scanning loops in CheckMission, Back and SaveNewMisson start at 1, so entry
    /// 0 is never examined by them.
    /// </summary>
    public List<GameObject> lstMission = new List<GameObject>();
    /// <summary>
    /// Spine animators on the popup; goiani plays "in" and animuot plays "out" on every entry.
    /// </summary>
    public List<SpineAnimController> lstani = new List<SpineAnimController>();
    /// <summary>
    /// Progress labels for missions 1 to 8, written as "done/target" by DisPlayMission and by the
    /// matching claim method.
    /// </summary>
    public Text M1; 
    public Text M2;
    public Text M3;
    public Text M4;
    public Text M5;
    public Text M6;
    public Text M7;
    public Text M8;

    /// <summary>
    /// Progress bars for missions 1 to 8. fillAmount is set to done divided by target.
    /// </summary>
    public Image img1;
    public Image img2;
    public Image img3;
    public Image img4;
    public Image img5;
    public Image img6;
    public Image img7;
    public Image img8;

    /// <summary>
    /// Claim buttons for missions 1 to 8. Each one is shown in the opposite state to its parent's
    /// child at index 2: DisPlayMission shows the button and hides that child, and a claim reverses
    /// both.
    /// </summary>
    public Button btn1;
    public Button btn2;
    public Button btn3;
    public Button btn4;
    public Button btn5;
    public Button btn6;
    public Button btn7;
    public Button btn8;

    /// <summary>
    /// Reward labels for missions 1 to 8, filled from the stored "coinM1" to "coinM8" values by
    /// ShowCoinMission.
    /// </summary>
    public Text coinM1;
    public Text coinM2;
    public Text coinM3;
    public Text coinM4;
    public Text coinM5;
    public Text coinM6;
    public Text coinM7;
    public Text coinM8;
    /// <summary>
    /// Notification marker. DisPlayMission turns it on when any mission has reached its target, and
    /// every claim method turns it off again, even if other missions are still claimable.
    /// </summary>
    public GameObject notiMission;
    /// <summary>
    /// Claims made so far in each mission's three-step cycle, kept between 0 and 2. They mirror the
    /// "countMission1" to "countMission8" keys and are loaded in Start by loadCountMission.
    /// </summary>
    int count1, count2, count3, count4, count5, count6, count7, count8;

    private void Awake()
    {
        // Seeds the rotation counter once; later runs keep whatever the claim methods last stored.
        if (!PlayerPrefs.HasKey("numCount"))
        {
            PlayerPrefs.SetInt("numCount", numCount);
        }
        // Only seeds when all three keys are absent, so a save holding any one of them keeps its
        // values and the others read back as 0.
        if (!PlayerPrefs.HasKey("mission1") && !PlayerPrefs.HasKey("mission2") && !PlayerPrefs.HasKey("mission3"))
        {
            PlayerPrefs.SetInt("mission1", 1);
            PlayerPrefs.SetInt("mission2", 2);
            PlayerPrefs.SetInt("mission3", 3);

        }
    }

    void Start()
    {
        instance = this;
        // First-run seeding of each mission's base target with zero progress. These targets match
        // the values each claim method restores when its cycle wraps.
        if (!PlayerPrefs.HasKey("SumM1"))
        {
            SaveMission("SumM1", 20, 0);
        }
        if (!PlayerPrefs.HasKey("SumM2"))
        {
            SaveMission("SumM2", 120, 0);
        }
        if (!PlayerPrefs.HasKey("SumM3"))
        {
            SaveMission("SumM3", 7, 0);
        }
        if (!PlayerPrefs.HasKey("SumM4"))
        {
            SaveMission("SumM4", 10, 0);
        }
        if (!PlayerPrefs.HasKey("SumM5"))
        {
            SaveMission("SumM5", 10, 0);
        }
        if (!PlayerPrefs.HasKey("SumM6"))
        {
            SaveMission("SumM6", 10, 0);
        }
        if (!PlayerPrefs.HasKey("SumM7"))
        {
            SaveMission("SumM7", 5, 0);
        }
        if (!PlayerPrefs.HasKey("SumM8"))
        {
            SaveMission("SumM8", 3, 0);
        }

        // Must run after the seeding above, because it parses every "SumM" key into a DataMission.
        DisPlayMission();
        // The "setCoin" flag makes SetCoinMission run only once per save, so rewards raised by
        // claims are not reset to 500 on the next launch.
        if (!PlayerPrefs.HasKey("setCoin"))
        {
            SetCoinMission();
        }
        ShowCoinMission();
        // Runs last in Start. Until it does, the counters are 0, and a claim made before Start
        // finishes would start its cycle from the beginning.
        loadCountMission();
    }

    /// <summary>
    /// Plays the "out" clip on every Spine controller in lstani.
    /// </summary>
    public void animuot()
    {
        lstani.ForEach(a =>
        {
            a.PlayAnim("out");
        });
    }

    void Update()
    {

    }
   

    /// <summary>
    /// Plays the "in" clip on every Spine controller in lstani; ClickMission calls this when the
    /// popup opens.
    /// </summary>
    public void goiani()
    {
        lstani.ForEach(a =>
        {
            a.PlayAnim("in");
        });
    }

    public void ClickMission() // Open Missions, display the mission activated
    {
        Bridge.instance.MissionPressed();
        GameMenu.instance.isShowPopup = true;
        // The 0.4 second delay lets the popup open before the stored missions are activated. The
        // method is named by string, so renaming CheckMission requires changing this literal too.
        Invoke("CheckMission", .4f);
        goiani();
    }


    public void CheckMission()
    {
        // The three stored values are used directly as list indexes, so each must lie between 0
        // and lstMission.Count - 1. With the first-run seeds, panels 1, 2 and 3 are activated.
        lstMission[PlayerPrefs.GetInt("mission1")].SetActive(true);
        lstMission[PlayerPrefs.GetInt("mission2")].SetActive(true);
        lstMission[PlayerPrefs.GetInt("mission3")].SetActive(true);

        // Every active panel overwrites "MissionActive", so the one with the highest index wins.
        // For example, if panels 2 and 5 are active, the stored value is panel 5's MissionID.ID.
        for (int i = 1; i < lstMission.Count; i++)
        {
            if (lstMission[i].activeInHierarchy == true)
            {
                PlayerPrefs.SetInt("MissionActive",lstMission[i].GetComponent<MissionID>().ID);
            }
        }


    }

    /// <summary>
    /// Fades the first child Image of each active panel to alpha 0 over 0.5 seconds with DOTween.
    /// The panels themselves stay active.
    /// </summary>
    public void Back()
    {
        for (int i = 1; i < lstMission.Count; i++)
        {
            if (lstMission[i].activeInHierarchy == true)
            {
                lstMission[i].transform.GetChild(0).GetComponent<Image>().DOFade(0f, 0.5f);
            }
        }
    }
    #region  MISSION CORE

    /// <summary>
    /// Overwrites the whole record for a mission: a new target with the given completed count,
    /// serialized by JsonUtility.
    /// </summary>
    public static void SaveMission(string missName, int sumMiss, int numCom)
    {
        DataMission mission = new DataMission { sumMission = sumMiss, numCompleteMission = numCom };
        string jsonData = JsonUtility.ToJson(mission);
        PlayerPrefs.SetString(missName, jsonData);
    }

    
    /// <summary>
    /// Refreshes all eight missions from storage. It only ever shows claim buttons and the
    /// notification; it never hides them, so a mission below its target keeps whatever button state
    /// it already had.
    /// </summary>
    public void DisPlayMission()
    {
        // mission 1
        string SumMission1St = PlayerPrefs.GetString("SumM1");
        DataMission NumSumM1 = JsonUtility.FromJson<DataMission>(SumMission1St);
        M1.text = NumSumM1.numCompleteMission + "/" + NumSumM1.sumMission;
        // Both fields are floats, so this is fractional division. For example, 7 done of 20 gives
        // 0.35.
        img1.fillAmount = (NumSumM1.numCompleteMission / NumSumM1.sumMission);

        // Uses >= so a count above the target also makes the mission claimable.
        if (NumSumM1.numCompleteMission >= NumSumM1.sumMission)
        {
            btn1.gameObject.SetActive(true);
            // Hides the sibling at index 2 under the button's parent, so the panel layout must
            // keep that child at that position.
            btn1.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }



        // mission 2
        string SumMission2St = PlayerPrefs.GetString("SumM2");
        // Mission 2 follows the same steps as mission 1 with its own label, bar, button and
        // "SumM2" record.
        DataMission NumSumM2 = JsonUtility.FromJson<DataMission>(SumMission2St);
        M2.text = NumSumM2.numCompleteMission + "/" + NumSumM2.sumMission;
        img2.fillAmount = (NumSumM2.numCompleteMission / NumSumM2.sumMission);
        if (NumSumM2.numCompleteMission >= NumSumM2.sumMission)
        {
            btn2.gameObject.SetActive(true);
            btn2.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }


        // mission 3
        string SumMission3St = PlayerPrefs.GetString("SumM3");
        DataMission NumSumM3 = JsonUtility.FromJson<DataMission>(SumMission3St);
        M3.text = NumSumM3.numCompleteMission + "/" + NumSumM3.sumMission;
        img3.fillAmount = (NumSumM3.numCompleteMission / NumSumM3.sumMission);
        if (NumSumM3.numCompleteMission >= NumSumM3.sumMission)
        {
            btn3.gameObject.SetActive(true);
            btn3.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }


        // mission 4
        string SumMission4St = PlayerPrefs.GetString("SumM4");
        DataMission NumSumM4 = JsonUtility.FromJson<DataMission>(SumMission4St);
        M4.text = NumSumM4.numCompleteMission + "/" + NumSumM4.sumMission;
        img4.fillAmount = (NumSumM4.numCompleteMission / NumSumM4.sumMission);
        if (NumSumM4.numCompleteMission >= NumSumM4.sumMission)
        {
            btn4.gameObject.SetActive(true);
            btn4.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }


        // mission 5
        string SumMission5St = PlayerPrefs.GetString("SumM5");
        DataMission NumSumM5 = JsonUtility.FromJson<DataMission>(SumMission5St);
        M5.text = NumSumM5.numCompleteMission + "/" + NumSumM5.sumMission;
        img5.fillAmount = (NumSumM5.numCompleteMission / NumSumM5.sumMission);
        if (NumSumM5.numCompleteMission >= NumSumM5.sumMission)
        {
            btn5.gameObject.SetActive(true);
            btn5.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }


        // mission 6
        string SumMission6St = PlayerPrefs.GetString("SumM6");
        DataMission NumSumM6 = JsonUtility.FromJson<DataMission>(SumMission6St);
        M6.text = NumSumM6.numCompleteMission + "/" + NumSumM6.sumMission;
        img6.fillAmount = (NumSumM6.numCompleteMission / NumSumM6.sumMission);
        if (NumSumM6.numCompleteMission >= NumSumM6.sumMission)
        {
            btn6.gameObject.SetActive(true);
            btn6.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }


        // mission 7
        string SumMission7St = PlayerPrefs.GetString("SumM7");
        DataMission NumSumM7 = JsonUtility.FromJson<DataMission>(SumMission7St);
        M7.text = NumSumM7.numCompleteMission + "/" + NumSumM7.sumMission;
        img7.fillAmount = (NumSumM7.numCompleteMission / NumSumM7.sumMission);
        if (NumSumM7.numCompleteMission >= NumSumM7.sumMission)
        {
            btn7.gameObject.SetActive(true);
            btn7.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }



        // mission 8
        string SumMission8St = PlayerPrefs.GetString("SumM8");
        DataMission NumSumM8 = JsonUtility.FromJson<DataMission>(SumMission8St);
        M8.text = NumSumM8.numCompleteMission + "/" + NumSumM8.sumMission;
        img8.fillAmount = (NumSumM8.numCompleteMission / NumSumM8.sumMission);
        if (NumSumM8.numCompleteMission >= NumSumM8.sumMission)
        {
            btn8.gameObject.SetActive(true);
            btn8.transform.parent.GetChild(2).gameObject.SetActive(false);
            notiMission.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the stored reward values. A key that was never set reads back as PlayerPrefs' default
    /// of 0.
    /// </summary>
    private void ShowCoinMission()
    {
        coinM1.text = PlayerPrefs.GetInt("coinM1").ToString();
        coinM2.text = PlayerPrefs.GetInt("coinM2").ToString();
        coinM3.text = PlayerPrefs.GetInt("coinM3").ToString();
        coinM4.text = PlayerPrefs.GetInt("coinM4").ToString();
        coinM5.text = PlayerPrefs.GetInt("coinM5").ToString();
        coinM6.text = PlayerPrefs.GetInt("coinM6").ToString();
        coinM7.text = PlayerPrefs.GetInt("coinM7").ToString();
        coinM8.text = PlayerPrefs.GetInt("coinM8").ToString();
    }

    /// <summary>
    /// Sets the "setCoin" flag first, then gives all eight missions a starting reward of 500.
    /// </summary>
    private void SetCoinMission()
    {
        PlayerPrefs.SetInt("setCoin", 1);
        PlayerPrefs.SetInt("coinM1", 500);
        PlayerPrefs.SetInt("coinM2", 500);
        PlayerPrefs.SetInt("coinM3", 500);
        PlayerPrefs.SetInt("coinM4", 500);
        PlayerPrefs.SetInt("coinM5", 500);
        PlayerPrefs.SetInt("coinM6", 500);
        PlayerPrefs.SetInt("coinM7", 500);
        PlayerPrefs.SetInt("coinM8", 500);
    }

    /// <summary>
    /// Restores the per-mission cycle counters that the claim methods persist after every claim.
    /// </summary>
    private void loadCountMission()
    {
        count1 = PlayerPrefs.GetInt("countMission1");
        count2 = PlayerPrefs.GetInt("countMission2");
        count3 = PlayerPrefs.GetInt("countMission3");
        count4 = PlayerPrefs.GetInt("countMission4");
        count5 = PlayerPrefs.GetInt("countMission5");
        count6 = PlayerPrefs.GetInt("countMission6");
        count7 = PlayerPrefs.GetInt("countMission7");
        count8 = PlayerPrefs.GetInt("countMission8");
    }
    #endregion

    /// <summary>
    /// Writes the given panel index into the first "mission" key, checked from "mission1" up to
    /// "mission" + (Count - 1), that holds 0 or is missing. Only one slot is filled per call. If no
    /// slot holds 0, nothing is stored.
    /// </summary>
    private void SaveNewMisson(int mission )
    {
        for (int i = 1; i < lstMission.Count; i++)
        {
            if (PlayerPrefs.GetInt("mission" + i) == 0)
            {
                PlayerPrefs.SetInt("mission" + i, mission);
                break;
            }
        }
    }

    /// <summary>
    /// Claims mission 1 and advances its cycle. The target goes 20 to 40 to 60 and then back to 20,
    /// and the stored reward goes to coin×2, then coin×5, then back to coin. For example, with coin
    /// 500, three claims store 1000, 2500 and then 500, while each claim adds only the 500 passed
    /// in to "sumCoin".
    /// </summary>
    public void BtnClamp_Click1(int coin) // mission 1
    {
        // Zeroes the "countSumM1" key; this class never reads that key back.
        PlayerPrefs.SetInt("countSumM1", 0);
        count1++;
        PlayerPrefs.SetInt("countMission1", count1);
        // The wrap is checked before the tier branches below, so on the third claim count1 becomes
        // 0 and neither branch runs. The base target 20 and the base reward stay in place.
        if (PlayerPrefs.GetInt("countMission1") > 2)
        {
            PlayerPrefs.SetInt("countMission1", 0);
            count1 = 0;
            SaveMission("SumM1", 20, 0);
            PlayerPrefs.SetInt("coinM1", coin);
        }
            // The amount added to the running total is the coin argument, not the stored "coinM1"
            // value.
            PlayerPrefs.SetInt("sumCoin",PlayerPrefs.GetInt("sumCoin") + coin);
            // ShowCoinMission further down rewrites this label from the stored "coinM1", so the
            // text that finally shows is the value just saved by the tier step.
            coinM1.text = (2*coin).ToString();

        // Reverses DisPlayMission's toggle: the index-2 child comes back and the claim button
        // hides.
        btn1.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn1.gameObject.SetActive(false);
        // Each tier step also resets completed progress to 0 through SaveMission. This class never
        // raises numCompleteMission; it only resets it.
        if (count1 == 1)
        {
            SaveMission("SumM1", 40, 0);
            PlayerPrefs.SetInt("coinM1", coin * 2);
        }
        else if (count1 == 2)
        {
            SaveMission("SumM1", 60, 0);
            PlayerPrefs.SetInt("coinM1", coin * 5);
        }
     

        // Reads back the record just written, so the label shows "0/40", "0/60" or "0/20"
        // depending on the step reached.
        string SumMissionSt = PlayerPrefs.GetString("SumM1");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M1.text = Num.numCompleteMission + "/" + Num.sumMission;
        img1.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        // Every claim, whichever mission it is for, moves one shared rotation counter.
        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);

        // Wraps past the last index. For example, with 9 panels, 8 + 1 = 9 is greater than 8, so
        // the counter becomes 0 and lstMission[0] is the panel activated.
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }

        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        // Records the newly activated panel in the first free "mission" slot so CheckMission
        // restores it next time the popup opens.
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));

        notiMission.SetActive(false);
        // Notifies Bridge after all storage and UI updates for the claim are done.
        Bridge.instance.MissionCompleted();
    }

    /// <summary>
    /// Same flow as BtnClamp_Click1 for mission 2. The target cycles 120, 220, 350 and back to 120,
    /// with rewards of coin×2, then coin×5, then coin.
    /// </summary>
    public void BtnClamp_Click2(int coin) // mission 2
    {
        count2++;
        PlayerPrefs.SetInt("countSumM2", 0);
        PlayerPrefs.SetInt("countMission2", count2);
        // When the third claim wraps, count2 is 0 afterwards, so neither tier branch runs and the
        // base target of 120 stays.
        if (PlayerPrefs.GetInt("countMission2") > 2)
        {
            PlayerPrefs.SetInt("countMission2", 0);
            count2 = 0;
            SaveMission("SumM2", 120, 0);
            PlayerPrefs.SetInt("coinM2", coin);
        }
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        coinM2.text = (2 * coin).ToString();

        btn2.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn2.gameObject.SetActive(false);
        if (count2 == 1)
        {
            SaveMission("SumM2", 220, 0);
            PlayerPrefs.SetInt("coinM2", coin * 2);
        }
        else if (count2 == 2)
        {
            SaveMission("SumM2", 350, 0);
            PlayerPrefs.SetInt("coinM2", coin * 5);
        }

        string SumMissionSt = PlayerPrefs.GetString("SumM2");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M2.text = Num.numCompleteMission + "/" + Num.sumMission;
        img2.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);
        // Shared rotation with the other claim methods: whichever mission is claimed, the next
        // panel in sequence is the one activated.
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }
        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));

        notiMission.SetActive(false);
        Bridge.instance.MissionCompleted();
    }

    /// <summary>
    /// Mission 3's cycle: target 7 becomes 14, then 22, then back to 7, with stored rewards of
    /// coin×2, coin×5, then coin.
    /// </summary>
    public void BtnClamp_Click3(int coin) // mission 3
    {
        count3++;
        PlayerPrefs.SetInt("countSumM3", 0);
        PlayerPrefs.SetInt("countMission3", count3);
        if (PlayerPrefs.GetInt("countMission3") > 2)
        {
            PlayerPrefs.SetInt("countMission3", 0);
            count3 = 0;
            SaveMission("SumM3", 7, 0);
            PlayerPrefs.SetInt("coinM3", coin);
        }
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        // ShowCoinMission below replaces this text with the stored "coinM3" value.
        coinM3.text = (2 * coin).ToString();

        btn3.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn3.gameObject.SetActive(false);
        if (count3 == 1)
        {
            SaveMission("SumM3", 14, 0);
            PlayerPrefs.SetInt("coinM3", coin * 2);
        }
        else if (count3 == 2)
        {
            SaveMission("SumM3", 22, 0);
            PlayerPrefs.SetInt("coinM3", coin * 5);
        }


        string SumMissionSt = PlayerPrefs.GetString("SumM3");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M3.text = Num.numCompleteMission + "/" + Num.sumMission;
        img3.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }
        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));
        notiMission.SetActive(false);
        Bridge.instance.MissionCompleted();
    }

    /// <summary>
    /// Mission 4's cycle: target 10 becomes 20, then 40, then back to 10, with the same reward
    /// steps.
    /// </summary>
    public void BtnClamp_Click4(int coin) // mission 4
    {
        count4++;
        PlayerPrefs.SetInt("countSumM4", 0);
        PlayerPrefs.SetInt("countMission4", count4);
        if (PlayerPrefs.GetInt("countMission4") > 2)
        {
            PlayerPrefs.SetInt("countMission4", 0);
            count4 = 0;
            SaveMission("SumM4", 10, 0);
            PlayerPrefs.SetInt("coinM4", coin);
        }
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        coinM4.text = (2 * coin).ToString();

        btn4.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn4.gameObject.SetActive(false);

        // count4 is 1 or 2 here only on the first or second claim of a cycle; after a wrap it is 0
        // and the base values set above remain.
        if (count4 == 1)
        {
            SaveMission("SumM4", 20, 0);
            PlayerPrefs.SetInt("coinM4", coin * 2);
        }
        else if (count4 == 2)
        {
            SaveMission("SumM4", 40, 0);
            PlayerPrefs.SetInt("coinM4", coin * 5);
        }



        string SumMissionSt = PlayerPrefs.GetString("SumM4");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M4.text = Num.numCompleteMission + "/" + Num.sumMission;
        img4.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }
        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));
        notiMission.SetActive(false);
        Bridge.instance.MissionCompleted();
    }

    /// <summary>
    /// Mission 5 uses the same 10, 20, 40 target cycle and reward steps as mission 4, stored under
    /// "SumM5" and "coinM5".
    /// </summary>
    public void BtnClamp_Click5(int coin) // mission 5
    {
        count5++;
        PlayerPrefs.SetInt("countSumM5", 0);
        PlayerPrefs.SetInt("countMission5", count5);
        if (PlayerPrefs.GetInt("countMission5") > 2)
        {
            PlayerPrefs.SetInt("countMission5", 0);
            count5 = 0;
            SaveMission("SumM5", 10, 0);
            PlayerPrefs.SetInt("coinM5", coin);
        }
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        coinM5.text = (2 * coin).ToString();

        btn5.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn5.gameObject.SetActive(false);
        if (count5 == 1)
        {
            SaveMission("SumM5", 20, 0);
            PlayerPrefs.SetInt("coinM5", coin * 2);
        }
        else if (count5 == 2)
        {
            SaveMission("SumM5", 40, 0);
            PlayerPrefs.SetInt("coinM5", coin * 5);
        }

        string SumMissionSt = PlayerPrefs.GetString("SumM5");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M5.text = Num.numCompleteMission + "/" + Num.sumMission;
        // Progress reads 0 after every claim because each SaveMission call above passes 0
        // completed.
        img5.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }
        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));
        notiMission.SetActive(false);
        Bridge.instance.MissionCompleted();
    }

    /// <summary>
    /// Mission 6 repeats the 10, 20, 40 cycle under "SumM6" and "coinM6".
    /// </summary>
    public void BtnClamp_Click6(int coin) // mission 6
    {
        count6++;
        PlayerPrefs.SetInt("countSumM6", 0);
        PlayerPrefs.SetInt("countMission6", count6);
        if (PlayerPrefs.GetInt("countMission6") > 2)
        {
            PlayerPrefs.SetInt("countMission6", 0);
            count6 = 0;
            SaveMission("SumM6", 10, 0);
            PlayerPrefs.SetInt("coinM6", coin);
        }
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        coinM6.text = (2 * coin).ToString();

        btn6.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn6.gameObject.SetActive(false);
        if (count6 == 1)
        {
            SaveMission("SumM6", 20, 0);
            PlayerPrefs.SetInt("coinM6", coin * 2);
        }
        else if (count6 == 2)
        {
            SaveMission("SumM6", 40, 0);
            PlayerPrefs.SetInt("coinM6", coin * 5);
        }

        string SumMissionSt = PlayerPrefs.GetString("SumM6");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M6.text = Num.numCompleteMission + "/" + Num.sumMission;
        img6.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }
        // Requires lstMission to be non-empty; the wrap above keeps the index between 0 and Count
        // - 1.
        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));
        notiMission.SetActive(false);
        Bridge.instance.MissionCompleted();
    }

    /// <summary>
    /// Mission 7's cycle: target 5 becomes 10, then 15, then back to 5, with rewards of coin×2,
    /// coin×5, then coin.
    /// </summary>
    public void BtnClamp_Click7(int coin) // mission 7
    {
        count7++;
        PlayerPrefs.SetInt("countSumM7", 0);
        PlayerPrefs.SetInt("countMission7", count7);
        // The comparison reads back the value just stored, which equals count7, so it triggers on
        // the third claim.
        if (PlayerPrefs.GetInt("countMission7") > 2)
        {
            PlayerPrefs.SetInt("countMission7", 0);
            count7 = 0;
            SaveMission("SumM7", 5, 0);
            PlayerPrefs.SetInt("coinM7", coin);
        }
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        coinM7.text = (2 * coin).ToString();

        btn7.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn7.gameObject.SetActive(false);
        if (count7 == 1)
        {
            SaveMission("SumM7", 10, 0);
            PlayerPrefs.SetInt("coinM7", coin * 2);
        }
        else if (count7 == 2)
        {
            SaveMission("SumM7", 15, 0);
            PlayerPrefs.SetInt("coinM7", coin * 5);
        }

        string SumMissionSt = PlayerPrefs.GetString("SumM7");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M7.text = Num.numCompleteMission + "/" + Num.sumMission;
        img7.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }
        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));
        notiMission.SetActive(false);
        Bridge.instance.MissionCompleted();
    }

    /// <summary>
    /// Mission 8's cycle: target 3 becomes 5, then 10, then back to 3, with the same reward steps.
    /// </summary>
    public void BtnClamp_Click8(int coin) // mission 8
    {
        count8++;
        PlayerPrefs.SetInt("countSumM8", 0);
        PlayerPrefs.SetInt("countMission8", count8);
        if (PlayerPrefs.GetInt("countMission8") > 2)
        {
            PlayerPrefs.SetInt("countMission8", 0);
            count8 = 0;
            SaveMission("SumM8", 3, 0);
            PlayerPrefs.SetInt("coinM8", coin);
        }
        PlayerPrefs.SetInt("sumCoin", PlayerPrefs.GetInt("sumCoin") + coin);
        coinM8.text = (2 * coin).ToString();

        btn8.transform.parent.GetChild(2).gameObject.SetActive(true);
        btn8.gameObject.SetActive(false);
        if (count8 == 1)
        {
            SaveMission("SumM8", 5, 0);
            PlayerPrefs.SetInt("coinM8", coin * 2);
        }
        else if (count8 == 2)
        {
            SaveMission("SumM8", 10, 0);
            PlayerPrefs.SetInt("coinM8", coin * 5);
        }

        string SumMissionSt = PlayerPrefs.GetString("SumM8");

        DataMission Num = JsonUtility.FromJson<DataMission>(SumMissionSt);

        M8.text = Num.numCompleteMission + "/" + Num.sumMission;
        // For example, after the first claim the record is 0 of 5, so the bar is empty and the
        // label reads "0/5".
        img8.fillAmount = (Num.numCompleteMission / Num.sumMission);

        ShowCoinMission();


        PlayerPrefs.SetInt("numCount", PlayerPrefs.GetInt("numCount") + 1);
        if (PlayerPrefs.GetInt("numCount") > lstMission.Count-1)
        {
            PlayerPrefs.SetInt("numCount", 0);
        }
        lstMission[PlayerPrefs.GetInt("numCount")].SetActive(true);
        // As in every claim method, SaveNewMisson fills at most one empty "mission" slot with the
        // new panel index.
        SaveNewMisson(PlayerPrefs.GetInt("numCount"));
        notiMission.SetActive(false);
        Bridge.instance.MissionCompleted();
    }
}

/// <summary>
/// Progress record for one mission, serialized to and from JSON by JsonUtility. The attribute and
/// public fields are what that serializer needs. The fields are floats, so the fillAmount divisions
/// give fractions rather than rounding down to whole numbers.
/// </summary>
[System.Serializable]
public class DataMission
{
    public float sumMission;
    public float  numCompleteMission;
}
