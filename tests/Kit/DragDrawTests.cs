/*
 * Exercises drag-and-drop pieces, pieces that must be carried by a tool, and drawing a line over a
 * grid, driven by pointer positions, frames and messages sent through Kit. Piece fills every sound
 * and particle field of a DragAndDropObject with empty settings. Spot makes a plain object with a
 * 2D box collider, which serves as an end point, an obstacle or a tool. Drag reproduces one touch:
 * press, move, contact with a given collider, release, then 0.6 s for any return or snap. The
 * tests expect Kit.Count to start at the number of things to finish and to fall by one each time
 * one is completed.
 */
using UnityEngine;
using Xunit;

// Jobs 17 and 18: drag and drop (with tools) and drawing over DragToDraw.
public class DragDrawTests : StandInTest
{
	static DragAndDropObject Piece(string name, Vector3 at, GameObject endPoint, bool needsTool = false)
	{
		DragAndDropObject d = Kit.Image(name, at).gameObject.AddComponent<DragAndDropObject>();
		d.endPoint = endPoint;
		d.needsTool = needsTool;
		d.wrongSound = new SoundInformation();
		d.correctSound = new SoundInformation();
		d.pickUpSound = new SoundInformation();
		d.pickUpParticle = new ParticleInformation(false);
		d.correctParticle = new ParticleInformation(false);
		d.wrongParticle = new ParticleInformation(false);
		return d;
	}

	static GameObject Spot(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static void At(Component c, float x, float y)
	{
		// Positions are compared to three decimal places.
		Assert.Equal(x, c.transform.position.x, 3);
		Assert.Equal(y, c.transform.position.y, 3);
	}

	// Press on a point, move to another, let go (the game's drag through mouse and OnMouse messages).
	static void Drag(DragAndDropObject d, Vector2 from, Vector2 to, GameObject over)
	{
		Kit.MouseAt(from.x, from.y);
		Kit.Send(d, "OnMouseDown");
		StandIn.Frame();
		Kit.MouseAt(to.x, to.y);
		StandIn.Frame();
		// Contact with the given collider is reported before release, so the release decides
		// between the end point and a return.
		Kit.Send(d, "OnTriggerEnter2D", over.GetComponent<Collider2D>());
		StandIn.HoldMouse(0, false);
		Kit.Send(d, "OnMouseUp");
		StandIn.RunSeconds(0.6f);
	}

	[Fact]
	public void PieceDroppedOnItsEndPointStaysThereOnceAndElsewhereGoesBack()
	{
		GameObject end = null, rock = null;
		DragAndDropObject wheel = null, door = null;
		Kit.Built(gs =>
		{
			// The wheel's end point is at (3, 1) and the rock at (-3, 1). The door's spot is never
			// touched, so the door should not move.
			end = Spot("WheelSpot", new Vector3(3f, 1f, 0f));
			rock = Spot("Rock", new Vector3(-3f, 1f, 0f));
			wheel = Piece("Wheel", new Vector3(0f, -2f, 0f), end);
			door = Piece("Door", new Vector3(2f, -2f, 0f), Spot("DoorSpot", new Vector3(5f, 3f, 0f)));
		});
		StandIn.Frame();
		Assert.Equal(2, Kit.Count());

		// Released over the rock, the wheel goes back to (0, -2) and the count stays at 2.
		Drag(wheel, new Vector2(0f, -2f), new Vector2(-3f, 1f), rock);
		At(wheel, 0f, -2f);
		Assert.Equal(2, Kit.Count());

		// Released at (2.8, 1.1) over its end point, the wheel snaps to (3, 1) and the end point
		// is deactivated.
		Drag(wheel, new Vector2(0f, -2f), new Vector2(2.8f, 1.1f), end);
		At(wheel, 3f, 1f);
		Assert.False(end.activeSelf);
		Assert.Equal(1, Kit.Count());

		// A second drop of a placed piece must not lower the count again.
		Drag(wheel, new Vector2(3f, 1f), new Vector2(3f, 1f), end);	// placed: no second count
		Assert.Equal(1, Kit.Count());
		At(door, 2f, -2f);
	}

	[Fact]
	public void PieceThatNeedsAToolIsCarriedOnlyByADraggedToolAndReturnsToItsOwnHome()
	{
		DragAndDropObject nut = null;
		ToolDrag wrench = null;
		Kit.Built(gs =>
		{
			nut = Piece("Nut", new Vector3(-2f, 0f, 0f), Spot("NutSpot", new Vector3(4f, 0f, 0f)), true);
			GameObject w = Spot("Wrench", new Vector3(-2.5f, 0.5f, 0f));
			wrench = w.AddComponent<ToolDrag>();
		});
		StandIn.Frame();
		Kit.MouseAt(-2f, 0f);
		Kit.Send(nut, "OnMouseDown");	// a finger alone does not take it
		StandIn.Frame();
		Kit.MouseAt(0f, 2f);
		StandIn.Frame();
		At(nut, -2f, 0f);

		// The pointer moves onto the wrench, and then the nut is told it touches the wrench's
		// collider.
		Kit.MouseAt(-2.5f, 0.5f);
		StandIn.Frame();
		Kit.Send(nut, "OnTriggerEnter2D", wrench.GetComponent<Collider2D>());
		Assert.True(wrench.isDragging);
		Kit.MouseAt(1f, 1.5f);
		StandIn.Frame();
		// The nut is expected exactly at the pointer, with no offset.
		At(nut, 1f, 1.5f);
		StandIn.HoldMouse(0, false);
		// After release the nut goes back to its own start (-2, 0), not to the wrench, and the
		// count is unchanged.
		StandIn.RunSeconds(0.6f);
		Assert.False(wrench.isDragging);
		At(nut, -2f, 0f);
		Assert.Equal(1, Kit.Count());
	}

	[Fact]
	public void DraggedToolDrawsLinePointsAndCoveringTheGridCountsTheObjectOnce()
	{
		DragToDraw board = null;
		DragAndDrawTool crayon = null;
		Kit.Built(gs =>
		{
			GameObject b = new GameObject("Board");
			b.AddComponent<SpriteRenderer>().sprite = Kit.Sprite(2f, 2f);
			board = b.AddComponent<DragToDraw>();
			board.cameraPrefab = StandIn.Prefab("DrawCamera", go => go.AddComponent<Camera>());
			board.matrixResolution = 2;	// a 3 x 3 grid at -0.8, 0, 0.8
			board.pointWidth = 0f;
			board.drawSound = new SoundInformation();
			board.onDraw = new ParticleInformation(false);

			ImageObject c = Kit.Image("Crayon", new Vector3(-5f, 0f, 0f));
			GameObject tip = new GameObject("Tip");
			tip.transform.SetParent(c.transform, false);
			tip.transform.localScale = new Vector3(0.4f, 0.4f, 1f);	// hits within 0.6
			crayon = c.gameObject.AddComponent<DragAndDrawTool>();
			crayon.circleCollider = tip.AddComponent<CircleCollider2D>();
		});
		StandIn.Frame();
		Assert.Equal(1, Kit.Count());
		Collider2D tipCollider = crayon.circleCollider;

		// The crayon has not been pressed yet, so contact with the board must not create a line.
		Kit.Send(board, "OnTriggerEnter2D", tipCollider);	// not dragged: no drawing
		Assert.Null(Kit.Get<Vectrosity.VectorLine>(board, "vectorLine"));

		Kit.MouseAt(-5f, 0f);
		Kit.Send(crayon, "OnMouseDown");
		// Each step moves the pointer, runs a frame and reports that the tip stays on the board.
		System.Action<float, float> to = (x, y) =>
		{
			Kit.MouseAt(x, y);
			StandIn.Frame();
			Kit.Send(board, "OnTriggerStay2D", tipCollider);
		};
		// Drawing begins at the grid corner (-0.8, -0.8). The enter message that follows creates
		// the line.
		to(-0.8f, -0.8f);
		Kit.Send(board, "OnTriggerEnter2D", tipCollider);
		Vectrosity.VectorLine line = Kit.Get<Vectrosity.VectorLine>(board, "vectorLine");
		// Eight steps from -0.6 to 0.8, plus the starting point, give nine points. The 0.85 bound
		// allows for float drift in the 0.2 steps.
		for (float x = -0.6f; x <= 0.85f; x += 0.2f)
			to(x, -0.8f);
		Assert.Equal(9, line.points3.Count);
		// Up the right side, the tip adds cells (0.8, 0) and (0.8, 0.8).
		for (float y = -0.6f; y <= 0.85f; y += 0.2f)
			to(0.8f, y);	// up the right side: rows 0 and 0.8 only at the right
		Assert.Equal(1, Kit.Count());
		// After the top row, 7 of the 9 cells are covered. (-0.8, 0) and (0, 0) are still missing,
		// so the count stays at 1.
		for (float x = 0.6f; x >= -0.85f; x -= 0.2f)
			to(x, 0.8f);	// along the top
		Assert.Equal(1, Kit.Count());
		// The middle row covers the last two cells, and the count drops to 0.
		to(-0.8f, 0f);
		for (float x = -0.6f; x <= 0.05f; x += 0.2f)
			to(x, 0f);	// the middle row: the last points
		Assert.Equal(0, Kit.Count());
		// Drawing more after the grid is full does not change the count.
		to(0.6f, 0f);
		Assert.Equal(0, Kit.Count());
	}
}
