/*
 * Exercises the game's UI, spline and Spine components on objects built inside each test, stepping
 * time through Host and checking what the components leave behind. Most tests start with
 * Host.Reset(true) and build their graph with New. They then alternate Host.Frame or Host.Wait
 * with assertions on transforms, activity, alpha and current animations. Most tests end with
 * Play.NoErrors, which fails on any logged line starting with "[error]". The Spine test also opens
 * the menu scene through Play and clicks a level.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

/// <summary>The game's own components on small object graphs built here, and the shared jobs C1, C2, C4.</summary>
public class PartsTests
{
    /// <summary>
    /// Creates a named object holding one new T. With a parent it is attached with
    /// worldPositionStays false, so its local position, rotation and scale stay at their defaults
    /// under the parent.
    /// </summary>
    static T New<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Returns the name of the animation on track 0. GetCurrent(0) is null on an empty track, so
    /// this is only called once something is playing.
    /// </summary>
    static string Current(SkeletonGraphic s) => s.AnimationState.GetCurrent(0).Animation.Name;

    /// <summary>
    /// Compares by distance with a 0.001 tolerance, since positions come out of curve math and
    /// scaled transforms with float rounding. The failure message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);

    [Fact]
    public void C2_PanelTweensInOnUnscaledTimeAndCloses()
    {
        Host.Reset(true);
        Panel panel = New<Panel>("Panel");
        panel.parent = new GameObject("Frame").transform;
        // The frame is a child of the panel, so the tween on panel.parent scales and turns content
        // inside the panel.
        panel.parent.SetParent(panel.transform, false);
        panel.pauseOnEnable = true;
        panel.closeDelay = 0.5f;
        UIAppear item = New<UIAppear>("Item", panel.parent.gameObject);
        Host.Frame();
        // With pauseOnEnable the time scale is 0 after the first frame, yet alpha, scale and
        // rotation keep moving, so the tween runs on unscaled time.
        Assert.Equal(0f, Time.timeScale);
        CanvasGroup cg = panel.GetComponent<CanvasGroup>();
        Assert.Equal(1 / 15f, cg.alpha, 3); // one frame of 0.25 s from 0
        // Mid-tween the frame is slightly overgrown and tilted. After the full 0.25 s it settles
        // at scale one with no rotation.
        Assert.InRange(panel.parent.localScale.x, 1.01f, 1.14f);
        Assert.InRange(panel.parent.eulerAngles.z, 1f, 9.9f);
        Host.Wait(0.25f);
        Assert.Equal(1f, cg.alpha);
        Assert.Equal(Vector3.one, panel.parent.localScale);
        Assert.Equal(Quaternion.identity, panel.parent.rotation);

        panel.Close();
        // Closing lifts the pause at once, before any delay runs.
        Assert.Equal(1f, Time.timeScale);
        // At 0.7 s the panel is still active while its items have already shrunk to zero. By 0.8 s
        // it has turned itself off.
        Host.Wait(0.7f);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, item.transform.localScale);
        Host.Wait(0.1f);
        Assert.False(panel.gameObject.activeSelf);
        panel.gameObject.SetActive(true);   // opened again: its parts grow in again
        // Within 0.3 s of reactivation the item is back at full scale.
        Host.Wait(0.3f);
        Assert.Equal(Vector3.one, item.transform.localScale);
        Play.NoErrors();
    }

    [Fact]
    public void C2_WaitForDeactiveActsAfterItsDelay()
    {
        Host.Reset(true);
        WaitForDeactive w = New<WaitForDeactive>("Wait");
        // Delay 0.5 s: each pair of waits, 0.45 then 0.1 more, brackets the moment the action
        // lands.
        w.delay = 0.5f;
        w.targetObject = new GameObject("Target");
        w.targetObject.SetActive(false);
        Host.Frame();
        w.Active();
        Host.Wait(0.45f);
        Assert.False(w.targetObject.activeSelf);
        Host.Wait(0.1f);
        Assert.True(w.targetObject.activeSelf);
        // DeactiveMission hides the target after the delay, but only if the target is active at
        // the call, as the second call shows.
        w.DeactiveMission();
        Host.Wait(0.45f);
        Assert.True(w.targetObject.activeSelf);
        Host.Wait(0.1f);
        Assert.False(w.targetObject.activeSelf);
        w.DeactiveMission(); // target inactive at the call: nothing, even once it is shown again
        w.targetObject.SetActive(true);
        Host.Wait(0.55f);
        Assert.True(w.targetObject.activeSelf);
        // Deactive turns off the walker's own object, not the target, after the same delay.
        w.Deactive();
        Host.Wait(0.45f);
        Assert.True(w.gameObject.activeSelf);
        Host.Wait(0.1f);
        Assert.False(w.gameObject.activeSelf);
        w.gameObject.SetActive(true);
        w.targetObject.SetActive(false);
        w.Active(); // stopped by going inactive before the delay
        // Toggling the object off and on cancels the pending show, and re-enabling does not
        // restart it.
        w.gameObject.SetActive(false);
        w.gameObject.SetActive(true);
        Host.Wait(0.55f);
        Assert.False(w.targetObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void SplineWalkerOnceStopsLoopWrapsPingPongComesBack()
    {
        Host.Reset(true);
        BezierCurve curve = New<BezierCurve>("Curve");
        curve.points = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) }; // x = 3t
        SplineWalker[] walkers = new SplineWalker[3];
        for (int i = 0; i < 3; i++)
        {
            walkers[i] = New<SplineWalker>("Ball", curve.gameObject);
            walkers[i].spline = curve;
            walkers[i].duration = 1;
            // Modes by index: the checks treat 0 as once, 1 as loop and 2 as ping-pong.
            walkers[i].mode = (SplineWalkerMode)i;
        }
        // After 1.25 s with duration 1, once clamps at 1 (x = 3) and loop wraps to 0.25 (x =
        // 0.75). Ping-pong turns back to 1 − 0.25 = 0.75.
        Host.Wait(1.25f);
        Assert.Equal(1f, walkers[0].progress);
        Near(new Vector3(3, 0, 0), walkers[0].transform.localPosition);
        Assert.Equal(0.25f, walkers[1].progress, 3);
        Assert.Equal(0.75f, walkers[2].progress, 3);
        Near(new Vector3(0.75f, 0, 0), walkers[1].transform.localPosition);
        // Another 0.5 s moves ping-pong from 0.75 down to 0.25, which is x = 0.75 again.
        Host.Wait(0.5f);
        Assert.Equal(0.25f, walkers[2].progress, 3);
        Near(new Vector3(0.75f, 0, 0), walkers[2].transform.localPosition);
        Play.NoErrors();
    }

    [Fact]
    public void SplineDecoratorPlacesFrequencyTimesItemsCopiesAlongItsSpline()
    {
        Host.Reset(true);
        BezierSpline spline = New<BezierSpline>("Ring");
        spline.transform.position = new Vector3(10, 5, 0);
        // The spline is moved and scaled so the check compares world positions, which GetPoint
        // must return through the spline's transform.
        spline.transform.localScale = new Vector3(2, 2, 1);
        spline.points = new[] { Vector3.zero, new Vector3(0, 3, 0), new Vector3(3, 3, 0), new Vector3(3, 0, 0) };
        SplineDecorator decorator = spline.gameObject.AddComponent<SplineDecorator>();
        decorator.spline = spline;
        // Frequency 2 times 2 items gives 4 copies, cycling A, B, A, B.
        decorator.frequency = 2;
        decorator.items = new[] { Host.Asset(new GameObject("A")).transform, Host.Asset(new GameObject("B")).transform };
        Host.Frame();
        Assert.Equal(4, spline.transform.childCount);
        for (int i = 0; i < 4; i++)
        {
            Transform copy = spline.transform.GetChild(i);
            Assert.Equal(i % 2 == 0 ? "A(Clone)" : "B(Clone)", copy.name);
            // Four copies span t = 0 to 1 in steps of 1/3, so copy i sits at t = i/3: 0, 0.33,
            // 0.67 and 1.
            Near(spline.GetPoint(i / 3f), copy.position);
        }
        Play.NoErrors();
    }

    [Fact]
    public void C1_SpineHelpersPlayInThenIdleClickAndSlots()
    {
        Host.Reset(true);
        SkeletonGraphic inOut = Build.Skeleton(new GameObject("InOut"));
        // CheckInOut gets no calls. The checks expect it to play "in" and then a looping "idle" by
        // itself.
        inOut.gameObject.AddComponent<CheckInOut>();
        SpineAnim spine = New<SpineAnim>("Spine");
        spine.anim = Build.Skeleton(spine.gameObject);
        SpineImageSlots slots = New<SpineImageSlots>("Slots");
        slots.anim = Build.Skeleton(slots.gameObject);
        slots.lockSlot = "Pause";
        // SpineImageSlots is expected to show attachment "On" in slot "Pause" after the first
        // frame.
        slots.status = "On";
        Host.Frame();
        // Anim_Click starts "in" on the SpineAnim skeleton, which falls to a non-looping "idle" by
        // 0.5 s.
        spine.Anim_Click("in");
        Assert.Equal("in", Current(inOut));
        Assert.Equal("in", Current(spine.anim));
        Assert.Equal("On", slots.anim.Skeleton.GetAttachment("Pause"));
        Host.Wait(0.5f);
        Assert.Equal("idle", Current(inOut));
        Assert.True(inOut.AnimationState.GetCurrent(0).Loop);
        Assert.Equal("idle", Current(spine.anim));
        Assert.False(spine.anim.AnimationState.GetCurrent(0).Loop);
        // DelayAnim_Click waits before playing: the skeleton is still idle at 0.1 s and on "click"
        // by 0.2 s.
        spine.DelayAnim_Click("click");
        Host.Wait(0.1f);
        Assert.Equal("idle", Current(spine.anim));
        Host.Wait(0.1f);
        Assert.Equal("click", Current(spine.anim));
        Play.NoErrors();

        Play.Menu();
        PlayerPrefs.SetInt("Tutorial", 2);
        Play.Do("click LoadGamePlay", "wait 0.1", "click lv1");
        // In the real menu, the level button's skeleton two children down plays "click".
        Assert.Equal("click", Current(Play.Find("lv1").transform.GetChild(0).GetChild(0).GetComponent<SkeletonGraphic>()));
        Play.NoErrors();
    }

    [Fact]
    public void C4_FlipClipPlayableCarriesItsFlags()
    {
        SpineSkeletonFlipClip clip = ScriptableObject.CreateInstance<SpineSkeletonFlipClip>();
        clip.template.flipX = true;
        // A default PlayableGraph and a null owner suffice, since only the copying of template
        // flags into the behaviour is checked.
        Playable playable = clip.CreatePlayable(new PlayableGraph(), null);
        SpineSkeletonFlipBehaviour b = ((ScriptPlayable<SpineSkeletonFlipBehaviour>)playable).GetBehaviour();
        Assert.True(b.flipX);
        // flipY keeps its default false because only flipX was set.
        Assert.False(b.flipY);
    }
}
