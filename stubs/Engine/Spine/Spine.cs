// Stand-in for the Spine runtime (Spine, Spine.Unity): the skeleton animation components hold their state
// (skin, current animation); nothing is animated or drawn and no animation event fires
// by itself. A blank SkeletonAnimation has a skeleton and a state ready to use.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class EventData
	{
		public string Name { get; }
	}

	public class Event
	{
		public EventData Data { get; }
	}

	public class TrackEntry
	{
		public string AnimationName { get; internal set; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);
		public event TrackEntryEventDelegate Event;

		readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();

		internal TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry e;
			return current.TryGetValue(trackIndex, out e) ? e : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return current[trackIndex] = new TrackEntry { AnimationName = animationName };
		}

		// Queued after the current animation, which never ends here: it only plays when the track is empty.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry e = new TrackEntry { AnimationName = animationName };
			if (!current.ContainsKey(trackIndex))
				current[trackIndex] = e;
			return e;
		}
	}

	public class Skin
	{
		public string Name { get; private set; }
		public Skin(string name) { Name = name; }
	}

	public class Skeleton
	{
		public Skin Skin { get; private set; }
		public Skeleton(string initialSkin) { Skin = new Skin(initialSkin); }
		public void SetSkin(string skinName) { Skin = new Skin(skinName); }
		public void SetSlotsToSetupPose() { }
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset
	{
		public void Clear() { }
	}

	public class SkeletonRenderer : UnityEngine.MonoBehaviour
	{
		public string initialSkinName = "default";
		public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();

		[NonSerialized] Skeleton skel;
		public Skeleton skeleton
		{
			get { return skel ?? (skel = new Skeleton(initialSkinName)); }
			set { skel = value; }
		}

		// Built afresh on each new component (a copy made by Instantiate does not share the original's).
		protected void Awake()
		{
			Initialize(true);
		}

		// With overwrite (or when none was built yet) the skeleton is rebuilt with the initial skin.
		public virtual void Initialize(bool overwrite)
		{
			if (overwrite || skel == null)
				skel = new Skeleton(initialSkinName);
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		[NonSerialized] Spine.AnimationState st;
		public Spine.AnimationState state
		{
			get { return st ?? (st = new Spine.AnimationState()); }
			set { st = value; }
		}

		public Spine.AnimationState AnimationState { get { return state; } }

		// The name of the animation playing on track 0; setting it plays that animation looped.
		public string AnimationName
		{
			get
			{
				TrackEntry e = state.GetCurrent(0);
				return e == null ? null : e.AnimationName;
			}
			set { state.SetAnimation(0, value, true); }
		}

		public override void Initialize(bool overwrite)
		{
			bool rebuild = overwrite || st == null;
			base.Initialize(overwrite);
			if (rebuild)
				st = new Spine.AnimationState();
		}
	}
}
