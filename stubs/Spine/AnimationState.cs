// Stand-in for the Spine runtime (Spine): skeleton data, tracks and entries as plain data; nothing plays, so no Complete event is raised.
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
    }

    public class Animation
    {
        public Animation(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        /// <summary>
        /// Any name is accepted here and given a new Animation. Spine looks the name up in the
        /// skeleton data and throws when it is not there.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return Set(trackIndex, new Animation(animationName), loop); }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration) { return Set(trackIndex, new Animation("<empty>"), false); }

        public void ClearTracks() { tracks.Clear(); }

        private TrackEntry Set(int trackIndex, Animation animation, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
        }
    }
}
