// Stand-in for Unity's UnityEngine.Playables, UnityEngine.Timeline and UnityEngine.SocialPlatforms (not the real engine): the types only, nothing plays.
using System;

namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
    }

    public interface IPlayableBehaviour { }

    public abstract class PlayableBehaviour : IPlayableBehaviour { }

    public struct Playable
    {
        internal object behaviour;
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        T behaviour;

        // the playable's behaviour is a copy of template (its serialized fields), or a new T without one
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
            => new ScriptPlayable<T> { behaviour = template == null ? new T() : Serial.Clone(template) };
        public T GetBehaviour() => behaviour;

        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable { behaviour = p.behaviour };
        public static explicit operator ScriptPlayable<T>(Playable p) => new ScriptPlayable<T> { behaviour = p.behaviour as T };
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    // only imported by the game
    public interface ISocialPlatform { }
}
