/*
 * Drives the game scene (build index 1) through the Play and Host drivers and checks what it
 * leaves in scene objects, PlayerPrefs and the host log. Most tests enter a level through Level,
 * which returns to the menu, writes the given prefs, sets the static GameManager._level and loads
 * scene 1 before any click. Steps are then scripted as Play.Do commands (click, wait, tap, key,
 * quit) that advance the host clock, and the results are read back through Obj, Pref, Record and
 * Logged. Static game state such as SpawnBalls.countFail outlives a restart, and some tests lean
 * on that. Each test ends with Play.NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game scene's jobs G1..G14, then the game-side rules they rest on.</summary>
public class GameTests
{
    // ---- helpers ----

    /// <summary>Level n from a fresh start, with saved prefs (int or string) set before the game scene loads.</summary>
    static void Level(int n, params (string key, object value)[] prefs)
    {
        // The menu comes first so that every pref written below is already in place when the game
        // scene reads it. Tutorial 2 is the value G10 finds once the first-run tutorial is
        // finished, so levels started here skip it.
        Play.Menu();
        PlayerPrefs.SetInt("Tutorial", 2);
        foreach (var (key, value) in prefs)
        {
            // A string value goes to SetString. Any other value is unboxed as int, so it must be a
            // boxed int; a float or a long would throw InvalidCastException here.
            if (value is string s) PlayerPrefs.SetString(key, s);
            else PlayerPrefs.SetInt(key, (int)value);
        }
        // The static level number has to be set before the load, because the loaded scene builds
        // whichever level it holds.
        GameManager._level = n;
        SceneManager.LoadScene(1);
        // Two host frames run before returning, so the caller already sees the built level, as
        // G1's first check of Map/Level 5(Clone) shows.
        Host.Frame();
        Host.Frame();
    }

    /// <summary>Releases the n balls of the level 2 s apart, then waits for the win dialog.</summary>
    static void Win(int balls)
    {
        // Ball i is released at 2·i seconds, then 8 s more pass. Win(3) clicks at 0, 2 and 4 s and
        // asserts 14 s after the first click.
        for (int i = 0; i < balls; i++)
            Play.Do("click btnSpawnBall", "wait 2");
        Play.Do("wait 8");
        // The assert is made here, so any test that calls Win fails at this point if no win dialog
        // has come up.
        Assert.True(On("DialogWin"));
    }

    /// <summary>
    /// Play.Find only reports what is there now. G3 uses this to see DialogLose absent first and
    /// present a second later.
    /// </summary>
    static bool On(string name) => Play.Find(name) != null;

    /// <summary>Any scene object, active or not, whose path ends with path.</summary>
    static GameObject Obj(string path) => Host.Objects.First(g => ("/" + Commands.Path(g)).EndsWith("/" + path));

    /// <summary>
    /// Obj puts a slash in front of both the object path and the search path, so only whole path
    /// segments match: "Balls/Ball1" cannot match ".../Balls/Ball11". First throws if nothing
    /// matches, which makes a missing ball fail the test at once.
    /// </summary>
    static GameObject Ball(int k) => Obj("Balls/Ball" + k);

    /// <summary>
    /// A key never written reads as 0. Mission counters and item counts are compared against that.
    /// </summary>
    static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>
    /// A level's record is JSON under "lv" plus the level number. G4 and G9 read passLevel and
    /// isLock from it.
    /// </summary>
    static DaTaLevel Record(int level) => JsonUtility.FromJson<DaTaLevel>(PlayerPrefs.GetString("lv" + level));

    /// <summary>
    /// The log line must match exactly; a prefix is not enough.
    /// </summary>
    static bool Logged(string line) => Host.Log.Contains(line);

    // ---- jobs ----

    [Fact]
    public void G1_LevelStart()
    {
        // The mission slots start as 1, 2, 3. A hint count of 2 shows as "2", and the items with
        // no stock show "+".
        Level(5, ("sumHint", 2));
        Assert.True(On("Map/Level 5(Clone)"));
        Assert.Equal(new[] { 1, 2, 3 }, new[] { Pref("mission1"), Pref("mission2"), Pref("mission3") });
        Assert.Equal(new[] { "2", "+", "+", "+" }, new[] { Play.Text("txtHint"), Play.Text("txtShadow"), Play.Text("txtSkipBall"), Play.Text("txtSkipLV") });
        Assert.True(On("RatePopup"));
        Assert.False(On("Guide"));

        // countFail is static, so it outlives the Restart below. With five failures the restarted
        // level opens the item guide and hides the release button.
        SpawnBalls.countFail = 5;   // five failures before this start
        Play.Do("click Setting", "click Restart", "wait 1");
        Assert.True(On("Hint/Guide/GuideUse"));
        Assert.True(On("bgUseItem"));
        Assert.False(On("btnSpawnBall"));

        // Level 8 hands out one skip ball, so both the pref and its label read 1.
        Level(8);
        Assert.Equal(1, Pref("sumSkipBall"));
        Assert.Equal("1", Play.Text("txtSkipBall"));
        Play.NoErrors();
    }

    [Fact]
    public void G2_ReleaseBalls()
    {
        Level(5);
        // Half a second after one release, ball 0 is walking and ball 1 is still hidden. Spawn
        // point 0 is gone and point 1 is shown, with the arrow over Dot1. Only Track0 is audible,
        // and the balls-released counter (mission 2) is at 1.
        Play.Do("click btnSpawnBall", "wait 0.5");
        SplineWalker first = Ball(0).GetComponent<SplineWalker>();
        Assert.True(Ball(0).activeSelf && first.progress > 0);
        Assert.False(Ball(1).activeSelf);
        Assert.False(On("PointSpawn0"));
        Assert.True(On("PointSpawn1"));
        Assert.Equal(Obj("Dot1").transform.localPosition.x, Obj("Arrow").transform.localPosition.x);
        Assert.True(Obj("Track0").GetComponent<AudioSource>().volume > 0);
        Assert.Equal(0, Obj("Track1").GetComponent<AudioSource>().volume);
        Assert.Equal(1, Pref("countSumM2"));

        Play.Do("click Shop");              // the shop pauses the balls
        // Progress taken while the shop is open must stay the same through a further second, and
        // rise again once Back is clicked.
        float held = first.progress;
        Play.Do("wait 1");
        Assert.Equal(held, first.progress);
        Play.Do("click Back", "wait 0.5");
        Assert.True(first.progress > held);

        // Three releases in all, so level 5 has three balls. After the last one the button and any
        // third spawn point are gone, and the counter reads 3.
        Play.Do("wait 1.5", "click btnSpawnBall", "wait 2", "click btnSpawnBall");
        Assert.False(On("btnSpawnBall"));
        Assert.False(On("PointSpawns/PointSpawn2"));
        Assert.Equal(3, Pref("countSumM2"));
        Play.NoErrors();
    }

    [Fact]
    public void G3_Lose()
    {
        Level(2);
        // Two balls released at once meet within a second. That gives an explosion, both balls
        // hidden, gravityScale 3 on every ball, the break sound, a camera moved off its rest point
        // and a disabled hint button. The lose dialog, and the camera back at (0,0,-10), come only
        // a second later.
        Play.Do("click btnSpawnBall", "click btnSpawnBall", "wait 1");
        Assert.True(On("Eff_Explosion"));
        Assert.False(Ball(0).activeSelf || Ball(1).activeSelf);
        Assert.All(SpawnBalls.instance.lstBall, b => Assert.Equal(3, b.GetComponent<Rigidbody2D>().gravityScale));
        Assert.True(Obj("BallBreak").GetComponent<AudioSource>().isPlaying);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.False(Play.Find("BtnHint_Click").GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.False(On("DialogLose"));
        Play.Do("wait 1");
        Assert.True(On("DialogLose"));
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Play.NoErrors();

        Level(3, ("mission1", 7));   // a falling ball then hits a trap: the failed-levels mission counts the loss once
        // A 3 s gap, then 7 s to let ball 0 fall onto the trap after the collision.
        Play.Do("click btnSpawnBall", "wait 3", "click btnSpawnBall", "wait 7");
        Assert.True(On("DialogLose"));
        Assert.Equal(1, Pref("countSumM7"));
        Play.NoErrors();
    }

    [Fact]
    public void G4_Win()
    {
        Level(2, ("sumCoin", 50), ("mission3", 6));
        Play.Do("click btnSpawnBall", "wait 2", "click btnSpawnBall", "wait 5");
        // Five seconds after the last release only the countdown is up. The win dialog follows 3 s
        // later, with the coin-multiply button shown on this first pass.
        Assert.True(On("countDown"));
        Assert.False(On("DialogWin"));
        Play.Do("wait 3");
        Assert.True(On("DialogWin"));
        Assert.True(On("Win2/btnMultiplyCoin"));
        int bonus = int.Parse(Play.Text("txtBonus"));
        Assert.True(Record(2).passLevel);
        Assert.True(Record(3).isLock && !Record(3).passLevel);   // the next level open
        Assert.Equal("lv3", PlayerPrefs.GetString("CurrentLevel"));
        // countSumM1 counts levels won, as the slots comment in MissionCounts spells out.
        Assert.Equal(1, Pref("countSumM1"));
        Assert.Equal(1, Pref("countSumM6"));   // a hexagon loop, its mission in slot 3
        Play.Do("click btnTakeCoin");
        // Taking the coins adds the shown bonus to the 50 saved before the start.
        Assert.Equal(50 + bonus, Play.Coins);
        Play.NoErrors();
    }

    [Fact]
    public void G5_Navigation()
    {
        Level(6);
        // The 31 s wait is past the 30 s interstitial spacing noted at the end of this test.
        // Setting then freezes time (timeScale 0) and shows the pause panel fully opaque.
        Play.Do("wait 31", "click Setting", "wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Play.Find("PanelPause").GetComponent<CanvasGroup>().alpha);
        Play.Do("click Resume", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.False(On("PanelPause"));

        GameManager before = GameManager.instance;
        Play.Do("click Setting", "click Restart", "wait 1");
        // Restart destroys the old manager. Unity's overloaded == makes a destroyed object compare
        // equal to null, and a new instance takes its place.
        Assert.True(before == null && GameManager.instance != null);
        Win(3);
        Assert.False(Logged("[ads] interstitial shown"));   // levels below 7: none
        // Going on to level 7 shows an interstitial. The return to the menu right after falls
        // inside the spacing, so the count stays at 1.
        Play.Do("click NextLevel", "wait 1");
        Assert.True(On("Map/Level 7(Clone)"));
        Assert.True(Logged("[ads] interstitial shown"));
        Play.Do("click Setting", "click loadMainMenu", "wait 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Host.Log.Count(l => l == "[ads] interstitial shown"));   // spaced by 30 s
        Play.NoErrors();
    }

    [Fact]
    public void G6_Hint()
    {
        Level(3, ("sumHint", 1));
        // One hint: pressing it spends it at once. The hint show appears between 0.5 and 0.8 s,
        // the rotating trap is hidden while it runs and the label falls back to "+".
        Play.Do("click BtnHint_Click", "wait 0.5");
        Assert.Equal(0, Pref("sumHint"));
        Assert.False(On("Level 3(Clone)/Hint"));
        Play.Do("wait 0.3");
        Assert.True(On("Level 3(Clone)/Hint"));
        Assert.False(On("TrapRotate"));
        Assert.Equal("+", Play.Text("txtHint"));
        // Hint balls start one after another. HintBall1 is still idle at first and walking 2.1 s
        // later.
        Assert.True(Obj("HintBall0").GetComponent<SplineWalker>().enabled);
        Assert.False(Obj("HintBall1").GetComponent<SplineWalker>().enabled);
        Play.Do("wait 2.1");
        Assert.True(Obj("HintBall1").GetComponent<SplineWalker>().enabled);
        Play.Do("wait 5.5");   // the last hint ball is through: the show starts again
        SplineWalker again = Obj("HintBall0").GetComponent<SplineWalker>();
        Assert.True(again.enabled && again.progress < 0.3f);
        // A real release ends the show and brings the trap back. With no hints left, the hint
        // button opens the shop instead.
        Play.Do("click btnSpawnBall");
        Assert.False(On("Level 3(Clone)/Hint"));
        Assert.True(On("TrapRotate"));
        Play.Do("click BtnHint_Click");
        Assert.True(On("ShopPanel"));
        Play.NoErrors();
    }

    [Fact]
    public void G7_ShadowBall()
    {
        Level(16, ("sumShadow", 3));   // four balls
        Play.Do("click BtnShadowBall_Click");
        // The shield marks the waiting ball and swaps its spawn sprite to v1Shadow. Once the next
        // ball is out the shield is gone, and countSumM3 counts one shadow use.
        Assert.True(Ball(0).GetComponent<Ball>().isShield);
        Assert.Equal("v1Shadow", Obj("PointSpawn0/V1").GetComponent<SpriteRenderer>().sprite.name);
        Play.Do("click btnSpawnBall", "wait 2", "click btnSpawnBall");
        Assert.False(Ball(0).GetComponent<Ball>().isShield);   // the next ball is out: a normal ball again
        Assert.Equal(1, Pref("countSumM3"));

        Play.Do("click BtnShadowBall_Click", "click btnSpawnBall", "wait 1");   // released too soon: it meets ball 1
        Assert.False(Ball(2).activeSelf);
        // A shielded ball that meets another is hidden and put back at its startPos, and its spawn
        // point comes back for another try.
        Assert.Equal(Ball(2).GetComponent<Ball>().startPos, Ball(2).transform.localPosition);
        Assert.True(On("PointSpawn2"));
        Play.Do("wait 1", "click btnSpawnBall", "click BtnShadowBall_Click", "click btnSpawnBall", "wait 1");   // the last ball, too soon
        Assert.False(Ball(3).activeSelf);
        // The release button stays while a ball is still waiting after the failed last ball. The
        // final normal release then wins.
        Assert.True(On("btnSpawnBall"));
        Play.Do("wait 1", "click btnSpawnBall", "wait 10");
        Assert.True(On("DialogWin"));
        Play.NoErrors();
    }

    [Fact]
    public void G8_SkipBall()
    {
        Level(6, ("sumSkipBall", 1));
        Play.Do("click btnSpawnBall", "click BtnSkipBall_Click");
        // A skip takes Ball1 out of lstBall, so spawn point 2 is next and the single skip is used
        // up.
        Assert.Equal(new[] { Ball(0), Ball(2) }, SpawnBalls.instance.lstBall);
        Assert.True(On("PointSpawn2"));
        Assert.Equal("+", Play.Text("txtSkipBall"));
        // With no skips left the button opens the shop. After Back, one release sends the last
        // ball, and Ball1 never appears before the win.
        Play.Do("click BtnSkipBall_Click");
        Assert.True(On("ShopPanel"));
        Play.Do("click Back", "wait 2", "click btnSpawnBall");
        Assert.False(On("btnSpawnBall"));
        Play.Do("wait 10");
        Assert.True(On("DialogWin"));
        Assert.False(Ball(1).activeSelf);
        Play.NoErrors();

        Level(6, ("sumSkipBall", 2), ("sumShadow", 1));   // the last waiting ball skipped: nothing left to skip or shield
        Play.Do("click btnSpawnBall", "wait 2", "click btnSpawnBall", "wait 0.5", "click BtnSkipBall_Click", "click BtnSkipBall_Click", "click BtnShadowBall_Click");
        // The second skip and the shield find no waiting ball, so the list keeps balls 0 and 1.
        Assert.Equal(new[] { Ball(0), Ball(1) }, SpawnBalls.instance.lstBall);
        Play.NoErrors();
    }

    [Fact]
    public void G9_SkipLevel()
    {
        Level(5, ("sumSkipLV", 1));
        // A skip moves on to level 6 within 0.1 s. It unlocks lv6, makes it CurrentLevel and uses
        // the only skip, and a second press opens the shop.
        Play.Do("click BtnSkipLevel_Click", "wait 0.1");
        Assert.Equal(6, GameManager._level);
        Assert.True(On("Map/Level 6(Clone)"));
        Assert.True(Record(6).isLock && !Record(6).passLevel);
        Assert.Equal("lv6", PlayerPrefs.GetString("CurrentLevel"));
        Assert.Equal("+", Play.Text("txtSkipLV"));
        Play.Do("click BtnSkipLevel_Click");
        Assert.True(On("ShopPanel"));
        Play.NoErrors();
    }

    [Fact]
    public void G10_Tutorials()
    {
        Play.Menu();
        // Entering play from a fresh menu, with no Tutorial pref, starts the level 1 tutorial.
        // Ball 0 is shown but held until a tap moves the tutorial on.
        Play.Do("click ThoatDiamond", "click LoadGamePlay", "wait 1");
        Assert.True(On("Tutorial/Text1"));
        Assert.True(Ball(0).activeSelf && !Ball(0).GetComponent<SplineWalker>().enabled);
        Play.Do("tap 540 960");
        Assert.True(On("Tutorial/Text0") && On("Hands2"));
        Play.Do("click btnSpawnBall", "wait 1.5");
        // After the release the tutorial holds ball 0 again at Text2.
        Assert.True(On("Tutorial/Text2"));
        Assert.False(Ball(0).GetComponent<SplineWalker>().enabled);   // held for the next ball

        Play.Menu();   // released before the tutorial holds ball 0: the balls meet, a tap restarts the step
        Play.Do("click ThoatDiamond", "click LoadGamePlay", "wait 0.02", "click btnSpawnBall", "wait 1.2", "click btnSpawnBall", "wait 2");
        Assert.True(On("LoseTutorial"));
        // The tap after LoseTutorial restarts the step at Text3 with ball 0 held. The last release
        // wins, and quitting leaves Tutorial at 2.
        Play.Do("tap 540 960", "wait 1");
        Assert.True(On("Tutorial/Text3") && !Ball(0).GetComponent<SplineWalker>().enabled);
        Play.Do("click btnSpawnBall", "wait 8");
        Assert.True(On("DialogWin"));
        Play.Do("quit");
        Assert.Equal(2, Pref("Tutorial"));

        Level(4);
        // Level 4 has its own shadow and skip tutorial. The release button is hidden until the
        // shadow button is pressed, and the next release closes the tutorial and sets
        // TutorialShadow to 1.
        Play.Do("tap 540 960", "click btnSpawnBall");
        Assert.True(On("TutorialShadowSkip/Text5"));
        Assert.False(On("btnSpawnBall"));
        Play.Do("click BtnShadowBall_Click");
        Assert.True(On("TutorialShadowSkip/Text4") && On("btnSpawnBall"));
        Play.Do("click btnSpawnBall");
        Assert.False(On("TutorialShadowSkip"));
        Assert.Equal(1, Pref("TutorialShadow"));
        Play.NoErrors();
    }

    [Fact]
    public void G11_LevelParts()
    {
        Level(3);
        Assert.Equal(12, Obj("Level 3(Clone)/Ring").transform.childCount);   // SplineDecorator's rail dots
        var line0 = Obj("Line0").GetComponent<geniikw.DataRenderer2D.WorldLine>();
        // Line0 shines at the start and hands the shine to Line1 once the ball moves on.
        Assert.True(line0.isShine);
        Play.Do("click btnSpawnBall", "wait 4");
        Assert.True(Obj("TrapRotate").GetComponent<TrapRotate>().enabled);
        // Four seconds after the release the trap turns, with its collider off.
        Assert.False(Obj("TrapRotate").GetComponent<BoxCollider2D>().enabled);
        TrapRotate trap = Obj("TrapRotate").GetComponent<TrapRotate>();
        float angle = trap.transform.eulerAngles.z;
        for (int i = 0; i < 15; i++) Host.Frame(1f / 30);   // same turn per second at 30 frames a second
        // The 15 frames of 1/30 s make half a second. The expected turn is 2.99·30/duration
        // degrees; with a duration of 3 that is 29.9°, compared to one decimal place.
        Assert.Equal((angle + 2.99f * 30 / trap.duration) % 360, trap.transform.eulerAngles.z, 1);
        Assert.False(line0.isShine);
        Assert.True(Obj("Line1").GetComponent<geniikw.DataRenderer2D.WorldLine>().isShine);

        Level(2);
        Play.Do("click btnSpawnBall", "wait 5");
        // Passing the switch hides its sprite, shows both Open children and recolours Line1 to its
        // MapLine.lightColor.
        Assert.False(Obj("Switch").GetComponent<SpriteRenderer>().enabled);
        Assert.True(On("Switch/Open1") && On("Switch/Open2"));
        Assert.Equal(Obj("Line1").GetComponent<MapLine>().lightColor, Obj("Line1").GetComponent<LineRenderer>().startColor);

        Level(5);
        Play.Do("click btnSpawnBall", "wait 5.8");   // ball 0 has gone into teleport 1
        Assert.Equal(Obj("Teleport/Curve1").GetComponent<BezierCurve>(), Ball(0).GetComponent<SplineWalker>().spline);
        // Teleport 2's collider is off while the ball rides Curve1, and on again 0.7 s later.
        Assert.False(Obj("Teleport/2").GetComponent<Collider2D>().enabled);
        Play.Do("wait 0.7");
        Assert.True(Obj("Teleport/2").GetComponent<Collider2D>().enabled);   // opened again by activeTeleport
        Play.NoErrors();
    }

    [Fact]
    public void G12_ItemCounts_SkillStockFirst()
    {
        Level(5, ("IDBall", 4), ("sumShadow", 1));   // the dark ball: 2 shadow balls of its own
        // The dark ball's own two shadow balls plus the one bought make 3.
        Assert.Equal("3", Play.Text("txtShadow"));
        var left = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Play.Do("click BtnShadowBall_Click");
            left.Add(Pref("skillBallShadow") + "+" + Pref("sumShadow") + "=" + Play.Text("txtShadow"));
            Play.Do("click btnSpawnBall", "wait 2");
        }
        // Each use takes from the skill stock before the bought stock: 2+1, then 1+1, then 0+1,
        // then nothing left, shown as "+".
        Assert.Equal(new[] { "1+1=2", "0+1=1", "0+0=+" }, left);
        Play.NoErrors();
    }

    [Fact]
    public void G13_ReloadSceneOnKeyDown()
    {
        Level(2);
        GameManager before = GameManager.instance;
        // Key R after a loss reloads the scene. The old manager is destroyed, level 2 is rebuilt
        // with ball 0 hidden, and a release works again.
        Play.Do("click btnSpawnBall", "click btnSpawnBall", "wait 1", "key R", "wait 0.1");   // after a loss
        Assert.True(before == null);
        Assert.True(On("Map/Level 2(Clone)"));
        Assert.False(Ball(0).activeSelf);
        Play.Do("click btnSpawnBall");
        Assert.True(Ball(0).activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void G14_DalvinoButton()
    {
        Level(2);
        Play.Do("tap 540 960");
        // A tap elsewhere on the screen logs nothing. Only a click on the button itself logs, and
        // exactly once.
        Assert.False(Logged("[log] DalvinoButton tapped"));
        Play.Do("click DalvinoButton");
        Assert.Equal(1, Host.Log.Count(l => l == "[log] DalvinoButton tapped"));
        Play.NoErrors();
    }

    // ---- rules ----

    [Fact]
    public void SkinSkills_ShopAndLevelStartAgree()
    {
        string[] skins = { "NormalBall", "FireBall", "IceBall", "ThunderBall", "DarkBall", "LightBall", "PlantBall" };
        int[] price = { 0, 2000, 2000, 2000, 5000, 5000, 5000 };
        // Each entry is the skin's hint, skip and shadow skill counts, indexed by IDBall. For
        // example, id 4 (DarkBall) gives "0 0 2", so skillBallShadow is 2.
        string[] table = { "0 0 0", "0 0 1", "1 0 0", "0 1 0", "0 0 2", "2 0 0", "0 2 0" };   // hint skip shadow
        string Skills() => Pref("skillBallHint") + " " + Pref("skillBallSkip") + " " + Pref("skillBallShadow");
        // "+" is read as 0, so a label with no stock can be compared with a zero skill count.
        string Shown() => string.Join(" ", new[] { "txtHint", "txtSkipBall", "txtShadow" }.Select(t => Play.Text(t).Replace("+", "0")));
        for (int id = 1; id < skins.Length; id++)
        {
            // Each pass starts from a fresh Level with 5000 coins, enough for every price in the
            // list.
            Level(2, ("sumCoin", 5000), ("IDBall", id));   // level start: GameManager.SetSkillBalls
            Assert.Equal(table[id], Skills());
            Assert.Equal(table[id], Shown());
            // Buying the skin in the game's shop must leave both the skill prefs and the labels as
            // the level start set them. Selecting NormalBall afterwards zeroes all three.
            Play.Do("click Shop", "click inShop", "click " + skins[id] + "/GetBall " + price[id]);   // BuyBall in the game's shop
            Assert.Equal(table[id], Skills());
            Assert.Equal(table[id], Shown());
            Play.Do("click NormalBall/SelectBall");
            Assert.Equal(table[0], Skills());
        }
        Play.NoErrors();
    }

    [Fact]
    public void WinReward_100_110_120_AndFourTimesForAVideo()
    {
        // Seeding UnityEngine.Random makes the bonus draws repeat from run to run.
        Random.InitState(7);
        Level(2);
        Win(2);
        int bonus = int.Parse(Play.Text("txtBonus"));
        // The video offer is four times the bonus. No coins are paid until the rewarded video is
        // shown, and 0.1 s later the full 4 × bonus is added.
        Assert.Equal(4 * bonus, int.Parse(Play.Text("txtWatchVideo")));
        Assert.Equal(0, Play.Coins);
        Play.Do("click btnMultiplyCoin");
        Assert.True(Logged("[ads] rewarded video shown"));
        Play.Do("wait 0.1");
        Assert.Equal(4 * bonus, Play.Coins);

        var seen = new HashSet<int> { bonus };
        // The loop restarts and wins at most 20 times, stopping once three different bonuses have
        // been seen. The set must then be exactly 100, 110 and 120.
        for (int i = 0; i < 20 && seen.Count < 3; i++)
        {
            Play.Do("click Restart", "wait 1");
            Win(2);
            Assert.True(On("Win1") && !On("Win2"));   // played before: no video offer
            seen.Add(int.Parse(Play.Text("txtBonus")));
        }
        Assert.Equal(new[] { 100, 110, 120 }, seen.OrderBy(b => b));
        Play.NoErrors();
    }

    [Fact]
    public void LastLevel_NoRecordNoSkipNoNext()
    {
        Level(87, ("sumSkipLV", 1), ("CurrentLevel", "lv87"));
        GameManager game = GameManager.instance;
        // On the last level the skip does nothing: the same manager stays and the skip count stays
        // at 1.
        Play.Do("click BtnSkipLevel_Click", "wait 1");
        Assert.True(game == GameManager.instance);
        Assert.Equal(1, Pref("sumSkipLV"));
        Win(4);
        // Winning level 87 writes no record for it or for a level 88. CurrentLevel stays lv87, and
        // NextLevel rebuilds level 87.
        Assert.False(PlayerPrefs.HasKey("lv87") || PlayerPrefs.HasKey("lv88"));
        Assert.Equal("lv87", PlayerPrefs.GetString("CurrentLevel"));
        Play.Do("click NextLevel", "wait 1");
        Assert.Equal(87, GameManager._level);
        Assert.True(On("Map/Level 87(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void CountFail_OnceALife_ClearedByAWin()
    {
        Level(12);   // four balls, traps in the middle
        Play.Do("click btnSpawnBall", "wait 5", "click btnSpawnBall", "click btnSpawnBall", "wait 3");
        Assert.Equal(1, SpawnBalls.countFail);   // two meet, then ball 0 falls onto a trap: one life
        // After a restart two balls meet at once, which is a second failure. Because countFail is
        // static it reads 2, and the next win clears it to 0.
        Play.Do("click Restart", "wait 1", "click btnSpawnBall", "click btnSpawnBall", "wait 2");
        Assert.Equal(2, SpawnBalls.countFail);
        Play.Do("click Restart", "wait 1");
        Win(4);
        Assert.Equal(0, SpawnBalls.countFail);
        Play.NoErrors();
    }

    [Fact]
    public void MissionCounts_OnlyInASlot_StopAtTheTarget()
    {
        // slots: circle loops (4), balls released (2), levels won (1); level 2 is a hexagon loop (6)
        Level(2, ("mission1", 4), ("mission2", 2), ("mission3", 1), ("countSumM1", 19));
        // Two wins on level 2 would take the levels-won counter from 19 to 21. It stops at 20, the
        // slot's target, as its SumM1 record shows.
        Win(2);
        Play.Do("click Restart", "wait 1");
        Win(2);
        Assert.Equal(20, Pref("countSumM1"));
        Assert.Equal("{\"sumMission\":20,\"numCompleteMission\":20}", PlayerPrefs.GetString("SumM1"));
        // Two balls per win, counted over two wins. Circle loops are not on level 2 and the
        // hexagon mission has no slot, so both stay 0.
        Assert.Equal(4, Pref("countSumM2"));
        Assert.Equal(0, Pref("countSumM4") + Pref("countSumM6"));
        Play.NoErrors();
    }
}
