/*
 * Keeps a highlight object on whatever the PlayerCursor has triggered and hides it when nothing is
 * triggered; the activeSelf checks avoid calling SetActive every frame.
 */
using UnityEngine;

public class Highlight : MonoBehaviour 
{
	public GameObject highlightObject;
	public PlayerCursor gameCursor;
	
	public virtual void Start() 
	{
		if(!gameCursor) gameCursor = (PlayerCursor)gameObject.GetComponent(typeof(PlayerCursor));
	}

	public virtual void Update() 
	{
		if(gameCursor.triggeredObject)
		{ 
			if(!highlightObject.activeSelf)
				highlightObject.SetActive(true);
			
			highlightObject.transform.position = gameCursor.triggeredObject.transform.position;
		}
		else
		{
			if(highlightObject.activeSelf)
				highlightObject.SetActive(false);
		}
	}
}
