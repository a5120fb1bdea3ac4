using System;
using UnityEngine;

/// <summary>
/// A label or a button of a MenuWindow, in screen pixels from the top left.
/// </summary>
[Serializable]
public class MenuElement
{
	public string caption;
	public Rect rect;
	public bool isButton;
	public MenuAction action;
	public float actionParameter;
}
