/*
 * Lets the player drag a sprite piece with the mouse and drop it on its target. Update records the
 * grab offset while the button is down, OnMouseDrag moves the piece under the cursor, and the
 * trigger callbacks track whether it overlaps the target. On release it either snaps onto the
 * target, plays a sound, disables its collider and marks itself placed, or returns to its start
 * position and sorting layer.
 */
using UnityEngine;

public class BodyPartsController : MonoBehaviour
{
	public GameObject target;

	public LayerMask targetLayer;

	public LayerMask myLayer;

	private AudioSource source;

	private PolygonCollider2D pc2d;

	private SpriteRenderer sprite;

	private Vector3 screenPoint;

	private Vector3 offset;

	private Vector3 curScreenPoint;

	private Vector3 curPosition;

	private Vector3 origin;

	private bool onTarget;

	private string originLayer;

	private string placed;

	private bool isOnPlace;

	public bool IsOnPlace
	{
		get
		{
			return isOnPlace;
		}
		set
		{
			isOnPlace = value;
		}
	}

	private void Start()
	{
		source = GetComponentInParent<AudioSource>();
		sprite = GetComponent<SpriteRenderer>();
		pc2d = GetComponent<PolygonCollider2D>();
		originLayer = sprite.sortingLayerName;
		placed = "Placed";
		origin = base.transform.position;
		onTarget = false;
		isOnPlace = false;
	}

	private void Update()
	{
		if (Input.GetMouseButton(0))
		{
			// The ray is cast straight down from the cursor's world point against myLayer only;
			// the hit's offset from the cursor keeps the piece from jumping to centre on the
			// pointer while dragged.
			RaycastHit2D rayHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), -Vector2.up, float.PositiveInfinity, myLayer);
			if (rayHit.collider != null)
			{
				screenPoint = Camera.main.WorldToScreenPoint(rayHit.transform.position);
				offset = rayHit.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
			}
		}
	}

	private void OnMouseDrag()
	{
		if (!PauseController.isPressed)
		{
			sprite.sortingLayerName = "Drag";
			curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
			// Reusing the grab's depth and offset keeps the grabbed point fixed under the cursor;
			// dragging is skipped while paused.
			curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
			base.transform.position = curPosition;
		}
	}

	private void OnMouseUp()
	{
		// onTarget is true only while the trigger overlaps target.
		if (onTarget)
		{
			base.transform.position = target.transform.position;
			PlaySound();
			isOnPlace = true;
			// With the collider off, the placed piece can no longer be dragged.
			pc2d.enabled = false;
			sprite.sortingLayerName = placed;
		}
		else
		{
			// A failed drop restores the position and sorting layer saved in Start.
			base.transform.position = origin;
			sprite.sortingLayerName = originLayer;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == target)
		{
			onTarget = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == target)
		{
			onTarget = false;
		}
	}

	private void PlaySound()
	{
		source.Play();
	}
}
