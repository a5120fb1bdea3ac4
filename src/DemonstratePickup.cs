/*
 * Presents a collected pickup: Show hides the previous pickup and activates the chosen one
 * together with a dedicated camera, OnGUI labels its name while that camera is active, and any key
 * press hides both again.
 */
using UnityEngine;

public class DemonstratePickup : MonoBehaviour 
{
	public GameObject[] pickups;
	public GUISkin guiSkin;
	public GameObject customCamera;
	private int lastPickupID;
	
	public virtual void Start() 
	{
		for(int i = 0; i < pickups.Length; i++) 
			pickups[i].SetActive(false);
		
		customCamera.SetActive(false);
	}

	public virtual void Update() 
	{
		if(Input.anyKeyDown)
		{
			pickups[lastPickupID].SetActive(false);
			customCamera.SetActive(false);
		}
	}
	
	public virtual void Show (int pickupID) 
	{
		pickups[lastPickupID].SetActive(false);
		customCamera.SetActive(false);
		
		lastPickupID = pickupID;
		customCamera.SetActive(true);
		pickups[pickupID].SetActive(true);

	}
	
	public virtual void OnGUI () 
	{
		if(customCamera.activeSelf)
		{
			if(guiSkin) GUI.skin = guiSkin;
			// Centers a 200-wide label horizontally; on an 800x600 screen, x is 300 and y is 300 -
			// 120 = 180.
			GUI.Label(new Rect(((Screen.width - 200)/2), Screen.height/2 - Screen.height/5, 200, 45) , "You've got:");
			GUI.Label(new Rect(((Screen.width - 300)/2), Screen.height/2 + Screen.height/6, 300, 45) , ""+pickups[lastPickupID].name);
		}
	}
}
