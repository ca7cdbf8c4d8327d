// Stands in for the Unity engine: Vector3, Quaternion, Mathf and Random.
namespace UnityEngine {

	public struct Vector3 {
		
		public float x, y, z;
		
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}
		
		public float sqrMagnitude {
			get { return x * x + y * y + z * z; }
		}
		
		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}
	
	/// <summary>
	/// The stand-in has no rotation: identity is all there is.
	/// </summary>
	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion();
	}
	
	public static class Mathf {
		
		public static float Abs(float f) {
			return System.Math.Abs(f);
		}
		
		/// <summary>
		/// A half goes to the even number.
		/// </summary>
		public static float Round(float f) {
			return (float)System.Math.Round(f);
		}
	}
	
	public static class Random {
		
		static System.Random generator = new System.Random();
		
		/// <summary>
		/// In [0,1).
		/// </summary>
		public static float value {
			get { return generator.NextSingle(); }
		}
		
		/// <summary>
		/// In [min,max).
		/// </summary>
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}
}
