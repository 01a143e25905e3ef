/*
 * Shows the muzzle object for 0.075 seconds on each shot; FireWeapon does nothing if Muzzle is
 * unset.
 */
using UnityEngine;
using System.Collections;

public class WeaponModel : MonoBehaviour 
{
	public Transform Muzzle;

	public void FireWeapon()
	{
		if(Muzzle == null)
			return;
		StartCoroutine("fire");
	}

	IEnumerator fire()
	{
		Muzzle.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.075f);
		Muzzle.gameObject.SetActive(false);
		yield return 0;
	}
}
