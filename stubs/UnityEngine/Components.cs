// Stand-in for Unity's Camera, audio, renderers, assets, Canvas, CanvasGroup and Animation clip (not the real engine): state only, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        // the first active, enabled camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (var go in Host.all)
                {
                    if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam && cam.enabled) return cam;
                }
                return null;
            }
        }

        // orthographic: the screen's height spans 2 x orthographicSize world units, centred on the camera
        float UnitsPerPixel => 2 * orthographicSize / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(l.x / UnitsPerPixel + Screen.width / 2f, l.y / UnitsPerPixel + Screen.height / 2f, l.z);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1; // seconds
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float vol = 1;
        bool playing;
        double startedAt;

        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        // from Play (with a clip) until the clip's length of real time has passed when not looping
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledD - startedAt < clip.length);
        public void Play()
        {
            playing = clip != null;
            startedAt = Time.unscaledD;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { } // no layout to bring up to date
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    // The engine's animation clip, reduced to what the game uses: while its object is active and it is enabled, it loops
    // over length seconds of scaled time and sends the message eventFunction to the object's scripts each time it passes eventTime.
    public class Animation : Behaviour
    {
        public float length = 1;
        public string eventFunction;
        public float eventTime;
        [NonSerialized] internal double time;
        [NonSerialized] internal bool playing;

        internal static void Run(float dt)
        {
            var clips = new List<Animation>();
            foreach (var go in Host.all)
                foreach (var c in go.components)
                    if (c is Animation an) clips.Add(an);
            foreach (var an in clips)
                if (an.on && !an.destroyed && an.go.activeInHierarchy) an.Advance(dt);
        }

        void Advance(float dt)
        {
            const double eps = 1e-4;
            double from = time, to = time + dt;
            while (true)
            {
                if (!string.IsNullOrEmpty(eventFunction) && from + eps < eventTime && eventTime <= to + eps) Send();
                if (length <= 0 || to + eps < length) break;
                from -= length;
                to -= length;
            }
            time = to;
        }

        void Send()
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) received |= Host.Call(mb, eventFunction);
            if (!received) Host.Print("[error] AnimationEvent '" + eventFunction + "' on object '" + go.name + "' has no receiver!");
        }
    }
}
