// Stands in for the Unity engine: Renderer, SpriteRenderer, Sprite, Color and an orthographic Camera.
namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled = true;
	}
	
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f);
	}
	
	/// <summary>
	/// Art is a blank placeholder: a sprite is its name.
	/// </summary>
	public class Sprite : Object {
	}
	
	public struct Color {
		
		public float r, g, b, a;
		
		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}
		
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
	
	/// <summary>
	/// Orthographic, on the stand-in's screen of 1200 x 800 pixels: the middle pixel is the camera's
	/// x, y, and orthographicSize world units reach from the middle to the top edge.
	/// </summary>
	public class Camera : Component {
		
		public float nearClipPlane = 0.3f;
		public float orthographicSize = 5f;
		public int pixelWidth = 1200;
		public int pixelHeight = 800;
		
		public static Camera main {
			get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
		}
		
		public Vector3 ScreenToWorldPoint(Vector3 point) {
			float unit = 2f * orthographicSize / pixelHeight;
			Vector3 middle = transform.position;
			return new Vector3(middle.x + (point.x - pixelWidth / 2f) * unit, middle.y + (point.y - pixelHeight / 2f) * unit, middle.z + point.z);
		}
	}
}
