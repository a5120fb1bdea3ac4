using UnityEngine;

/// <summary>
/// Chases a target. It faces the target directly when the line to it is clear, and otherwise turns
/// away from obstacles ahead, then back toward the side it turned from.
/// </summary>
public class Player_PathFinding : MonoBehaviour 
{
	public GameObject target;
	
	public float activeDistance;
	public float attackDistance;
	
	public float speed;
	
	public float timeToUncollideState;	//time to return to the "no-collide" state 
	public float timeToDirectionChange;	//the time to change the goal direction
	public float rotationSpeed;			//the speed at which we rotate to go (in degrees above the right) to reach the target
	public float sensDistance;			//detection distance
	
	public bool inMove;					//are we move or stopped
	
	//Vars
	private bool inCollision;				
	private bool frontCollision;
	private bool sideCollision;
	private bool noObstacles;
	private int dir;						//current direction (NB: easier this way to change direction by multiplying by -1)
	
	private float exTime;					//time when we collided
	private float exMaxTime; 				//chronometer to change direction
	
	private Vector3 startPatrolPosition;
	
	private float startSpeed;
	
	public Player_PathFinding()
	{
		activeDistance = 10.0f;
		attackDistance = 2.0f;
		
		speed = 10.0f;
		
		timeToUncollideState = 1.0f;
		timeToDirectionChange = 10.0f;
		rotationSpeed = 90; 
		sensDistance = 3;
		
		dir = 1;
	}

	public virtual void Start() 
	{
		// Random.Range with ints excludes the maximum, so this gives -1 or 0, and 0 becomes 1.
		dir = Random.Range(-1, 1); //a 50 percent chance to go left or right
		if(dir == 0) dir = 1;
		exMaxTime = Time.time + timeToDirectionChange;
		
		startSpeed = speed;
	}
	
	public virtual void PathFinding(GameObject target) 
	{
		//check if the target is visible
		if(Physics.Linecast(transform.position, target.transform.position))
		{
			noObstacles = false; 	
			RaycastHit hit; 	//ray
			
			//look straight at the target if there we don't have a collision
			if(!inCollision) 
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); 	
					
			//if there's an obstacle
			if(Physics.Raycast (transform.position, transform.forward, out hit, sensDistance))
			{
				frontCollision = true;	//contact on the front
				inCollision = true; 	//active singaling
				
				//move on the left (with minus)
				transform.Rotate(Vector3.up, dir * rotationSpeed * Time.deltaTime);
			}
			else frontCollision = false;
			
			// Once the front is clear, it turns back toward the -dir side until the side ray finds
			// nothing.
			if((!frontCollision)&&(inCollision))//go back on the side if there's no front collision
			{
				if(Physics.Raycast (transform.position, -dir * transform.right, out hit, sensDistance)) 
				{
					Debug.DrawRay(transform.position, transform.right, Color.red);
					sideCollision = true;
					
					// Each side contact moves exTime forward, so collision mode ends only after
					// timeToUncollideState seconds with no side contact.
					exTime = Time.time + timeToUncollideState;		//the current time will be measured if the collision on the next object is had
				}
				else
				{
					transform.Rotate(Vector3.up, -dir * rotationSpeed * Time.deltaTime);
					sideCollision = false;
					
					if((!sideCollision)&&(Time.time > exTime))
						inCollision = false;						//if the uncollide time has passed after the last contact with object
				}
			}
			
			Debug.DrawRay(transform.position, transform.forward, Color.green);
			Debug.DrawLine(transform.position, target.transform.position, Color.yellow);
		}
		else 
		{
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			noObstacles = true;
			Debug.DrawLine(transform.position, target.transform.position, Color.blue);
		}
		
		// If it is still blocked when the timer runs out, it swaps the turning side. The next swap
		// waits twice as long: 20 s with the default 10.
		if((Time.time > exMaxTime)&&(!noObstacles)) 
		{
			dir = -dir;
			exMaxTime = Time.time + timeToDirectionChange*2;
		}
	}
	
	public virtual void Patrol() 
	{
	
	}
	
	/// <summary>
	/// Zeroing speed stops the forward motion in Update until Move restores startSpeed.
	/// </summary>
	public virtual void Attack() 
	{
		transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		speed = 0;
	}
	
	public virtual void Move() 
	{
		speed = startSpeed;
		PathFinding(target);
		
		inMove = true;
	}

	/// <summary>
	/// speed keeps its value between frames, so Update keeps moving forward at the last speed set
	/// by Move or Attack.
	/// </summary>
	public virtual void Update() 
	{
		inMove = false;
		
		if(speed > 0)
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		
		//if we are closer to the target than the defined activation distance
		if(Vector3.Distance(transform.position, new Vector3(target.transform.position.x, transform.position.y + 0.5f, target.transform.position.z)) < activeDistance)
		{
			if(Vector3.Distance(transform.position, new Vector3(target.transform.position.x, transform.position.y + 0.5f, target.transform.position.z)) > attackDistance)
			{
				Move();
			}
			else
			{
				Attack();
			}
		}
		else
		{
			Patrol();
		}
	}
}
