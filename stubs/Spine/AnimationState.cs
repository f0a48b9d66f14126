// Stand-in for Spine's runtime AnimationState and TrackEntry (skeletal animation), written from the game's calls; state only.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		public int TrackIndex { get; internal set; }
		public string AnimationName { get; internal set; }
		public bool Loop { get; internal set; }
		public float Delay { get; internal set; }
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
		readonly Dictionary<int, List<TrackEntry>> queued = new Dictionary<int, List<TrackEntry>>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
			current[trackIndex] = entry;
			queued.Remove(trackIndex);
			return entry;
		}

		// Queues an animation after the track's current one; an empty track starts it at once.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop, Delay = delay };
			if (!current.ContainsKey(trackIndex)) current[trackIndex] = entry;
			else
			{
				if (!queued.TryGetValue(trackIndex, out List<TrackEntry> list)) queued[trackIndex] = list = new List<TrackEntry>();
				list.Add(entry);
			}
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) => current.TryGetValue(trackIndex, out TrackEntry e) ? e : null;
	}
}
