// Stand-in helper (no SDK counterpart): a scene object of its own that runs the service stand-ins' answers on later frames.
using System;
using System.Collections;
using UnityEngine;

namespace MelriLor.Core
{
	public class StandInRunner : MonoBehaviour
	{
		static StandInRunner runner;

		public static void Later(Action action, float seconds = 0f)
		{
			if (runner == null)
			{
				GameObject runner_object = new GameObject("StandInRunner");
				runner = runner_object.AddComponent<StandInRunner>();
			}
			runner.StartCoroutine(Run(action, seconds));
		}

		static IEnumerator Run(Action action, float seconds)
		{
			yield return seconds > 0f ? new WaitForSeconds(seconds) : null;
			action();
		}
	}
}
