/*
 * Turns the colliders of this puzzle's parts on and off each frame, based on each part's sprite
 * sorting layer. While any part is on "Drag", the PolygonCollider2D of every part on "Front" is
 * disabled. Once all parts are on "Front" or "Placed", those colliders are enabled again.
 */
using UnityEngine;

public class ColliderController : MonoBehaviour 
{	
	public GameObject[] parts;
	bool setUnactive=false;
	bool setActive=false;
	void Update () 
	{
		foreach (GameObject part in parts) 
		{
			if(part.GetComponent<SpriteRenderer>().sortingLayerName =="Drag")
			{
				setUnactive=true;
				break;
			}
				
		}
		// setActive ends true only if the loop never breaks. A single part on "Drag" or any other
		// layer makes it false, so the two branches below never run in the same frame.
		foreach (GameObject part in parts) 
		{
			if (part.GetComponent<SpriteRenderer>().sortingLayerName =="Front"||part.GetComponent<SpriteRenderer>().sortingLayerName =="Placed")
				setActive = true;
			else
			{
				setActive=false;
				break;
			}
		}
		if(setUnactive==true)
		{
			foreach (GameObject part in parts) 
			{
				if(part.GetComponent<SpriteRenderer>().sortingLayerName=="Front")
					part.GetComponent<PolygonCollider2D>().enabled = false;
			}
			setUnactive=false;
		}
		if(setActive==true)
		{
			foreach(GameObject part in parts)
			{
				if(part.GetComponent<SpriteRenderer>().sortingLayerName=="Front")
					part.GetComponent<PolygonCollider2D>().enabled=true;
			}
			setActive=false;
		}
	}
}
