using UnityEngine;

/// <summary>
/// Plays the movements in order, each for cycleTime seconds, and repeats a movement according to
/// its cycles.
/// </summary>
public class SimpleAnimator : MonoBehaviour 
{
	public bool cycled;
	public Movement[] movements;
	private int cycle;
	private int currentMovement;

	public virtual void Start() 
	{
		ChangeMovement(currentMovement);
	}

	public virtual void Update() 
	{	
		// Nothing moves while the game is paused with timeScale 0.
		if(Time.timeScale > 0)
		{
			// A movement with cycles of 0 is skipped as soon as it is reached.
			if(movements[currentMovement].endTime > Time.time && movements[currentMovement].cycles != 0)
			{
				//this translates the object which is attached to the script
				if(!movements[currentMovement].isRotation) transform.Translate(movements[currentMovement].direction * movements[currentMovement].speed * Time.deltaTime, Space.World);
				//this rotates the object which is attached to the script
				else transform.Rotate(movements[currentMovement].direction * movements[currentMovement].speed * Time.deltaTime, Space.World);
			}
			else
			{
				if(cycle > 0)
				{
					cycle--;
					ChangeMovement(currentMovement);
				}
				else
				{
					// Negative cycles repeat the movement forever.
					if(movements[currentMovement].cycles < 0) ChangeMovement(currentMovement);
					else
					{
						if(currentMovement < movements.Length - 1) ChangeMovement(currentMovement+1);
						else
						{
							// When cycled is off, the last movement stays finished and nothing
							// moves anymore.
							if(cycled) ChangeMovement(0);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Restarting the same index leaves cycle untouched, so Start begins with cycle 0. Every change
	/// sets endTime to now plus cycleTime.
	/// </summary>
	public virtual void ChangeMovement (int chMovement) 
	{
		if(currentMovement != chMovement) cycle = movements[chMovement].cycles; //Reload cycle variable with the predefined value of the movement changed to.
		currentMovement = chMovement;
		movements[currentMovement].endTime = Time.time + movements[currentMovement].cycleTime;
	}
}
