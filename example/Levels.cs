/*
 * Builds each level's object tree in code from the level number alone. Make uses the number's
 * remainders to pick the ring shape, the ball count and the extras, then fills the SpawnBalls
 * lists with one entry per ball in the same index order. Every path is first laid out as a Poly, a
 * polyline indexed by arc length. Cubic then turns it into Bezier points for straight pieces of
 * nearly equal length, so a walker whose duration is length / speed moves at that speed. Ring also
 * returns the loop's center, which several extras use as their pivot. RotatingTrap and Teleport
 * replay the first ball's walk frame by frame before placing their parts.
 */
using System;
using System.Collections.Generic;
using geniikw.DataRenderer2D;
using UnityEngine;
using B = Build;

/// <summary>The prefabs "Level 1" .. "Level 87", made by one builder from the level number.
/// Each ball comes up from its spawn point to the entry E of a ring (a circle, a rounded triangle or a
/// rounded hexagon), goes round it and stops at its slot; earlier balls go further. All balls move at
/// the same speed, so a ball released 2 s after the one before never meets it, while two quick
/// releases meet where the approach lines join at E. A rotating trap (started by the first ball on
/// its istriger) turns half a turn in 121 frames, the time from one release to the next with
/// "click btnSpawnBall" + "wait 2", so each ball meets it in the same pose as the first one did (a
/// gap of 1 s or 3 s meets the arm). Without that trap any gap from about 1 s wins. Level 1 goes
/// faster, so that the ball its tutorial holds after 0.5 s clears the next one.</summary>
public static class Levels
{
    /// <summary>
    /// Speed is in units per second, Approach is the straight run from a spawn point to Entry, Gap
    /// is the arc between neighbouring slots, Piece is the target length of one straight Bezier
    /// piece and Dt is one frame at 60 fps.
    /// </summary>
    const float Speed = 1.2f, FirstLevelSpeed = 2.4f, Approach = 2.6f, Gap = 1f, Piece = 0.2f, Dt = 1f / 60f;
    const int Spacing = 121;
    const float TrapArm = 0.7f, TrapDepth = 0.8f, TrapFoot = 1.7f;
    static readonly Vector3 Entry = new Vector3(0, -1, 0);
    static readonly Vector3 ExitStart = new Vector3(-1f, 3.5f, 0);

    public static GameObject Make(int n)
    {
        int shape = n % 3; // 0 circle, 1 triangle, 2 hexagon
        // Two balls up to level 3, then four on multiples of 4 and beyond level 40, else three;
        // for example n = 5 gives 3, n = 8 gives 4 and n = 41 gives 4.
        int count = n <= 3 ? 2 : (n % 4 == 0 || n > 40) ? 4 : 3;
        // n = 15 has both n % 6 == 3 and n % 5 == 0, so the rot test keeps its teleport off.
        bool rot = n % 6 == 3, teleport = n % 5 == 0 && !rot, swtch = n % 5 == 2;
        bool stick = n % 4 == 2, kep = n % 4 == 0, fake = n % 7 == 0, deco = n % 2 == 1;
        Poly ring = Ring(shape, out Vector3 center);
        // first is the arc along the ring of the last ball's slot.
        float first = rot ? 3.3f : 2.2f, speed = n == 1 ? FirstLevelSpeed : Speed;

        GameObject root = B.Go("Level " + n);
        SpawnBalls sb = root.AddComponent<SpawnBalls>();
        // shape is 0, 1 or 2, so exactly one of these three flags is set.
        sb.isLoopCircle = shape == 0;
        sb.isLoopTriangular = shape == 1;
        sb.isLoopHexagon = shape == 2;

        GameObject ringGo = B.Go("Ring", root);
        BezierSpline spline = ringGo.AddComponent<BezierSpline>();
        spline.points = Cubic(ring, out _);
        spline.Loop = true;
        if (deco)
        {
            SplineDecorator decorator = ringGo.AddComponent<SplineDecorator>();
            decorator.spline = spline;
            decorator.frequency = 12;
            GameObject rail = B.Go("RailDot");
            Sprite(rail, "railDot");
            decorator.items = new[] { Host.Asset(rail).transform };
        }

        GameObject paths = B.Go("Paths", root), balls = B.Go("Balls", root), hint = B.Go("Hint", root, false);
        GameObject points = B.Go("PointSpawns", root), dots = B.Go("Dots", root), tracks = B.Go("Tracks", root), lines = B.Go("Lines", root);
        dots.tag = "dots";
        sb.hint = hint;
        var curves = new List<BezierCurve>();
        var lengths = new List<float>();
        for (int k = 0; k < count; k++)
        {
            // Spreads the spawns evenly about straight down; for count 3, theta is -0.33, 0 and
            // 0.33 radians.
            float theta = (k - (count - 1) / 2f) * 0.33f;
            // Every spawn lies Approach from Entry; theta 0 gives (0, -3.6, 0).
            Vector3 spawn = Entry + Approach * new Vector3(Sin(theta), -Cos(theta), 0);
            // Ball 0 gets the farthest slot; with count 3 and first 2.2 the slots are 4.2, 3.2 and
            // 2.2.
            float slot = first + (count - 1 - k) * Gap;
            // On teleport levels ball 0 runs 1.6 past its slot, far enough to reach teleport "1"
            // placed 0.6 past it.
            float end = teleport && k == 0 ? slot + 1.6f : slot;
            Poly path = new Poly();
            path.Add(spawn);
            path.Line(Entry);
            // The ring starts at Entry, so the path goes on without a jump; Add drops the repeated
            // Entry point.
            path.Append(ring, end);
            BezierCurve curve = B.Go("Path" + k, paths).AddComponent<BezierCurve>();
            // For example 2.6 of approach plus 4.2 of ring gives length 6.8, 34 pieces and, at
            // speed 1.2, a walk of about 5.67 s.
            curve.points = Cubic(path, out float length);
            curves.Add(curve);
            lengths.Add(length);

            sb.lstBall.Add(Ball("Ball" + k, balls, curve, length / speed, "ball", true).gameObject);
            // The hint ball shares the real ball's curve and duration; only hint ball 0 starts
            // walking here, and HintTime starts the others.
            SplineWalker hw = Ball("HintBall" + k, hint, curve, length / speed, "Untagged", k == 0);
            // Ball k leaves k * 121 frames after hint ball 0, so k = 2 waits 242 / 60, about 4.03
            // s.
            hw.gameObject.AddComponent<HintTime>().delay = k * Spacing * Dt;
            sb.lstHintBalls.Add(hw.gameObject);

            GameObject ps = B.Go("PointSpawn" + k, points);
            ps.transform.localPosition = spawn;
            Sprite(B.Go("V1", ps), "v1");
            Sprite(B.Go("ArrowGreen", ps), "arrowGreen");
            Sprite(B.Go("Sprite", B.Go("V2", ps)), "v2");
            ps.AddComponent<PointSpawn>().lstSpriteShadow = new List<Sprite> { B.Sprite("v1Shadow"), B.Sprite("arrowShadow"), B.Sprite("v2Shadow") };
            sb.lstPointSpawn.Add(ps);

            GameObject dot = B.Go("Dot" + k, dots);
            dot.transform.localPosition = spawn;
            Sprite(dot, "dot");
            sb.lstDots.Add(dot);

            GameObject track = B.Go("Track" + k, tracks);
            AudioSource audio = track.AddComponent<AudioSource>();
            audio.clip = new AudioClip { name = "track" + k };
            audio.loop = true;
            // The track starts playing here at volume 0.
            audio.volume = 0;
            audio.Play();
            track.AddComponent<Music>().lstAudio.Add(audio.clip);
            sb.lstAudio.Add(track);

            // The line style follows the ring shape, since n % 3 is shape.
            sb.lstMapLine.Add(MapLine("Line" + k, lines, spawn, Entry, n % 3));
        }

        sb.arrow = B.Go("Arrow", root);
        // Ball 0 has the most negative theta, so its dot is the leftmost; the arrow sits below it
        // at y -4.3, under every spawn.
        sb.arrow.transform.localPosition = new Vector3(sb.lstDots[0].transform.localPosition.x, -4.3f, 0);
        Sprite(sb.arrow, "arrow");
        sb.glowBall = B.Go("GlowBall", root);
        sb.glowBall.transform.localPosition = sb.lstDots[0].transform.localPosition;
        Sprite(sb.glowBall, "glowBall");

        // far is ball 0's slot; every other slot ends at least one Gap short of it.
        float far = first + (count - 1) * Gap;
        if (rot) sb.trap = RotatingTrap(root, ring, curves[0], lengths[0]);
        if (swtch)
        {
            GameObject sw = B.Go("Switch", root);
            sw.tag = "switch";
            // At far - 0.35 the switch lies only on ball 0's path, since ball 1 stops at far - 1.
            sw.transform.localPosition = ring.At(far - 0.35f);
            Sprite(sw, "switch");
            sw.AddComponent<CircleCollider2D>().radius = 0.15f;
            Sprite(B.Go("Open1", sw, false), "open").transform.localPosition = new Vector3(0.25f, 0.25f, 0);
            Sprite(B.Go("Open2", sw, false), "open").transform.localPosition = new Vector3(-0.25f, 0.25f, 0);
            // With arm 0.4 and angle 0 the two traps sit at the center plus and minus (0.4, 0, 0).
            GameObject st = Bar("SwitchTrap", root, center, 0.4f, 0);
            st.AddComponent<SwitchTrap>();
            st.AddComponent<TrapRotate>().duration = 4;
            sb.switchTrap = st;
        }
        if (teleport) Teleport(root, ring, curves[0], lengths[0], far + 0.6f);
        if (stick)
        {
            GameObject s = Bar("Stick", root, center, 0.35f, 0);
            StickRotate sr = s.AddComponent<StickRotate>();
            sr.z = 0;
            sr.z1 = 90;
            sr.duration = 2;
        }
        if (kep)
        {
            GameObject k = B.Go("Trapkep", root);
            k.transform.localPosition = center;
            Trapkep tk = k.AddComponent<Trapkep>();
            tk.Trap1 = Trap("Trap1", k, new Vector3(-0.35f, 0, 0), 0.09f);
            tk.Trap2 = Trap("Trap2", k, new Vector3(0.35f, 0, 0), 0.09f);
            tk.Trap1.transform.localScale = tk.Trap2.transform.localScale = new Vector3(3, 3, 3);
            // rot needs an odd n and kep a multiple of 4, so the two never meet in one level.
            if (sb.trap == null) sb.trap = k;
        }
        if (fake)
        {
            GameObject d = B.Go("DoubleTraps", root);
            d.transform.localPosition = center;
            Poly orbit = new Poly();
            // Step 48 repeats step 0's point, which closes the orbit of radius 0.35.
            for (int i = 0; i <= 48; i++)
            {
                float a = i * Mathf.PI * 2 / 48;
                orbit.Add(0.35f * new Vector3(Cos(a), Sin(a), 0));
            }
            BezierCurve oc = B.Go("Orbit", d).AddComponent<BezierCurve>();
            oc.points = Cubic(orbit, out _);
            for (int i = 0; i < 2; i++)
            {
                // Both traps start on the orbit's first point; the walkers then move them, and
                // progress 0 and 0.5 keep them half a lap apart.
                GameObject t = Trap("DoubleTrap" + (i + 1), d, oc.points[0], 0.15f);
                SplineWalker w = t.AddComponent<SplineWalker>();
                w.spline = oc;
                w.duration = 3;
                w.mode = SplineWalkerMode.Loop;
                w.progress = i * 0.5f;
                t.AddComponent<DoubleTrap>();
                sb.lstFakeDoubleTrap.Add(t);
            }
        }
        return root;
    }

    static SplineWalker Ball(string name, GameObject parent, BezierCurve curve, float duration, string tag, bool walking)
    {
        // The third argument differs between real balls, tagged "ball", and hint balls.
        GameObject go = B.Go(name, parent, tag != "ball");
        go.tag = tag;
        go.transform.localPosition = curve.points[0];
        Sprite(go, "ball");
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        // Unity reports trigger contacts only when a Rigidbody2D takes part; gravity 0 keeps the
        // ball on its path.
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        SplineWalker w = go.AddComponent<SplineWalker>();
        w.spline = curve;
        w.duration = duration;
        w.mode = SplineWalkerMode.Once;
        w.enabled = walking;
        go.AddComponent<Ball>();
        return w;
    }

    static GameObject Sprite(GameObject go, string sprite)
    {
        B.Add<SpriteRenderer>(go).sprite = B.Sprite(sprite);
        return go;
    }

    static GameObject Trap(string name, GameObject parent, Vector3 local, float radius)
    {
        GameObject t = B.Go(name, parent);
        t.tag = "trap";
        t.transform.localPosition = local;
        Sprite(t, "trap");
        t.AddComponent<CircleCollider2D>().radius = radius;
        return t;
    }

    /// <summary>A bar of two traps turning about its middle.</summary>
    static GameObject Bar(string name, GameObject parent, Vector3 at, float arm, float angle)
    {
        GameObject bar = B.Go(name, parent);
        bar.transform.localPosition = at;
        // For example arm 0.4 and angle 0 give u = (0.4, 0, 0).
        Vector3 u = arm * Dir(angle);
        Trap(name + "A", bar, u, 0.15f);
        Trap(name + "B", bar, -u, 0.15f);
        return bar;
    }

    static GameObject MapLine(string name, GameObject parent, Vector3 from, Vector3 to, int kind)
    {
        GameObject go = B.Go(name, parent);
        // Kind 0 gets a WorldLine at z -2 and ignores from and to.
        if (kind == 0)
        {
            go.AddComponent<WorldLine>();
            go.transform.localPosition = new Vector3(0, 0, -2);
            return go;
        }
        Color dim = new Color(1, 1, 1, 0.3f);
        if (kind == 1)
        {
            // The sprite is centred between the ends, turned along the segment, scaled along x by
            // its length and 0.1 across.
            go.transform.localPosition = (from + to) / 2;
            go.transform.localRotation = Quaternion.Euler(0, 0, Angle(to - from));
            go.transform.localScale = new Vector3((to - from).magnitude, 0.1f, 1);
            Sprite(go, "line").GetComponent<SpriteRenderer>().color = dim;
        }
        else
        {
            LineRenderer lr = go.AddComponent<LineRenderer>();
            lr.startColor = lr.endColor = dim;
        }
        // MapLine reads its reset colour from the renderer in Awake, so the dim colour must be set
        // before this line.
        go.AddComponent<MapLine>().lightColor = new Color(1, 0.9f, 0.3f, 1);
        return go;
    }

    /// <summary>Two traps on a bar that the first ball starts turning when it touches the bar's
    /// istriger box; the rest pose is chosen so that the bar lies along the path when that ball
    /// passes it, and so it does for every ball released 121 frames after the one before.</summary>
    static GameObject RotatingTrap(GameObject root, Poly ring, BezierCurve curve, float length)
    {
        Vector3 foot = ring.At(TrapFoot), tangent = ring.Tangent(TrapFoot);
        // The ring runs anticlockwise, so the tangent turned by +90° points toward the inside.
        Vector3 inward = new Vector3(-tangent.y, tangent.x, 0);
        Vector3 q = foot + TrapDepth * inward;
        // With this rotation the box's local y axis points outward, so its 1.8-long side spans
        // from 1.7 inside the foot to 0.1 outside the ring.
        float alpha = Angle(-inward) - 90;
        GameObject trap = B.Go("TrapRotate", root);
        trap.tag = "istriger";
        trap.transform.localPosition = q;
        trap.transform.localRotation = Quaternion.Euler(0, 0, alpha);
        BoxCollider2D box = trap.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.2f, 2 * (TrapDepth + 0.1f));
        TrapRotate tr = trap.AddComponent<TrapRotate>();
        // This makes 2.99 / tr.duration equal 180 / 121 degrees per frame, the rate used for rest
        // below.
        tr.duration = 2.99f * Spacing / 180f;
        tr.enabled = false;

        // frames after release when the first ball touches the box, and when it is nearest the foot
        float duration = length / Speed;
        // touch stays -1 if the ball never comes near the box.
        int touch = -1, nearest = 0;
        float best = float.MaxValue;
        float progress = 0;
        // Steps progress as a walker with this duration would at 60 fps; rot never applies to
        // level 1, so Speed matches the balls here.
        for (int f = 1; progress < 1; f++)
        {
            progress += Dt / duration;
            Vector3 p = curve.GetPointAt(progress);
            // Brings the ball's point into the box's own frame, so the box can be clamped as an
            // upright rectangle.
            Vector3 l = Quaternion.Inverse(Quaternion.Euler(0, 0, alpha)) * (p - q);
            Vector2 c = new Vector2(Mathf.Clamp(l.x, -box.size.x / 2, box.size.x / 2), Mathf.Clamp(l.y, -box.size.y / 2, box.size.y / 2));
            // Touch means the point is within 0.3 of the box.
            if (touch < 0 && (c - (Vector2)l).sqrMagnitude <= 0.09f) touch = f;
            float d = (p - foot).magnitude;
            if (d < best) { best = d; nearest = f; }
        }
        // Winds the tangent's angle back by the degrees turned between touch and nearest; 10
        // frames gives about 14.9°.
        float rest = Angle(tangent) - (nearest - touch) * 2.99f / tr.duration;
        Vector3 arm = TrapArm * Dir(rest - alpha);
        Trap("TrapA", trap, arm, 0.15f);
        Trap("TrapB", trap, -arm, 0.15f);
        return trap;
    }

    /// <summary>Teleport "1" on the ring past every slot but the first ball's, "2" above the ring;
    /// child 3 is the first ball's path with everything after touching "1" moved to go on from "2",
    /// child 2 its plain path (taken when a ball touches "2").</summary>
    static void Teleport(GameObject root, Poly ring, BezierCurve curve, float length, float at)
    {
        GameObject tp = B.Go("Teleport", root);
        GameObject one = B.Go("1", tp), two = B.Go("2", tp);
        one.tag = two.tag = "teleport";
        Vector3 t1 = ring.At(at);
        one.transform.localPosition = t1;
        two.transform.localPosition = ExitStart;
        Sprite(one, "blackhole");
        Sprite(two, "blackhole");
        one.AddComponent<CircleCollider2D>().radius = 0.15f;
        two.AddComponent<CircleCollider2D>().radius = 0.15f;
        GameObject active = B.Go("activeTeleport", two);
        active.transform.localPosition = new Vector3(1.2f, 0, 0);
        active.AddComponent<CircleCollider2D>().radius = 0.1f;

        // Each piece has three control points plus one shared end, so 3 x pieces + 1 points give
        // pieces = (Length - 1) / 3.
        int pieces = (curve.points.Length - 1) / 3;
        // If the walk never comes near "1", touchArc stays at the full length.
        float duration = length / Speed, progress = 0, touchArc = length;
        for (int f = 1; progress < 1; f++)
        {
            progress += Dt / duration;
            // Backs off six frames before the first point within 0.45 of "1", and turns that
            // progress into arc length.
            if ((curve.GetPointAt(progress) - t1).magnitude <= 0.45f) { touchArc = Mathf.Max(0, progress - 6 * Dt / duration) * length; break; }
        }
        var moved = new List<Vector3>();
        for (int i = 0; i <= pieces; i++)
            moved.Add(ExitStart + Vector3.right * Mathf.Max(0, length * i / pieces - touchArc));
        BezierCurve plain = B.Go("Curve2", tp).AddComponent<BezierCurve>();
        // A copy, so editing one curve leaves the other unchanged.
        plain.points = (Vector3[])curve.points.Clone();
        BezierCurve jump = B.Go("Curve1", tp).AddComponent<BezierCurve>();
        jump.points = Straight(moved);
    }

    // ---- geometry ----

    static float Sin(float a) => (float)Math.Sin(a);
    static float Cos(float a) => (float)Math.Cos(a);
    static Vector3 Dir(float degrees) => new Vector3(Cos(degrees * Mathf.Deg2Rad), Sin(degrees * Mathf.Deg2Rad), 0);
    static float Angle(Vector3 v) => (float)Math.Atan2(v.y, v.x) * Mathf.Rad2Deg;

    /// <summary>The ring from its entry E round anticlockwise back to E: a circle, or a regular polygon
    /// with a flat bottom and rounded corners.</summary>
    static Poly Ring(int shape, out Vector3 center)
    {
        Poly ring = new Poly();
        if (shape == 0)
        {
            // The center sits r above Entry, so the angle -90 lands on Entry and point 520 closes
            // the loop there.
            const float r = 1.65f;
            center = Entry + new Vector3(0, r, 0);
            for (int i = 0; i <= 520; i++)
                ring.Add(center + r * Dir(-90 + i * 360f / 520));
            return ring;
        }
        int k = shape == 1 ? 3 : 6;
        float inradius = shape == 1 ? 1.2f : 1.5f, round = shape == 1 ? 0.5f : 0.4f;
        center = Entry + new Vector3(0, inradius, 0);
        // inner is the distance to each corner arc's center; a triangle has half 60 and inner (1.2
        // - 0.5) / 0.5 = 1.4.
        float half = 180f / k, inner = (inradius - round) / Cos(half * Mathf.Deg2Rad);
        ring.Add(Entry);
        for (int j = 0; j < k; j++)
        {
            // For a triangle, j = 0 gives -30, the lower right corner.
            float a = -90 + half + 360f * j / k;
            Vector3 w = center + inner * Dir(a);
            // Runs along the flat side to where the corner arc starts; that point lies inradius
            // from the center, so the bottom side passes through Entry.
            ring.Line(w + round * Dir(a - half));
            // Each corner sweeps 2 x half degrees, the polygon's exterior angle, in 40 steps.
            for (int i = 1; i <= 40; i++)
                ring.Add(w + round * Dir(a - half + 2 * half * i / 40));
        }
        ring.Line(Entry);
        return ring;
    }

    /// <summary>Cubic points (3 x pieces + 1) of straight pieces of equal length along the polyline,
    /// so that a walker goes at an even speed.</summary>
    static Vector3[] Cubic(Poly poly, out float length)
    {
        length = poly.Length;
        // For example length 6.8 gives 34 pieces; at least one piece is kept even for a very short
        // polyline.
        int pieces = Math.Max(1, (int)Math.Round(length / Piece));
        var q = new List<Vector3>();
        for (int i = 0; i <= pieces; i++) q.Add(poly.At(length * i / pieces));
        return Straight(q);
    }

    /// <summary>
    /// Takes at least two points and puts each piece's inner control points at its thirds, so each
    /// cubic is a straight segment covered at an even rate.
    /// </summary>
    static Vector3[] Straight(List<Vector3> q)
    {
        var pts = new Vector3[3 * (q.Count - 1) + 1];
        for (int i = 0; i < q.Count - 1; i++)
        {
            Vector3 d = q[i + 1] - q[i];
            pts[3 * i] = q[i];
            pts[3 * i + 1] = q[i] + d / 3;
            pts[3 * i + 2] = q[i] + 2 * d / 3;
        }
        pts[pts.Length - 1] = q[q.Count - 1];
        return pts;
    }

    sealed class Poly
    {
        /// <summary>
        /// p holds the points and d the arc length up to each; the two always have the same count.
        /// </summary>
        public readonly List<Vector3> p = new List<Vector3>();
        readonly List<float> d = new List<float>();
        public float Length => d.Count == 0 ? 0 : d[d.Count - 1];

        public void Add(Vector3 v)
        {
            // Points within 1e-5 of the last one are dropped, which keeps every span in d above
            // zero.
            if (p.Count > 0 && (v - p[p.Count - 1]).magnitude < 1e-5f) return;
            d.Add(p.Count == 0 ? 0 : Length + (v - p[p.Count - 1]).magnitude);
            p.Add(v);
        }

        public void Line(Vector3 to)
        {
            // Needs at least one point already added.
            Vector3 from = p[p.Count - 1];
            // Steps of at most 0.02; a run of 2.6 gives 130 points.
            int n = Math.Max(1, (int)Math.Ceiling((to - from).magnitude / 0.02f));
            for (int i = 1; i <= n; i++) Add(Vector3.Lerp(from, to, (float)i / n));
        }

        /// <summary>Adds the start of other up to arc length end.</summary>
        public void Append(Poly other, float end)
        {
            // Copies the points before arc end, then adds the exact point at end.
            for (int i = 0; i < other.p.Count && other.d[i] < end; i++) Add(other.p[i]);
            Add(other.At(end));
        }

        public Vector3 At(float s)
        {
            // Arcs outside 0..Length clamp to the ends.
            if (s <= 0) return p[0];
            if (s >= Length) return p[p.Count - 1];
            int lo = 0, hi = d.Count - 1;
            // Binary search for neighbours with d[lo] <= s < d[hi], then linear interpolation
            // between them.
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (d[mid] <= s) lo = mid; else hi = mid;
            }
            float span = d[hi] - d[lo];
            return span <= 0 ? p[lo] : Vector3.Lerp(p[lo], p[hi], (s - d[lo]) / span);
        }

        /// <summary>
        /// A central difference over 0.04 of arc; at the ends the clamp in At makes it one-sided.
        /// </summary>
        public Vector3 Tangent(float s) => (At(s + 0.02f) - At(s - 0.02f)).normalized;
    }
}
