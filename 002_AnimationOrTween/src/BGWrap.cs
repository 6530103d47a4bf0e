using UnityEngine;


[System.Serializable]
public class ParallaxInfo
{
	public Transform car;

	// background (affectable by an opacity)
	public Transform[] backgroundToWrap;

	// background (unnaffectable in any way - showing only the horizon for example)
	public Transform globalBG;

	// distance between background and player to append new layer if needed
	public float distanceCheck = 10f;

	// layer width
	public float appendX = 1f;

	// KOF of layers parallax move relative to the car
	public float moveKofX = 0.8f;

	public float moveKofY = 0.8f;

	// difference both upper and lower layers
	public float yDistance = 2f;

	// previous position to calculate movement
	private Vector3 prevPosition;

	// transform whose movement drives the parallax
	private Transform transform;

	public void init(Transform transform)
	{
		this.transform = transform;
		prevPosition = transform.position;
	}

	public void update()
	{
		if (car == null)
		{
			return;
		}

		// Needs at least two layers in backgroundToWrap or indexing throws.
		float distToFirst = Vector2.Distance (car.transform.position, backgroundToWrap[0].position);
		float distToSecond = Vector2.Distance (car.transform.position, backgroundToWrap[1].position);

		// When the car is far from the second layer, the last layer rotates to the front and moves
		// one appendX left of the former first.
		if (distToSecond > distanceCheck)
		{
			// wrapping right
			Vector3 pos = backgroundToWrap [0].position;
			Vector3 newPos = new Vector3(pos.x - appendX, pos.y, pos.z);

			// shift last background to position 0 in the array to proceed in circle
			for(int i = backgroundToWrap.Length - 1; i > 0; i--) {
				Transform cur = backgroundToWrap[i - 1];
				backgroundToWrap[i - 1] = backgroundToWrap[i];
				backgroundToWrap[i] = cur;
			}
			backgroundToWrap[0].position = newPos;
		}
		else if(distToFirst >= distanceCheck)
		{
			// wrapping left
			Vector3 pos = backgroundToWrap [backgroundToWrap.Length - 1].position;
			Vector3 newPos = new Vector3(pos.x + appendX, pos.y, pos.z);
			
			// shift first background to the last position in the array to proceed in circle
			for(int i = 0; i < backgroundToWrap.Length - 1; ++i) {
				Transform cur = backgroundToWrap[i + 1];
				backgroundToWrap[i + 1] = backgroundToWrap[i];
				backgroundToWrap[i] = cur;
			}

			backgroundToWrap [backgroundToWrap.Length - 1].position = newPos;
		}

		// calculating delta motion
		Vector3 delta = transform.position - prevPosition;
		globalBG.position = new Vector3 (globalBG.position.x + delta.x * moveKofX, globalBG.position.y + delta.y * moveKofY, globalBG.position.z);
		prevPosition = transform.position;
	}
}

public class BGWrap : MonoBehaviour
{
	public ParallaxInfo[] parallaxInfo;
		
	public void Start()
	{
		for (int i = 0; i < parallaxInfo.Length; ++i) {
			parallaxInfo [i].init (transform);
		}
	}
	
	/// <summary>
	/// LateUpdate runs after movement for the frame has been applied, so the delta includes it.
	/// </summary>
	void LateUpdate()
	{
		for (int i = 0; i < parallaxInfo.Length; ++i) {
			parallaxInfo [i].update ();
		}
	}
}
