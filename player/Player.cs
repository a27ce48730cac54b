// The start: runs the typed commands on the scene (call, wait, key, touch, release, network, show, quit).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace FourLetters.Player
{
	public class Player
	{
		// One frame: the player runs 30 frames a second.
		const float FrameTime = 1f / 30f;

		readonly TextWriter output;

		public Player(TextWriter output)
		{
			this.output = output;
		}

		// Runs one command line; returns false on quit. An error prints one line and the player goes on.
		public bool Run(string line)
		{
			string[] words = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words.Length > 0 ? words[0] : string.Empty)
				{
					case "":
						break;
					case "quit":
						Application.Quit();
						return false;
					case "call":
						Call(Find(Word(words, 1)), Word(words, 2), words.Length > 3 ? words[3].Trim() : null);
						break;
					case "wait":
						int frames = (int)Math.Ceiling(ParseFloat(Word(words, 1)) / FrameTime - 0.001f);
						for (int i = 0; i < frames; ++i)
						{
							Step();
						}
						break;
					case "key":
						Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Word(words, 1), true));
						Step();
						break;
					case "touch":
						Input.SetTouch(new Vector2(ParseFloat(Word(words, 1)), ParseFloat(Word(words, 2))));
						break;
					case "release":
						Input.ReleaseTouch();
						break;
					case "network":
						string state = Word(words, 1);
						if (state != "online" && state != "offline")
						{
							throw new ArgumentException("network is online or offline");
						}
						Application.internetReachability = state == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
						break;
					case "show":
						GameObject shown = Find(Word(words, 1));
						if (shown.activeInHierarchy)
						{
							Show(shown.transform, ".");
						}
						break;
					default:
						throw new ArgumentException("unknown command " + words[0]);
				}
			}
			catch (TargetInvocationException e)
			{
				Exception error = e.InnerException;
				output.WriteLine("error: {0} in {1}.{2}: {3}", error.GetType().Name, error.TargetSite?.DeclaringType?.Name, error.TargetSite?.Name, error.Message);
			}
			catch (Exception e)
			{
				output.WriteLine("error: " + e.Message);
			}
			return true;
		}

		// One frame: the engine's step, then the animation events due.
		internal void Step()
		{
			Engine.Step(FrameTime);
			foreach (Action animation_event in AnimationEvents.NextFrameEvents())
			{
				animation_event();
			}
		}

		static string Word(string[] words, int index)
		{
			if (index >= words.Length)
			{
				throw new ArgumentException("missing argument to " + words[0]);
			}
			return words[index];
		}

		static float ParseFloat(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		// An object by its path under UI (which may name UI first); missing objects are not created.
		static GameObject Find(string path)
		{
			string[] names = path.Trim('/').Split('/');
			GameObject found = GameObject.Find("/UI");
			for (int i = names[0] == "UI" ? 1 : 0; i < names.Length && found != null; ++i)
			{
				found = AnimationEvents.Child(found, names[i]);
			}
			if (found == null)
			{
				throw new ArgumentException("no object " + path);
			}
			return found;
		}

		// What a button's click does: the public method on every script of the object, with the argument converted, or the
		// object's own SetActive (as a popup's close button does).
		static void Call(GameObject target, string method_name, string argument)
		{
			if (method_name == "SetActive")
			{
				target.SetActive((bool)Convert(argument ?? "", typeof(bool)));
				return;
			}
			bool called = false;
			foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = Engine.FindMethod(component.GetType(), method_name, argument != null);
				if (method == null || !method.IsPublic)
				{
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length != (argument != null ? 1 : 0))
				{
					throw new ArgumentException(method_name + (argument != null ? " takes no argument" : " needs an argument (" + parameters[0].ParameterType.Name + ")"));
				}
				object[] values = argument != null ? new[] { Convert(argument, parameters[0].ParameterType) } : null;
				called = true;
				method.Invoke(component, values);
			}
			if (!called)
			{
				throw new ArgumentException("no method " + method_name + " on " + target.name);
			}
		}

		static object Convert(string text, Type type)
		{
			if (type == typeof(string))
			{
				return text;
			}
			if (type == typeof(int))
			{
				return int.Parse(text, CultureInfo.InvariantCulture);
			}
			if (type == typeof(float))
			{
				return ParseFloat(text);
			}
			if (type == typeof(bool))
			{
				return bool.Parse(text);
			}
			if (type == typeof(char) && text.Length == 1)
			{
				return text[0];
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text, true);
			}
			throw new ArgumentException("bad argument " + text + " for " + type.Name);
		}

		// The screen as the player reads it: each active, non-empty Text under the object, in hierarchy order, a faded one marked.
		void Show(Transform node, string path)
		{
			foreach (Text text in node.gameObject.GetComponents<Text>())
			{
				if (text.enabled && !string.IsNullOrEmpty(text.text))
				{
					output.WriteLine("{0}: {1}{2}", path, text.text.Replace("\n", "\\n"), text.color.a < 1f ? " (dimmed)" : "");
				}
			}
			for (int i = 0; i < node.childCount; ++i)
			{
				Transform child = node.GetChild(i);
				if (child.gameObject.activeSelf)
				{
					Show(child, path == "." ? child.name : path + "/" + child.name);
				}
			}
		}
	}
}
