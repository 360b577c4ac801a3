// Stand-in for Spine-Unity's SkeletonDataAsset (not the real Spine runtime): the skeleton art the host supplies, as animations with durations and named events.
using System.Collections.Generic;

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        internal readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        /// <summary>Adds (or replaces) an animation of the given length with events at the given times; returns this.</summary>
        public SkeletonDataAsset Add(string animation, float duration, params (string name, float time)[] events)
        {
            var a = new Animation(animation, duration);
            foreach (var e in events)
                a.events.Add(new Event(new EventData(e.name), e.time));
            animations[animation] = a;
            return this;
        }
    }
}
