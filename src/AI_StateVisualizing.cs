using System;
using UnityEngine;

[Serializable]
public class AI_StateVisualizing : MonoBehaviour
{
	public AI_Controller AIController;
        
	public TextMesh text;
        
	public AI_StateVisualizing()
	{
	}
        
	public virtual void Update()
	{
		// Needs a camera tagged MainCamera, and shows current life every frame.
		transform.LookAt(Camera.main.transform);
		var obj = AIController.GetCurrentLife();
		text.text = "" + obj;
	}
        
	public virtual void Main()
	{
	}
}
