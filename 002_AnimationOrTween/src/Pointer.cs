/*
 * Bobs the object vertically from its start position forever, one step per frame. For example,
 * with Down and the default Speed of -0.05, y grows by 0.05 until it passes 2, then shrinks until
 * it rounds to 0 (below 0.5) and turns back again.
 */
using System.Collections;
using UnityEngine;

public class Pointer : MonoBehaviour
{
	public enum dir
	{
		Up = 0,
		Down = 1,
	}

	public dir Direction;

	public Vector3 StartPosition;

	public float MoveDistance = 2f;

	public float Speed = -0.05f;

	private void Start()
	{
		StartPosition = base.transform.position;
		StartCoroutine(Point());
	}

	private IEnumerator Point()
	{
		float y = 0f;
		int mltp = 1;
		while (true)
		{
			base.transform.position = new Vector3(StartPosition.x, StartPosition.y + y, StartPosition.z);
			if (Direction == dir.Down)
			{
				y -= Speed * mltp;
			}
			else
			{
				y += Speed * mltp;
			}
			Debug.Log(y.ToString() + "  " + MoveDistance);
			// The return leg stops once y rounds to zero, so the turn happens near, not exactly
			// at, the start height.
			if ((Mathf.Abs(y) > MoveDistance && mltp == 1) || (Mathf.Round(y) == 0f && mltp == -1))
			{
				mltp *= -1;
			}
			yield return null;
		}
	}
}
