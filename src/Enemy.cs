using UnityEngine;

public class Enemy : MonoBehaviour
{
	public Database.Weapon myWeapon;

	public Transform lootPoint;

	public int radarIndex;

	public bool Dead;

	public Collider myBox;

	public AnimationCharacter animationCharacter;

	public bool Alerted;

	public float health;
	public float damage;

	public float sightRange = 20f;
	public float viewAngle = 45f;
	public float alertTime = 1f;

	Room myRoom;
	float seenTime;
	float nextShotTime;
	bool dangerRaised;

	// a fresh enemy guarding its spawn, Room has parented it under its container
	public void SetData(Waypoint waypoint)
	{
		myRoom = GetComponentInParent<Room>();
		Dead = false;
		Alerted = false;
		seenTime = 0;
		nextShotTime = 0;
		dangerRaised = false;
	}

	// an enemy takes three hits of its own weapon's base damage
	public void GiveWeapon(int index)
	{
		myWeapon = Database.instance.Weapons[index];
		damage = myWeapon.DamageStart;
		health = myWeapon.DamageStart * 3;
	}

	public void SetAlerted()
	{
		Alerted = true;
	}

	// called by Player.Fire, Room sets Dead on the kill
	public void GetDamage(float amount)
	{
		if(Dead)
			return;

		health -= amount;

		if(health <= 0)
			myRoom.EnemyKilled(this);
	}

	void Update()
	{
		if(Dead || myRoom == null || !GameManager.instance.GameStarted)
			return;

		Player player = GameManager.instance.player;
		Vector3 toPlayer = player.transform.position - transform.position;
		toPlayer.y = 0;
		float distance = toPlayer.magnitude;

		if(!Alerted)
		{
			// the cone its radar blip shows
			if(distance <= sightRange && Vector3.Angle(transform.forward,toPlayer) <= viewAngle)
			{
				if(!dangerRaised)
				{
					dangerRaised = true;
					myRoom.AlertDanger();
				}

				seenTime += Time.deltaTime;
				if(seenTime >= alertTime)
					myRoom.AlertEnemies();
			}
			else if(dangerRaised)
			{
				dangerRaised = false;
				seenTime = 0;
				myRoom.StopAlertDanger();
			}
			return;
		}

		// alerted, it faces the player and shoots at its weapon's rate
		if(toPlayer != Vector3.zero)
			transform.rotation = Quaternion.LookRotation(toPlayer);

		if(distance <= sightRange * 1.5f && Time.time >= nextShotTime)
		{
			nextShotTime = Time.time + myWeapon.SpeedStart;
			player.GetDamage(damage,transform);
		}
	}
}
