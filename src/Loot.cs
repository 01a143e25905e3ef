/*
 * Shows a weapon mesh and offers its weapon to the player on trigger entry, destroying itself only
 * when PickupWeapon reports alreadyPickedUp.
 */
using UnityEngine;

public class Loot : MonoBehaviour 
{
	private Database.Weapon myWeapon;

	public GameObject[] WeaponMeshes = new GameObject[13];
            
	public void SetLoot(Database.Weapon weapon)
	{
		myWeapon = weapon;
		// Two indices share each mesh: myIndex 5 shows mesh 2.
		int index = weapon.myIndex / 2;
		WeaponMeshes[index].SetActive(true);
	}

	void OnTriggerEnter()
	{
		PickupWeapon();
	}

	void PickupWeapon()
	{
		bool alreadyPickedUp = false;
		GameManager.instance.player.PickupWeapon(myWeapon,out alreadyPickedUp);

		if(alreadyPickedUp)
		{
			Destroy(gameObject);
		}
	}
}
