// Stands in for the Unity engine: circle colliders and the one 2D physics query that src/ makes.
using System;

namespace UnityEngine {

	/// <summary>
	/// A circle of that radius around its object's position.
	/// </summary>
	public class Collider2D : Component {
		public float radius;
	}
	
	public static class Physics2D {
		
		/// <summary>
		/// The live colliders whose circle meets this one; z is ignored.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector3 point, float radius) {
			return Array.FindAll((Collider2D[])Object.FindObjectsOfType(typeof(Collider2D)), hit => {
				Vector3 apart = hit.transform.position - point;
				apart.z = 0f;
				return apart.sqrMagnitude <= (hit.radius + radius) * (hit.radius + radius);
			});
		}
	}
}
