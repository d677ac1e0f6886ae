// Stands in for the Spine runtime (Spine: AnimationState, TrackEntry, Animation): the animation set on each track.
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
        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any name is accepted and the loop flag is ignored in this stub, unlike the Spine
        /// runtime, which throws an ArgumentException for a name missing from the skeleton data and
        /// keeps the loop flag on the returned TrackEntry.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return m_Tracks[trackIndex] = new TrackEntry { Animation = new Animation(animationName) };
        }

        public TrackEntry GetCurrent(int trackIndex) => m_Tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;

        public void ClearTracks() => m_Tracks.Clear();
    }
}
