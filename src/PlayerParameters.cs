/*
 * Holds the player's life, experience and equipment and reacts to changes in them: damage and
 * healing change life, death holds the Die action until the secondary button revives the player,
 * and a weapon or shield swap drops the old item as a pooled pickup. Start must run before the
 * swap methods, because it caches the PlayerController, parents all equipment to its link points
 * and finds the attack action, whose activation distance follows the current weapon.
 */
using UnityEngine;

public class PlayerParameters : MonoBehaviour 
{
	public int life;
	public int exp;
	public GameObject bloodParticles;
	
	public DemonstratePickup pickupDemonstration;
	
	public ParticleSystem dust;
	
	public Weapon[] weapons;
	public Transform weaponLinkPoint;
	
	public GameObject[] shields; //This will be used to obtain shields as pickups.
	public Transform shieldLinkPoint;
	
	public PoolManager equipmentPool;
	public int lifePickupDemoID; //The id of the demonstration object in the pickupDemo class list.
	
	//gui
	public Texture guiBGTexture;
	public Texture lifeBarTexture;
	public Texture expBarTexture;
	
	/// <summary>
	/// Starts at life in Start, is capped at life by Heal and is set to 0 on death.
	/// </summary>
	private float currentLife;
	
	private PlayerController playerController;
	private InputManager inputManager;
	
	private int currentWeapon;
	private int currentShield;
	
	private int attackActionIndex; //Special vars
	
	// Heal the player.
	public virtual void Heal (int amount) 
	{
		// Clamps life to the maximum: with life 100 and currentLife 90, healing 25 gives 100.
		currentLife = Mathf.Min(currentLife + amount, life);
		pickupDemonstration.Show(lifePickupDemoID);
	}
	
	public virtual void IncEXP(int amount) 
	{
		exp += amount;
	}
	
	public virtual void ChangeWeapon(int weaponID) 
	{
		if(currentWeapon != weaponID) 
			pickupDemonstration.Show(weaponID);
	
		weapons[currentWeapon].gameObject.SetActive(false);
		
		// Index 0 is the unarmed slot, so nothing is dropped when leaving it; any other weapon is
		// replaced by a pooled copy tagged as a pickup at the player's position.
		if(currentWeapon != 0) //If it's not outarmed, the player will drop his weapon.
		{
			GameObject weapon = equipmentPool.GetObjectByName(weapons[currentWeapon].gameObject.name);
			if(weapon)
			{
				weapon.transform.position = transform.position;
				weapon.tag = "pickup";
			}
		}
		
		currentWeapon = weaponID;
		
		
		//Change special actions
		playerController.actions[attackActionIndex].activationDistance = weapons[weaponID].attackDistance;
		
		weapons[weaponID].gameObject.SetActive(true);
	}
	
	public virtual void ChangeShield(int shieldID) 
	{
		if(currentShield != shieldID) 
			pickupDemonstration.Show(shieldID+3); 
	
		shields[currentShield].gameObject.SetActive(false);
		
		if(currentShield != 0) //If it's not outarmed, the player will drop his shield.
		{ 
			GameObject shield = equipmentPool.GetObjectByName(shields[currentShield].gameObject.name);
			if(shield)
			{
				shield.transform.position = transform.position;
				shield.tag = "pickup";
			}
		}
		
		currentShield = shieldID;
		
		shields[shieldID].gameObject.SetActive(true);
	}
	
	public virtual void Start() 
	{
		Time.timeScale = 1;
		
		if(!inputManager) playerController = (PlayerController)gameObject.GetComponent(typeof(PlayerController));
		inputManager = playerController.inputManager;
		currentLife = life;
		
		//Return weapons to parent
		if(weapons.Length > 0) 
		{
			for(var i = 0; i<weapons.Length; i++)
			{
				weapons[i].transform.parent = weaponLinkPoint;
				weapons[i].gameObject.SetActive(false);
			}
		}
		//Return shields to parent
		if(shields.Length > 0) 
		{
			for(var i = 0; i<shields.Length; i++)
			{
				shields[i].transform.parent = shieldLinkPoint;
				shields[i].gameObject.SetActive(false);
			}
		}
		
		//Obtains the index of the special attack.
		attackActionIndex = playerController.GetActionIndexByID(ActionTypes.Attack);
		
		currentWeapon = 0;
		//First weapon activated by default
		playerController.actions[attackActionIndex].activationDistance = weapons[0].attackDistance;
		weapons[0].gameObject.SetActive(true);
		
		// currentShield is still 0 here, so this call only activates shield 0 and shows no pickup
		// demonstration.
		ChangeShield(0);
	}

	public virtual void Update() 
	{
		if(currentLife <= 0)
		{
			//Force the player to die if he's not
			if(playerController.enabled) playerController.RequestActionByID(ActionTypes.Die); 
			
			// While dead, the secondary button restores full life, the Player tag removed on
			// death, and normal control.
			if(inputManager && inputManager.isAnyButtonPressed() && inputManager.buttonsControl[2].isPressed()) //Secondary button pressed
			{ 
				currentLife = life;
				gameObject.tag = "Player";
				playerController.enabled = true;
				
				playerController.RequestActionByID(ActionTypes.Idle);
				
			}
		}
		
		if(dust)
		{
			if(playerController.playerDirector.currentAction.actionType == ActionTypes.Move) 
				dust.enableEmission = true;
			else 
				dust.enableEmission = false;
		}
		
		//Weapon trail
		if(weapons[currentWeapon].gameObject.activeSelf && weapons[currentWeapon].weaponTrail)
		{
			if(playerController.playerDirector.currentAction.actionType == ActionTypes.Attack)
				weapons[currentWeapon].weaponTrail.SetActive(true);
			else
				weapons[currentWeapon].weaponTrail.SetActive(false);
		}
	}
	
	public virtual void OnGUI() 
	{
		GUI.DrawTexture(new Rect(0, 2 , 256, 100), guiBGTexture);
		// Bar widths are in pixels: the life bar is twice currentLife, so 50 life draws 100
		// pixels, and the experience bar is one pixel per point.
		GUI.DrawTexture(new Rect(68, 31 , currentLife*2, 8), lifeBarTexture);
		GUI.DrawTexture(new Rect(68, 49 , exp, 8), expBarTexture);
		
		GUI.Label(new Rect(22, 25, 100, 20) , "LIFE:  ");
		GUI.Label(new Rect(22, 45, 100, 20) , "EXP:  ");
	}
	
	//Manage Triggered actions.
	public virtual void ApplyDamage(float amount) 
	{
		// When amount is at least currentLife, the player dies outright; otherwise the hit is
		// reduced by half the shield index in integer division, so with shield 3 a 10-point hit
		// removes 9.
		if(currentLife > amount)
		{
			currentLife -= amount - currentShield/2;
			playerController.RequestActionByID(ActionTypes.Hit);
		}
		else
		{
			currentLife = 0;
			// Untagging stops Player-tag checks, such as Culling's triggers, from treating the
			// dead player as present.
			gameObject.tag = "Untagged";
			playerController.RequestActionByID(ActionTypes.Die);
		}
		
		bloodParticles.SetActive(true);
	}
}
