// Stand-in for Spine's Unity components (SkeletonRenderer, SkeletonAnimation, SkeletonGraphic), written from the game's calls; state only.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour { }

	public class SkeletonAnimation : SkeletonRenderer
	{
		public bool loop;
		[NonSerialized] AnimationState state;

		public AnimationState AnimationState => state ?? (state = new AnimationState());

		public string AnimationName
		{
			get { return AnimationState.GetCurrent(0)?.AnimationName; }
			set { AnimationState.SetAnimation(0, value, loop); }
		}
	}

	public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
	{
		[NonSerialized] AnimationState state;

		public AnimationState AnimationState => state ?? (state = new AnimationState());
	}
}
