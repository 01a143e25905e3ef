using UnityEngine;
using System.Collections.Generic;

public class PlayerCustomization : MonoBehaviour 
{
	public int EquippedClothing;
	public int EquippedHat;
	public int EquippedGlasses;
	public int EquippedWeapon;

	// one model per item, same index as in the Database lists
	public List<GameObject> ClothingModels = new List<GameObject>();
	public List<GameObject> HatModels = new List<GameObject>();
	public List<GameObject> GlassesModels = new List<GameObject>();
	public List<GameObject> WeaponModels = new List<GameObject>();

	public void SetCharacter()
	{
		EquippedClothing = PlayerPrefs.GetInt("EquippedClothing",0);
		EquippedHat = PlayerPrefs.GetInt("EquippedHat",0);
		EquippedGlasses = PlayerPrefs.GetInt("EquippedGlasses",0);
		EquippedWeapon = PlayerPrefs.GetInt("EquippedWeapon",0);

		CustomizeCharacter(EquippedClothing,EquippedHat,EquippedGlasses,EquippedWeapon);
	}

	// only the visuals, nothing is saved
	public void CustomizeCharacter(int clothing, int hat, int glasses, int weapon)
	{
		ShowModel(ClothingModels,clothing);
		ShowModel(HatModels,hat);
		ShowModel(GlassesModels,glasses);
		ShowModel(WeaponModels,weapon);
	}

	void ShowModel(List<GameObject> models, int index)
	{
		for(int i = 0 ; i < models.Count ; i ++)
			models[i].SetActive(i == index);
	}

	public void Save()
	{
		PlayerPrefs.SetInt("EquippedClothing",EquippedClothing);
		PlayerPrefs.SetInt("EquippedHat",EquippedHat);
		PlayerPrefs.SetInt("EquippedGlasses",EquippedGlasses);
		PlayerPrefs.SetInt("EquippedWeapon",EquippedWeapon);
	}
}
