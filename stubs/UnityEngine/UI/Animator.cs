// Stand-in for Unity's Animator family: a host-built controller of clips with timed events and bool transitions, stepped each frame by PlayerLoop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class RuntimeAnimatorController : Object
	{
		readonly List<AnimationClip> clips = new List<AnimationClip>();
		internal readonly Dictionary<(string, bool), string> transitions = new Dictionary<(string, bool), string>();

		public AnimationClip[] animationClips { get { return clips.ToArray(); } }

		// Host setup: a state named after its clip; events are kept in time order.
		public AnimationClip AddClip(string name, float length, params AnimationEvent[] events)
		{
			AnimationClip c = new AnimationClip { name = name, length = length, events = events.OrderBy(e => e.time).ToArray() };
			clips.Add(c);
			return c;
		}

		// Host setup: SetBool(parameter, value) then plays state.
		public void AddBoolTransition(string parameter, bool value, string state)
		{
			transitions[(parameter, value)] = state;
		}

		internal AnimationClip Find(string state) { return clips.Find(c => c.name == state); }
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName(string state) { return name == state; }
	}

	public class Animator : Behaviour
	{
		static readonly List<Animator> live = new List<Animator>();
		static Animator() { PlayerLoop.animationStep += Step; }

		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		AnimationClip clip;
		float time;
		int nextEvent, plays;

		public void Play(string stateName)
		{
			AnimationClip c = runtimeAnimatorController == null ? null : runtimeAnimatorController.Find(stateName);
			if (c == null) { Debug.Log("Animator.GotoState: State could not be found: " + stateName); return; }
			clip = c;
			time = 0f;
			nextEvent = 0;
			plays++;
			if (!live.Contains(this)) live.Add(this);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { name = clip == null ? null : clip.name };
		}

		public bool GetBool(string name)
		{
			bool v;
			bools.TryGetValue(name, out v);
			return v;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			string state;
			// The new state starts at once, inside SetBool; Unity switches states at the
			// animator's next update.
			if (runtimeAnimatorController != null && runtimeAnimatorController.transitions.TryGetValue((name, value), out state) && (clip == null || clip.name != state))
				Play(state);
		}

		static void Step(float deltaTime)
		{
			foreach (Animator a in live.ToArray()) {
				if (a == null) live.Remove(a);
				else if (a.gameObject.activeInHierarchy) a.Advance(deltaTime);
			}
		}

		void Advance(float deltaTime)
		{
			AnimationClip c = clip;
			int p = plays;
			// Time stops at the clip's end, so clips never loop here; Unity loops clips set to
			// loop.
			time = Mathf.Min(time + deltaTime, c.length);
			while (plays == p && nextEvent < c.events.Length && c.events[nextEvent].time <= time) {
				AnimationEvent e = c.events[nextEvent++];
				// A missing receiver is skipped silently here; Unity logs an error for an
				// animation event with no receiver.
				gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
