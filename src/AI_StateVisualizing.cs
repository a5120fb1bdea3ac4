/*
 * Turns this object toward the main camera each frame and shows the controller's current life on
 * the TextMesh.
 */
using System;
using UnityEngine;

[Serializable]
public class AI_StateVisualizing : MonoBehaviour
{
	public AI_Controller AIController;
        
	public TextMesh text;
        
	public virtual void Update()
	{
		transform.LookAt(Camera.main.transform);
		text.text = "" + AIController.GetCurrentLife();
	}
        
	public virtual void Main()
	{
	}
}
