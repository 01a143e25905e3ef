/*
 * Keeps the player's saved settings and currencies, and starts up the scene. Awake sets the static
 * instance and runs Database.Init first, because Load rebuilds WeaponInventory from
 * Database.instance.Weapons. It then initializes the other managers it finds, works out the
 * highest unlocked level and shows the menu. Save and Load copy the fields to and from
 * PlayerPrefs, with booleans stored as 0 or 1 ints. The decrease methods also play the buy sound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Account : MonoBehaviour 
{
	public static Account instance;
	
	public string PackageName;
	public string AdmobID;
	public string UnibillID;
	public string AnalyticsID;
	public string PushNotificationKey;

	/// <summary>
	/// Index of the first locked campaign level, or the campaign length when all levels are
	/// unlocked; worked out in Awake, not saved.
	/// </summary>
	public int HighestLevelUnlocked;
	public int CampaignLevel;
	public int SoftCurrency;
	public int HardCurrency;

	/// <summary>
	/// Indices into Database.instance.Weapons of the unlocked weapons, rebuilt by
	/// SetWeaponInventory.
	/// </summary>
	public List<int> WeaponInventory = new List<int>();
	
	public float AimingSensitivity = 1;

	public bool MuteMusic;
	public bool MuteSound;

	public bool UnlimitedAmmo;

	void Awake()
	{
		instance = this;

		// Init is called only when an object of that type is found in the scene.
		if(FindObjectOfType(typeof(Database)) as Database)
			(FindObjectOfType(typeof(Database)) as Database).Init();

		Load();

		if(FindObjectOfType(typeof(UIManager)) as UIManager)
			(FindObjectOfType(typeof(UIManager)) as UIManager).Init();

		if(FindObjectOfType(typeof(GameManager)) as GameManager)
			(FindObjectOfType(typeof(GameManager)) as GameManager).Init();

		if(FindObjectOfType(typeof(LevelSelect)) as LevelSelect)
			(FindObjectOfType(typeof(LevelSelect)) as LevelSelect).Init();

		if(FindObjectOfType(typeof(CoverManager)) as CoverManager)
			(FindObjectOfType(typeof(CoverManager)) as CoverManager).Init();

		if(FindObjectOfType(typeof(SpawnManager)) as SpawnManager)
			(FindObjectOfType(typeof(SpawnManager)) as SpawnManager).Init();

		if(FindObjectOfType(typeof(SoundManager)) as SoundManager)
			(FindObjectOfType(typeof(SoundManager)) as SoundManager).Init();
		
		if(FindObjectOfType(typeof(LevelManager)) as LevelManager)
			(FindObjectOfType(typeof(LevelManager)) as LevelManager).Init();

		if(FindObjectOfType(typeof(UIManager)) as UIManager)
			(FindObjectOfType(typeof(UIManager)) as UIManager).Init();
		
		if(FindObjectOfType(typeof(Menu_Manager)) as Menu_Manager)
			(FindObjectOfType(typeof(Menu_Manager)) as Menu_Manager).Init();

		if(FindObjectOfType(typeof(PlayerCustomization)) as PlayerCustomization)
			(FindObjectOfType(typeof(PlayerCustomization)) as PlayerCustomization).SetCharacter();

		if(FindObjectOfType(typeof(PopUpSystem)) as PopUpSystem)
			(FindObjectOfType(typeof(PopUpSystem)) as PopUpSystem).Init();

		// Starts at Count so that a fully unlocked campaign keeps that value. Example: Unlocked
		// flags true, true, false, true give 2.
		HighestLevelUnlocked = LevelManager.instance.Campaign.Count;
		for(int i = 0 ; i < LevelManager.instance.Campaign.Count ; i ++)
		{
			if(!LevelManager.instance.Campaign[i].Unlocked)
			{
				HighestLevelUnlocked = i;
				break;
			}
		}

		// Runs last, after all the Init calls above.
		Menu_Manager.instance.ShowMenu();
	}

	/// <summary>
	/// Also saves the player's customization and the Database, so GameManager.instance.player and
	/// Database.instance must both exist when this is called.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.SetInt("CampaignLevel",CampaignLevel);
		PlayerPrefs.SetInt("SoftCurrency",SoftCurrency);
		PlayerPrefs.SetInt("HardCurrency",HardCurrency);
		PlayerPrefs.SetFloat("AimingSensitivity",AimingSensitivity);
		PlayerPrefs.SetInt("MuteMusic",Convert.ToInt32(MuteMusic));
		PlayerPrefs.SetInt("MuteSound",Convert.ToInt32(MuteSound));
		PlayerPrefs.SetInt("UnlimitedAmmo",Convert.ToInt32(UnlimitedAmmo));
		GameManager.instance.player.myCustomization.Save();
		Database.instance.Save();
	}

	public void Load()
	{
		CampaignLevel = PlayerPrefs.GetInt("CampaignLevel",0);
		SoftCurrency = PlayerPrefs.GetInt("SoftCurrency",9988);
		HardCurrency = PlayerPrefs.GetInt("HardCurrency",9988);
		AimingSensitivity = PlayerPrefs.GetFloat("AimingSensitivity",1);
		MuteMusic  = Convert.ToBoolean(PlayerPrefs.GetInt("MuteMusic",0));
		MuteSound = Convert.ToBoolean(PlayerPrefs.GetInt("MuteSound",0));
		UnlimitedAmmo = Convert.ToBoolean(PlayerPrefs.GetInt("UnlimitedAmmo",0));

		SetWeaponInventory();
	}

	public void SetWeaponInventory()
	{
		// Cleared first so that repeated calls do not add duplicate indices.
		WeaponInventory.Clear();

		for(int i = 0 ; i < Database.instance.Weapons.Count ; i ++)
		{
			if(Database.instance.Weapons[i].Unlocked)
			{
				WeaponInventory.Add(i);
			}
		}
	}

	public void IncreaseHardCurrency(int Amount)
	{
		HardCurrency += Amount;
	}

	public void DecreaseHardCurrency(int Amount)
	{
		HardCurrency -= Amount;
		SoundManager.instance.PlayBuySound();
	}

	public void IncreaseSoftCurrency(int Amount)
	{
		SoftCurrency += Amount;
	}

	public void DecreaseSoftCurrency(int Amount)
	{
		SoftCurrency -= Amount;
		SoundManager.instance.PlayBuySound();
	}

	/// <summary>
	/// The parameter hides the SoftCurrency field, so only the argument is converted. Integer
	/// division drops the remainder: 10 gives 3.
	/// </summary>
	public int ConvertSoftToHardCurrency(int SoftCurrency)
	{
		return SoftCurrency/3;
	}
}
