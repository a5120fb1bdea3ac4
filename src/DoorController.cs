using UnityEngine;

/// <summary>
/// A door that stays locked until its code is given.
/// </summary>
public class DoorController : MonoBehaviour
{
	public int code;
	public bool locked = true;

	public virtual void UnlockByCode(int givenCode)
	{
		if (givenCode == code)
			locked = false;
	}

	public virtual void LockByCode(int givenCode)
	{
		if (givenCode == code)
			locked = true;
	}
}
