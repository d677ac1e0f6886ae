// Stands in for the Spine runtime (Spine: AnimationState, TrackEntry, Animation): the animation set on each track and its time.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();
        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return m_Tracks[trackIndex] = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) => m_Tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;

        public void ClearTracks() => m_Tracks.Clear();

        internal void Update(float delta)
        {
            foreach (TrackEntry e in m_Tracks.Values) e.TrackTime += delta * TimeScale;
        }
    }
}
