// Stands in for the Unity engine: MonoBehaviour, its coroutines and WaitForSeconds.
using System.Collections;
using System.Reflection;

namespace UnityEngine {

	public class MonoBehaviour : Component {
		
		internal bool started;
		
		/// <summary>
		/// Runs the coroutine at once up to its first yield.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			StartCoroutine(routine, null);
		}
		
		public void StartCoroutine(string methodName) {
			StartCoroutine((IEnumerator)Send(methodName), methodName);
		}
		
		/// <summary>
		/// Stops the coroutines that this behaviour started under that method's name.
		/// </summary>
		public void StopCoroutine(string methodName) {
			PlayerLoop.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
		
		void StartCoroutine(IEnumerator routine, string methodName) {
			Coroutine coroutine = new Coroutine { owner = this, name = methodName, routine = routine };
			PlayerLoop.coroutines.Add(coroutine);
			coroutine.Step();
		}
		
		/// <summary>
		/// Calls the behaviour's method of that name, private or not, where it has one: the engine's
		/// way to call Start, Update and the mouse's messages.
		/// </summary>
		internal object Send(string methodName) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method != null ? method.Invoke(this, null) : null;
		}
	}
	
	public class WaitForSeconds {
		
		internal float seconds;
		
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
	
	/// <summary>
	/// A running coroutine: the loop resumes it once game time reaches wake.
	/// </summary>
	class Coroutine {
		
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal double wake;
		
		/// <summary>
		/// Runs to the next yield; a finished coroutine leaves the loop.
		/// </summary>
		internal void Step() {
			if ( !routine.MoveNext() ) {
				PlayerLoop.coroutines.Remove(this);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wake = PlayerLoop.time + (wait != null ? wait.seconds : 0f);
		}
	}
}
