// Stand-in for Spine's runtime AnimationState and TrackEntry (skeletal animation), written from the game's calls; state only.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		public string AnimationName { get; internal set; }
		public bool Loop { get; internal set; }
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return current[trackIndex] = new TrackEntry { AnimationName = animationName, Loop = loop };
		}

		// Queued after the track's current animation; nothing plays, so only an empty track takes it at once.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop };
			if (!current.ContainsKey(trackIndex)) current[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) => current.TryGetValue(trackIndex, out TrackEntry e) ? e : null;
	}
}
