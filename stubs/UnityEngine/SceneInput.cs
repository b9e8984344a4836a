// Stand-in for Unity's SceneManager, AsyncOperation and Input. Scenes are builder functions registered with
// Engine; input is set by Engine's setters, as the host turns typed commands into keys and taps.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal string scene;
		public float progress;
		public bool isDone;

		/// <summary>
		/// Each call raises progress by 0.3, capped at 0.9, so from zero it reads 0.3, 0.6 and 0.9,
		/// and only the fourth call builds the scene and sets isDone; Unity's progress follows the
		/// real load instead.
		/// </summary>
		internal void Advance()
		{
			if (progress < 0.85f)
			{
				progress = Mathf.Min(progress + 0.3f, 0.9f);
				return;
			}
			Engine.loading.Remove(this);
			Engine.BuildScene(scene);
			progress = 1f;
			isDone = true;
		}
	}

	public enum KeyCode
	{
		Space, P
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 position, TouchPhase phase)
		{
			this.position = position;
			this.phase = phase;
		}
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static List<Touch> touch_list = new List<Touch>();

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			touch_list.Clear();
		}

		internal static void Press(KeyCode key)
		{
			if (held.Add(key))
				down.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			if (held.Remove(key))
				up.Add(key);
		}

		internal static void BeginTouch(Vector2 position)
		{
			touch_list.Clear();
			touch_list.Add(new Touch(position, TouchPhase.Began));
		}

		internal static void EndTouch()
		{
			for (int i = 0; i < touch_list.Count; i++)
				touch_list[i] = new Touch(touch_list[i].position, TouchPhase.Ended);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			touch_list.RemoveAll(t => t.phase == TouchPhase.Ended);
			// Touches left at the end of a frame always become Stationary, so a touch is never
			// reported as Moved here, unlike Unity.
			for (int i = 0; i < touch_list.Count; i++)
				touch_list[i] = new Touch(touch_list[i].position, TouchPhase.Stationary);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static int touchCount { get { return touch_list.Count; } }
		public static Touch[] touches { get { return touch_list.ToArray(); } }
		public static Touch GetTouch(int index) { return touch_list[index]; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Additive }

	public static class SceneManager
	{
		public static void LoadScene(string name)
		{
			if (!Engine.scenes.ContainsKey(name))
			{
				Engine.BuildScene(name);
				return;
			}
			foreach (var go in Engine.objects.ToArray())
				if (go.transform.parent == null && go.scene != Engine.DontDestroyScene)
					Engine.DestroyNow(go);
			Engine.loaded_scenes.Clear();
			Engine.BuildScene(name);
		}

		/// <summary>
		/// The mode argument is ignored here, and LoadSceneMode offers only Additive, where Unity
		/// also has Single.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation { scene = name };
			Engine.loading.Add(op);
			return op;
		}

		public static bool UnloadScene(string name)
		{
			if (!Engine.loaded_scenes.Remove(name))
				return false;
			foreach (var go in Engine.objects.ToArray())
				if (go.transform.parent == null && go.scene == name)
					Object.Destroy(go);
			return true;
		}
	}
}
