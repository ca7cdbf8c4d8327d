// Stands in for the Unity engine: Input, Resources and Debug.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Input {
		
		/// <summary>
		/// In pixels, the origin bottom left; the start sets it.
		/// </summary>
		public static Vector3 mousePosition;
		
		/// <summary>
		/// Whether the left button is held; the start sets it, and the loop finds the frame in which
		/// it went down or up.
		/// </summary>
		public static bool leftButton;
		internal static bool wasHeld;
		static bool wentDown, wentUp;
		
		public static bool GetMouseButtonDown(int button) {
			return button == 0 && wentDown;
		}
		
		public static bool GetMouseButtonUp(int button) {
			return button == 0 && wentUp;
		}
		
		internal static void NextFrame() {
			wentDown = leftButton && !wasHeld;
			wentUp = !leftButton && wasHeld;
			wasHeld = leftButton;
		}
	}
	
	public static class Resources {
		
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		
		/// <summary>
		/// For the start: registers an asset under its path. A GameObject becomes a prefab, never
		/// itself in the scene.
		/// </summary>
		public static void Add(string path, Object asset) {
			assets[path] = asset;
			if ( asset is GameObject ) {
				asset.Remove(false);
			}
		}
		
		public static Object Load(string path) {
			Object asset;
			assets.TryGetValue(path, out asset);
			return asset;
		}
		
		public static T Load<T>(string path) where T : Object {
			return Load(path) as T;
		}
	}
	
	public static class Debug {
		
		public static void Log(object message) {
			System.Console.Error.WriteLine(message);
		}
		
		public static void LogError(object message) {
			System.Console.Error.WriteLine(message);
		}
	}
}
