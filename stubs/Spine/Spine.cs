// Stand-in for the Spine runtime (namespace Spine, outside code): a skeleton that can be flipped and
// an animation state that keeps the current entry of each track. No bones, slots or timing here.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public bool flipX;

        // No bones or slots are held, so there is no pose to put back.
        public void SetToSetupPose()
        {
        }
    }

    public class Animation
    {
        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class TrackEntry
    {
        public float timeScale = 1f;

        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }

        public float TimeScale
        {
            get { return timeScale; }
            set { timeScale = value; }
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        // Raised when an entry starts on any track.
        public event TrackEntryDelegate Start;

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            if (Start != null)
                Start(entry);
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            return SetAnimation(trackIndex, "<empty>", false);
        }

        public void ClearTrack(int trackIndex)
        {
            tracks.Remove(trackIndex);
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            tracks.TryGetValue(trackIndex, out TrackEntry entry);
            return entry;
        }
    }
}
