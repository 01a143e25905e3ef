using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Player : MonoBehaviour
{
	public Camera mainCam;

	public PlayerCustomization myCustomization;
	public AnimationCharacter animationCharacter;
	public Hitbox hitbox;
	public DamageDirectionHandler damageDirection;

	public enum PlayerState
	{
		Normal,
		InCover,
		FiringInCover
	}

	public PlayerState playerState;

	public Database.Weapon myWeapon;
	public Enemy targetEnemy;

	public float health;
	public float maxHealth;
	public bool Dead;

	public float lockOnRange = 15f;
	public float lockOnAngle = 60f;

	FirstPersonController controller;
	float lastShotTime;

	void Awake()
	{
		controller = GetComponent<FirstPersonController>();
	}

	void Update()
	{
		if(!GameManager.instance.GameStarted || Dead)
			return;

		// back behind cover one second after the last shot
		if(playerState == PlayerState.FiringInCover && Time.time >= lastShotTime + 1f)
			SetState(PlayerState.InCover);

		LockOn();
	}

	// the nearest living enemy in range and in front is the target, the hitbox follows it
	void LockOn()
	{
		Enemy nearest = null;

		// the tutorial allows lock-on from its shooting lesson on
		if(!GameManager.instance.GameIsTutorial || !Tutorial.instance.cantLockon)
		{
			float nearestDistance = lockOnRange;
			Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];

			foreach(Enemy enemy in enemies)
			{
				Vector3 toEnemy = enemy.transform.position - transform.position;
				float distance = toEnemy.magnitude;
				toEnemy.y = 0;

				if(!enemy.Dead && distance <= nearestDistance && Vector3.Angle(transform.forward,toEnemy) <= lockOnAngle)
				{
					nearest = enemy;
					nearestDistance = distance;
				}
			}
		}

		if(nearest == null)
		{
			// the hitbox may still show a target, even one destroyed with its room
			if(hitbox.gameObject.activeSelf)
				ResetTarget();
			return;
		}

		if(nearest != targetEnemy)
		{
			targetEnemy = nearest;
			hitbox.SetTarget(nearest.transform);
			hitbox.SetVisible();
		}

		hitbox.UpdateTarget();
	}

	// hands the state on to the controller and the camera
	void SetState(PlayerState state)
	{
		playerState = state;
		controller.CoverLogic(state);
		controller.characterCamera.SwitchState(state == PlayerState.Normal ? CharacterCamera.CamState.Normal : CharacterCamera.CamState.Cover);
	}

	public void EnterCover()
	{
		SetState(PlayerState.InCover);
	}

	public void ExitCover()
	{
		SetState(PlayerState.Normal);
	}

	public void SetData()
	{
		myWeapon = Database.instance.Weapons[myCustomization.EquippedWeapon];
		health = maxHealth;
		Dead = false;
	}

	public void ResetData()
	{
		Dead = false;
		health = maxHealth;
		SetState(PlayerState.Normal);
		ResetTarget();
		controller.ForceQuitMovement();
	}

	// the player survives five hits of the room's strongest weapon per enemy
	public void SetHealth(Database.Weapon weapon, int enemies)
	{
		maxHealth = weapon.DamageStart * 5 * enemies;
		health = maxHealth;
	}

	public void AdjustSpawnRotation(Transform spawn)
	{
		// TestRoom sets its room up in its own Awake, maybe before ours
		if(controller == null)
			controller = GetComponent<FirstPersonController>();

		controller.AdjustRotation(spawn.rotation,Vector3.zero);
	}

	public void ResetTarget()
	{
		targetEnemy = null;
		hitbox.SetInvisible();
	}

	// loot gives a clip of the dropped weapon's ammo
	public void PickupWeapon(Database.Weapon weapon, out bool pickedUp)
	{
		Database.instance.GiveAmmo(weapon.ammoType,weapon.ClipSize);
		SoundManager.instance.PlayLootpickup();
		pickedUp = true;
	}

	// the HUD's FireButton
	public void Fire()
	{
		if(!GameManager.instance.GameStarted || Dead || targetEnemy == null || myWeapon == null)
			return;

		// seconds between shots, as the speed slider shows them
		float interval = myWeapon.SpeedStart - ((myWeapon.SpeedStart * 2) / 5) * (myWeapon.SpeedUpgrade / 2f);
		if(Time.time < lastShotTime + interval)
			return;

		// every shot spends a round, unless the account has unlimited ammo
		if(Account.instance == null || !Account.instance.UnlimitedAmmo)
		{
			Database.AmmoPool ammo = Database.instance.GetAmmo(myWeapon.ammoType);
			if(ammo.Amount <= 0)
				return;
			ammo.Amount--;
		}

		lastShotTime = Time.time;
		myCustomization.WeaponModels[myCustomization.EquippedWeapon].GetComponent<WeaponModel>().FireWeapon();

		if(playerState == PlayerState.InCover)
			SetState(PlayerState.FiringInCover);

		// damage as the damage slider shows it
		targetEnemy.GetDamage(myWeapon.DamageStart + ((myWeapon.DamageStart * 2) / 5) * (myWeapon.DamageUpgrade / 2f));
	}

	// called by Enemy, cover takes all or half of it
	public void GetDamage(float damage, Transform source)
	{
		if(Dead || !GameManager.instance.GameStarted)
			return;

		if(playerState == PlayerState.InCover)
			damage *= GameManager.instance.damageInCover;
		else if(playerState == PlayerState.FiringInCover)
			damage *= GameManager.instance.damageInHalfCover;

		health -= damage;
		damageDirection.GetDamage(transform,source);

		if(health <= 0)
		{
			Dead = true;
			animationCharacter.Death();
			SoundManager.instance.PlayDeath();
			GameManager.instance.PlayerKilled();
		}
	}

	// walking into the room's exit ends the room
	void OnTriggerEnter(Collider other)
	{
		if(!GameManager.instance.GameStarted || LevelManager.instance == null)
			return;

		if(other.transform == LevelManager.instance.currentRoom.currentVariation.Exit)
			LevelManager.instance.ContinueCampaign();
	}
}
