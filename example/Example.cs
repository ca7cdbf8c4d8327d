using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the scene and its prefabs in code, as the Unity scene held them, then plays it
/// from typed commands and prints the visible sprites after each.
/// </summary>
public static class Example {
	
	const float FrameTime = 0.02f;
	
	static void Main() {
		BuildScene();
		PlayerLoop.Frame(FrameTime);
		System.Console.WriteLine(Screen());
		string line;
		while ( (line = System.Console.ReadLine()) != null ) {
			System.Console.WriteLine(Play(line) ? Screen() : "usage: move X Y | down | up | wait S");
		}
	}
	
	/// <summary>
	/// Registers the prefabs and sprites with Resources, then creates the scene's objects in order.
	/// </summary>
	public static void BuildScene() {
		
		PlayerLoop.NewScene();
		
		GameObject hexagon = Make("Hexagon", null);
		hexagon.AddComponent<Collider2D>().radius = 0.3f;
		hexagon.AddComponent<Hexagon>();
		for ( int i = 1; i <= 6; i++ ) {
			Make("" + i, null).transform.parent = hexagon.transform;
		}
		Resources.Add("Prefabs/Hexagon", hexagon);
		Resources.Add("Prefabs/Messages/Msg2", Message("Msg2", "msg2", false));
		Resources.Add("Prefabs/Messages/Msg3", Message("Msg3", "msg3", true));
		GameObject splode = Make("Splode", "Splode");
		splode.AddComponent<Splode>();
		Resources.Add("Prefabs/Splode", splode);
		for ( int i = 0; i <= 6; i++ ) {
			Resources.Add("Hexagons/" + i, new Sprite { name = "Hexagons/" + i });
			Resources.Add("Hexagons/g" + i, new Sprite { name = "Hexagons/g" + i });
		}
		Resources.Add("Hexagons/red", new Sprite { name = "Hexagons/red" });
		
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.orthographicSize = 4f;
		
		GameObject assignor = new GameObject("Assignor");
		assignor.transform.position = new Vector3(4.69f, -3.93f, 0f);
		assignor.AddComponent<Assignor>();
		GameObject marker = Make("RelevantMarker", "RelevantMarker");
		marker.transform.parent = assignor.transform;
		marker.transform.localPosition = new Vector3(0.45f, 0.26f, 5f);
		
		GameObject mouse = Make("mouse", "mouse");
		mouse.AddComponent<Collider2D>().radius = 0.3f;
		mouse.AddComponent<Mouseagon>();
		
		Hexagon first = ((GameObject)Object.Instantiate(hexagon, Vector3.zero, Quaternion.identity)).GetComponent<Hexagon>();
		first.state = Hexagon.State.Allocated;
		first.hexColour = Hexagon.HexColour.Yellow;
		for ( int i = 0; i < 6; i++ ) {
			first.handles[i] = true;
		}
		
		Make("GameOver", "GameOver").AddComponent<GameOver>();
		Message("msg1", "msg1", false);
		new GameObject("HexagonGrid").AddComponent<HexagonGrid>();
	}
	
	/// <summary>
	/// An object with a SpriteRenderer that shows a blank placeholder sprite of that name, or none.
	/// </summary>
	static GameObject Make(string name, string sprite) {
		GameObject made = new GameObject(name);
		made.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : new Sprite { name = sprite };
		return made;
	}
	
	static GameObject Message(string name, string dname, bool clickdestroy) {
		DestroyOnClick message = Make(name, name).AddComponent<DestroyOnClick>();
		message.dname = dname;
		message.clickdestroy = clickdestroy;
		return message.gameObject;
	}
	
	/// <summary>
	/// Plays a typed command's frames; a line it does not know plays none and gives false.
	/// </summary>
	public static bool Play(string line) {
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		float x = 0f, y = 0f;
		int frames = 2;
		if ( verb == "move" && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y) ) {
			Input.mousePosition = new Vector3(x, y, 0f);
		} else if ( (verb == "down" || verb == "up") && words.Length == 1 ) {
			Input.leftButton = verb == "down";
		} else if ( verb == "wait" && words.Length == 2 && Number(words[1], out x) ) {
			frames = (int)System.Math.Round(x / FrameTime);
		} else {
			return false;
		}
		for ( int i = 0; i < frames; i++ ) {
			PlayerLoop.Frame(FrameTime);
		}
		return true;
	}
	
	static bool Number(string word, out float value) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
	
	/// <summary>
	/// Each visible sprite, `path x y sprite r g b a`, one a line.
	/// </summary>
	public static string Screen() {
		StringBuilder screen = new StringBuilder();
		foreach ( SpriteRenderer shown in (SpriteRenderer[])Object.FindObjectsOfType(typeof(SpriteRenderer)) ) {
			if ( shown.enabled && shown.sprite && shown.color.a > 0f ) {
				Transform parent = shown.transform.parent;
				Vector3 at = shown.transform.position;
				Color c = shown.color;
				screen.AppendLine(string.Join(" ", (parent ? parent.gameObject.name + "/" : "") + shown.gameObject.name,
					Two(at.x), Two(at.y), shown.sprite.name, Two(c.r), Two(c.g), Two(c.b), Two(c.a)));
			}
		}
		return screen.ToString();
	}
	
	/// <summary>
	/// Two decimals, and never "-0.00".
	/// </summary>
	static string Two(float value) {
		return (System.Math.Round(value, 2) + 0.0).ToString("0.00", CultureInfo.InvariantCulture);
	}
}
