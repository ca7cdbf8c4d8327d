/*
 * Drives the game through the same scene and typed commands as the start, then checks the Screen
 * text, the Hexagon components' states and the cursor's tint. Each test gets a fresh scene from
 * the constructor, because BuildScene calls PlayerLoop.NewScene, which clears the objects,
 * coroutines, time and input that earlier tests left behind. With the camera at orthographicSize 4
 * on an 800-pixel-high screen, one pixel is 0.01 world units from the middle pixel (600, 400). So
 * a command's pixel reads straight as a world point: 654 400 is (0.54, 0).
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job of the game, played through the start's scene and commands, then the rules they rest on.
/// </summary>
public class GameTests {
	
	/// <summary>
	/// Cursor tint green channels; Place compares only .g against these.
	/// </summary>
	const float Placed = 0.93f, Refused = 0.52f;
	
	/// <summary>
	/// The start's scene after its first frame; no red follows a placement unless a test asks.
	/// </summary>
	public GameTests() {
		Example.BuildScene();
		// Start is only sent inside Frame, so the behaviours have started before any test reads
		// them.
		PlayerLoop.Frame(0.02f);
		Cursor().fRedProbability = -1f;
	}
	
	static void Play(params string[] lines) {
		foreach ( string line in lines ) {
			// The command is the assertion message, so an unknown command names itself in the
			// failure.
			Assert.True(Example.Play(line), line);
		}
	}
	
	static Mouseagon Cursor() {
		return (Mouseagon)Object.FindObjectOfType(typeof(Mouseagon));
	}
	
	static Color Tint() {
		return Cursor().GetComponent<SpriteRenderer>().color;
	}
	
	static Hexagon[] Tiles(Hexagon.State state) {
		// FindObjectsOfType builds an array of the element type, so this cast holds. Prefabs given
		// to Resources are out of the scene and never counted.
		return ((Hexagon[])Object.FindObjectsOfType(typeof(Hexagon))).Where(h => h.state == state).ToArray();
	}
	
	/// <summary>
	/// Gives candidate A that colour and those arms, selects it, clicks the cursor at the pixel and
	/// returns the cursor's tint while the button was down.
	/// </summary>
	static Color Place(Hexagon.HexColour colour, string pixel, params int[] arms) {
		Hexagon a = Tiles(Hexagon.State.Unallocated)[0];
		a.hexColour = colour;
		// A fresh array drops any arms the candidate had, so only the listed arms stay.
		a.handles = new bool[6];
		foreach ( int arm in arms ) {
			a.handles[arm] = true;
		}
		// 1114 33 is world (5.14, -3.67), where a candidate shows. The tint is read between down
		// and up because the test reads it while the button is held.
		Play("move 1114 33", "down", "up", "move " + pixel, "down");
		Color tint = Tint();
		Play("up");
		return tint;
	}
	
	static void AssertAt(float x, float y, Component c) {
		// Precision 2 compares to two decimals, as Screen prints.
		Assert.Equal(x, c.transform.position.x, 2);
		Assert.Equal(y, c.transform.position.y, 2);
	}
	
	[Fact]
	public void OffersThreeCandidatesWithTheirSprites() {
		string screen = Example.Screen();
		Assert.Contains("Hexagon 5.14 -3.67 Hexagons/", screen);
		Assert.Contains("Hexagon 4.68 -2.90 Hexagons/", screen);
		Assert.Contains("Hexagon 5.60 -2.90 Hexagons/", screen);
		Hexagon[] offer = Tiles(Hexagon.State.Unallocated);
		Assert.Equal(3, offer.Length);
		foreach ( Hexagon h in offer ) {
			Assert.Equal(h.hexColour == Hexagon.HexColour.Red, !h.handles.Contains(true));
			string sprite = h.hexColour == Hexagon.HexColour.Red ? "red" : h.hexColour == Hexagon.HexColour.Green ? "g0" : "0";
			Assert.Equal("Hexagons/" + sprite, h.GetComponent<SpriteRenderer>().sprite.name);
		}
		// The first tile has all six arms. Arm children print as "Hexagon/name", so the count of
		// those lines equals six plus the candidates' arms.
		int arms = 6 + offer.Sum(h => h.handles.Count(arm => arm));
		Assert.Equal(arms, screen.Split('\n').Count(line => line.StartsWith("Hexagon/")));
	}
	
	[Fact]
	public void ClickingACandidatePutsTheMarkerUnderIt() {
		// 1068 110 is world (4.68, -2.90), the second candidate.
		Play("move 1068 110", "down", "up");
		Assert.Contains("Assignor/RelevantMarker 4.68 -2.90 RelevantMarker", Example.Screen());
	}
	
	[Fact]
	public void CursorFollowsThePointerAndHidesWhenItLeaves() {
		Play("move 654 400");
		Assert.Contains("mouse 0.54 0.00 mouse 0.87 0.87 0.87 1.00", Example.Screen());
		// The pointer is now over the candidate at (5.14, -3.67). The cursor hides but keeps
		// (0.54, 0).
		Play("move 1114 33");
		Assert.DoesNotContain("mouse ", Example.Screen());
		AssertAt(0.54f, 0f, Cursor());
		Play("move 654 400");
		Assert.Contains("mouse 0.54 0.00 mouse 0.87 0.87 0.87 1.00", Example.Screen());
	}
	
	[Fact]
	public void CursorSnapsOddRowsHalfACellAndStaysInsideTheOutline() {
		// 610 450 is (0.10, 0.50), which snaps to (0.27, 0.47). 735 729 is (1.35, 3.29), which
		// stays at the (0.81, 3.29) that 681 729 gave.
		Play("move 610 450");
		AssertAt(0.27f, 0.47f, Cursor());
		Play("move 681 729");
		AssertAt(0.81f, 3.29f, Cursor());
		Play("move 735 729");
		AssertAt(0.81f, 3.29f, Cursor());
	}
	
	[Fact]
	public void PlacesACopyOfTheSelectedCandidateAndOffersAnew() {
		Hexagon[] offer = Tiles(Hexagon.State.Unallocated);
		Assert.Equal(Placed, Place(Hexagon.HexColour.Green, "654 400", 4).g);
		string screen = Example.Screen();
		Assert.Contains("mouse 0.54 0.00 mouse 0.87 0.87 0.87 1.00", screen);
		Assert.Contains("Hexagon 0.54 0.00 Hexagons/g0", screen);
		Assert.Contains("Hexagon/4 0.54 0.00 Hexagons/g4", screen);
		Assert.Equal(2, Tiles(Hexagon.State.Allocated).Length);
		// The old candidates are destroyed, so `!h` is true for each.
		Assert.All(offer, h => Assert.True(!h));
		Assert.Equal(3, Tiles(Hexagon.State.Unallocated).Length);
	}
	
	[Fact]
	public void PlacementIsRefusedWithoutSelectionNeighbourMatchOrConnection() {
		Play("move 654 400", "down");
		Assert.Equal(new Color(0.93f, 0.52f, 0.52f), Tint());
		Play("up");
		Assert.Equal(Refused, Place(Hexagon.HexColour.Red, "762 400").g);
		Assert.Equal(Refused, Place(Hexagon.HexColour.Yellow, "654 400", 1).g);
		// 600 400 is (0, 0), the first tile's own place.
		Assert.Equal(Refused, Place(Hexagon.HexColour.Yellow, "600 400", 0, 1, 2, 3, 4, 5).g);
		Assert.Equal(Placed, Place(Hexagon.HexColour.Yellow, "654 400", 4).g);
		Assert.Equal(Refused, Place(Hexagon.HexColour.Yellow, "708 400", 0).g);
		Assert.Equal(2, Tiles(Hexagon.State.Allocated).Length);
	}
	
	[Fact]
	public void RedClearsYellowNeighboursButNotGreenAndRedsMaySpawn() {
		Hexagon first = Tiles(Hexagon.State.Allocated)[0];
		Place(Hexagon.HexColour.Green, "654 400", 4);
		Play("wait 0.2");
		Hexagon green = Tiles(Hexagon.State.Allocated)[1];
		Cursor().fRedProbability = 1f;
		// 627 447 is (0.27, 0.47), the place where the Splode later shows.
		Place(Hexagon.HexColour.Red, "627 447");
		Hexagon red = Tiles(Hexagon.State.Allocated)[2];
		Play("wait 0.2");
		Assert.True(!first);
		Assert.True(!red);
		Assert.True(green);
		Assert.Contains("Splode 0.27 0.47 Splode", Example.Screen());
		Assert.Single(Tiles(Hexagon.State.Allocated), h => h.hexColour == Hexagon.HexColour.Red);
		Assert.Contains(" Hexagons/red ", Example.Screen());
		Assert.Equal(1.03f, Cursor().fRedProbability);
	}
	
	[Fact]
	public void ARedComesAfter30SecondsWithoutAPlacement() {
		// 20 seconds is 1000 frames of 0.02.
		Play("wait 20");
		Place(Hexagon.HexColour.Yellow, "654 400", 4);
		Play("wait 11");
		Assert.DoesNotContain(Tiles(Hexagon.State.Allocated), h => h.hexColour == Hexagon.HexColour.Red);
		Play("wait 20");
		Assert.Single(Tiles(Hexagon.State.Allocated), h => h.hexColour == Hexagon.HexColour.Red);
	}
	
	[Fact]
	public void TutorialMessagesFollowSelectionPlacementAndClicks() {
		Assert.Contains("msg1 ", Example.Screen());
		Play("move 1114 33", "down", "up");
		Assert.DoesNotContain("msg1 ", Example.Screen());
		Assert.Contains("Msg2 -0.03 1.37 Msg2", Example.Screen());
		Place(Hexagon.HexColour.Yellow, "654 400", 4);
		Assert.DoesNotContain("Msg2 ", Example.Screen());
		Play("down", "up");
		Assert.Contains("Msg3 0.00 0.00 Msg3", Example.Screen());
		Play("down", "up");
		Assert.DoesNotContain("Msg3 ", Example.Screen());
	}
	
	[Fact]
	public void SplodeRemovesItselfAfterTwoSeconds() {
		Place(Hexagon.HexColour.Red, "654 400");
		Play("wait 0.2");
		Assert.Contains("Splode 0.54 0.00 Splode", Example.Screen());
		Play("wait 2");
		Assert.DoesNotContain("Splode ", Example.Screen());
	}
	
	[Fact]
	public void GameOverShowsOnceNoPlacedTileIsLeftAndStays() {
		// At 1.2 seconds the yellow first tile still stands, so no GameOver shows yet.
		Play("wait 1.2");
		Assert.DoesNotContain("GameOver ", Example.Screen());
		Place(Hexagon.HexColour.Red, "654 400");
		Play("wait 1.2");
		Assert.Contains("GameOver 0.00 0.00 GameOver", Example.Screen());
		Play("wait 30");
		Assert.Contains("GameOver 0.00 0.00 GameOver", Example.Screen());
	}
}
