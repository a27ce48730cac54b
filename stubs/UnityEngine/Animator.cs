// Stand-in for Unity's Animator: keeps its triggers, bools, ints and current state name, raises TriggerSet; animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Stand-in only: raised on every SetTrigger, so that the player can play the animation's events.
		public static event Action<Animator, string> TriggerSet;

		HashSet<string> triggers = new HashSet<string>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, int> ints = new Dictionary<string, int>();

		// Stand-in only: the state set last by CrossFade or Play.
		public string CurrentState { get; private set; }

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			TriggerSet?.Invoke(this, name);
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		// Stand-in only: whether the trigger is set and not reset since.
		public bool IsTriggerSet(string name)
		{
			return triggers.Contains(name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public int GetInteger(string name)
		{
			return ints.TryGetValue(name, out int value) ? value : 0;
		}

		// No script reads a float back.
		public void SetFloat(string name, float value)
		{
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			CurrentState = stateName;
		}

		public void Play(string stateName)
		{
			CurrentState = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(CurrentState);
		}

		public void Update(float deltaTime)
		{
			// Nothing is animated.
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state_name;

		internal AnimatorStateInfo(string state_name)
		{
			this.state_name = state_name;
		}

		public bool IsName(string name)
		{
			return name == state_name;
		}
	}
}
