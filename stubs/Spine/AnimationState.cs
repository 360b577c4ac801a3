// Stand-in for Spine's AnimationState (not the real Spine runtime): plays one animation a track, advances with time and raises Event at each event's time, again on each loop.
using System;
using System.Collections.Generic;
using Spine.Unity;

namespace Spine
{
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        const double Eps = 1e-5; // float frame lengths do not add up exactly
        readonly SkeletonDataAsset data;
        readonly string owner;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryEventDelegate Event;

        internal AnimationState(SkeletonDataAsset data, string owner)
        {
            this.data = data;
            this.owner = owner;
        }

        /// <summary>
        /// The new entry takes the track at once, with no mixing from the entry it replaces, and
        /// Event is the only event raised; Spine mixes from the old entry and also raises start,
        /// interrupt and end events.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation a = null;
            if (animationName == null || data == null || !data.animations.TryGetValue(animationName, out a))
                throw new ArgumentException("Animation not found: " + animationName + " (skeleton of " + owner + ")", nameof(animationName));
            var entry = new TrackEntry(trackIndex, a, loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry e;
            return tracks.TryGetValue(trackIndex, out e) ? e : null;
        }

        /// <summary>
        /// Events are raised here, while time advances; Spine raises them when the state is applied
        /// to a skeleton.
        /// </summary>
        internal void Update(float delta)
        {
            foreach (var entry in new List<TrackEntry>(tracks.Values))
            {
                if (GetCurrent(entry.TrackIndex) != entry) continue; // replaced by a handler meanwhile
                double prev = entry.time;
                bool first = !entry.started;
                entry.started = true;
                entry.time += delta;
                Fire(entry, prev, entry.time, first);
            }
        }

        // Raises the events whose time lies in (from, to] (or [0, to] on the first update), once for each loop passed.
        void Fire(TrackEntry entry, double from, double to, bool first)
        {
            var a = entry.Animation;
            double d = a.Duration;
            bool looping = entry.Loop && d > 0;
            int lastLoop = looping ? (int)Math.Floor((to + Eps) / d) : 0;
            for (int k = looping ? Math.Max(0, (int)Math.Floor((from + Eps) / d) - 1) : 0; k <= lastLoop; k++)
            {
                foreach (var e in a.events)
                {
                    if (!looping && e.Time > d + Eps) continue;
                    double at = k * d + e.Time;
                    bool after = first ? at >= -Eps : at > from + Eps;
                    if (!after || at > to + Eps) continue;
                    Event?.Invoke(entry, e);
                    if (GetCurrent(entry.TrackIndex) != entry) return; // a handler set another animation
                }
            }
        }
    }

    public class TrackEntry
    {
        internal double time;
        internal bool started;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public bool Loop { get; set; }
    }

    public class Animation
    {
        internal readonly List<Event> events = new List<Event>();

        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; }
    }

    public class Event
    {
        internal Event(EventData data, float time)
        {
            Data = data;
            Time = time;
        }

        public EventData Data { get; }
        public float Time { get; }
    }

    public class EventData
    {
        internal EventData(string name) { Name = name; }

        public string Name { get; }
    }
}
