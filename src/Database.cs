using UnityEngine;
using System;
using System.Collections.Generic;

public class Database : MonoBehaviour 
{
	public static Database instance;

	public List<Weapon> Weapons = new List<Weapon>();
	public List<Item> Clothing = new List<Item>();
	public List<Item> Hats = new List<Item>();
	public List<Item> Glasses = new List<Item>();

	public List<AmmoPool> ammoPool = new List<AmmoPool>();

	public void Init()
	{
		instance = this;

		for(int i = 0 ; i < Weapons.Count ; i ++)
		{
			Weapon weapon = Weapons[i];
			weapon.Unlocked = weapon.Unlocked || Convert.ToBoolean(PlayerPrefs.GetInt("Weapon"+i+"Unlocked",0));
			weapon.DamageUpgrade = PlayerPrefs.GetInt("Weapon"+i+"DamageUpgrade",weapon.DamageUpgrade);
			weapon.ClipSizeUpgrade = PlayerPrefs.GetInt("Weapon"+i+"ClipSizeUpgrade",weapon.ClipSizeUpgrade);
			weapon.SpeedUpgrade = PlayerPrefs.GetInt("Weapon"+i+"SpeedUpgrade",weapon.SpeedUpgrade);
			weapon.ReloadTimeUpgrade = PlayerPrefs.GetInt("Weapon"+i+"ReloadTimeUpgrade",weapon.ReloadTimeUpgrade);
		}

		LoadItems(Clothing,"Clothing");
		LoadItems(Hats,"Hats");
		LoadItems(Glasses,"Glasses");

		ResetAmmo();
		// stored now so ResetAmmo always has an amount to go back to
		SaveAmmo();
	}

	public void Save()
	{
		for(int i = 0 ; i < Weapons.Count ; i ++)
		{
			Weapon weapon = Weapons[i];
			PlayerPrefs.SetInt("Weapon"+i+"Unlocked",Convert.ToInt32(weapon.Unlocked));
			PlayerPrefs.SetInt("Weapon"+i+"DamageUpgrade",weapon.DamageUpgrade);
			PlayerPrefs.SetInt("Weapon"+i+"ClipSizeUpgrade",weapon.ClipSizeUpgrade);
			PlayerPrefs.SetInt("Weapon"+i+"SpeedUpgrade",weapon.SpeedUpgrade);
			PlayerPrefs.SetInt("Weapon"+i+"ReloadTimeUpgrade",weapon.ReloadTimeUpgrade);
		}

		SaveItems(Clothing,"Clothing");
		SaveItems(Hats,"Hats");
		SaveItems(Glasses,"Glasses");

		SaveAmmo();
	}

	// what the scene marks unlocked stays unlocked
	void LoadItems(List<Item> items, string key)
	{
		for(int i = 0 ; i < items.Count ; i ++)
			items[i].Unlocked = items[i].Unlocked || Convert.ToBoolean(PlayerPrefs.GetInt(key+i+"Unlocked",0));
	}

	void SaveItems(List<Item> items, string key)
	{
		for(int i = 0 ; i < items.Count ; i ++)
			PlayerPrefs.SetInt(key+i+"Unlocked",Convert.ToInt32(items[i].Unlocked));
	}

	public AmmoPool GetAmmo(int ammoType)
	{
		return ammoPool[ammoType];
	}

	public void GiveAmmo(int ammoType, int amount)
	{
		ammoPool[ammoType].Amount += amount;
	}

	public void SaveAmmo()
	{
		for(int i = 0 ; i < ammoPool.Count ; i ++)
			PlayerPrefs.SetInt("Ammo"+i,ammoPool[i].Amount);
	}

	// back to the stored amounts, what was shot since is lost
	public void ResetAmmo()
	{
		for(int i = 0 ; i < ammoPool.Count ; i ++)
			ammoPool[i].Amount = PlayerPrefs.GetInt("Ammo"+i,ammoPool[i].Amount);
	}

	[Serializable]
	public class Item
	{
		public bool Unlocked;
		public int SoftPrice;
		public int HardPrice;
	}

	[Serializable]
	public class AmmoPool
	{
		public string shopName;
		public int Amount;
	}

	[Serializable]
	public class Weapon
	{
		public string Name;
		public int myIndex;
		public bool Unlocked;
		public int SoftPrice;
		public int HardPrice;
		public float DropChance;
		public int ammoType; //index into ammoPool
		public int ClipSize;
		public float DamageStart;
		public int DamageUpgrade; //times upgraded, up to 5
		public float ClipSizeStart;
		public int ClipSizeUpgrade;
		public float SpeedStart; //seconds between shots
		public int SpeedUpgrade;
		public float ReloadTimeStart; //seconds
		public int ReloadTimeUpgrade;
	}
}
