// Stands in for the Unity engine: the scene it holds and its player loop, one frame a call.
using System.Collections.Generic;

namespace UnityEngine {

	public static class PlayerLoop {
		
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static double time;
		static Collider2D hovered;
		
		/// <summary>
		/// Empties the scene and the input, for a start that builds a new scene.
		/// </summary>
		public static void NewScene() {
			objects.Clear();
			doomed.Clear();
			coroutines.Clear();
			time = 0;
			hovered = null;
			Input.mousePosition = Vector3.zero;
			Input.leftButton = Input.wasHeld = false;
		}
		
		/// <summary>
		/// Plays one frame of dt seconds: Start, the mouse, Update, coroutines that are due, then
		/// the frame's destroys.
		/// </summary>
		public static void Frame(float dt) {
			
			for ( List<MonoBehaviour> fresh = Behaviours(false); fresh.Count > 0; fresh = Behaviours(false) ) {
				foreach ( MonoBehaviour behaviour in fresh ) {
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			
			// The collider under the pointer nearest the camera; on a tie the one longest in the scene.
			Input.NextFrame();
			Collider2D over = null;
			foreach ( Collider2D hit in Physics2D.OverlapCircleAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0f) ) {
				if ( !over || hit.transform.position.z < over.transform.position.z ) {
					over = hit;
				}
			}
			if ( over != hovered ) {
				if ( hovered ) {
					Send(hovered, "OnMouseExit");
				}
				if ( over ) {
					Send(over, "OnMouseEnter");
				}
				hovered = over;
			}
			if ( over && Input.GetMouseButtonDown(0) ) {
				Send(over, "OnMouseDown");
			}
			
			foreach ( MonoBehaviour behaviour in Behaviours(true) ) {
				behaviour.Send("Update");
			}
			
			time += dt;
			foreach ( Coroutine coroutine in coroutines.ToArray() ) {
				if ( coroutine.wake <= time && coroutines.Contains(coroutine) ) {
					coroutine.Step();
				}
			}
			
			foreach ( Object obj in doomed ) {
				obj.Remove(true);
			}
			doomed.Clear();
			coroutines.RemoveAll(c => !c.owner);
		}
		
		static List<MonoBehaviour> Behaviours(bool started) {
			MonoBehaviour[] all = (MonoBehaviour[])Object.FindObjectsOfType(typeof(MonoBehaviour));
			return new List<MonoBehaviour>(all).FindAll(b => b.started == started);
		}
		
		static void Send(Component target, string methodName) {
			foreach ( Component component in target.gameObject.components ) {
				if ( component is MonoBehaviour behaviour ) {
					behaviour.Send(methodName);
				}
			}
		}
	}
}
