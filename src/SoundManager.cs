/*
 * Plays the menu, action and sneak music and one-shot effects. SetMusic copies Account's MuteMusic
 * and MuteSound onto the music sources and the fx array, and does nothing until Account.instance
 * is set. Each toggle method writes its flag to Account, saves it, then applies it again through
 * SetMusic.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	public static SoundManager instance;

	public bool MusicMuted;
	public bool SoundMuted;

	public AudioSource MenuMusic;
	public AudioSource ActionMusic;
	public AudioSource SneakMusic;
	public  AudioSource[] fx;

	public AudioSource lootPickup;
	public AudioSource death;
	public AudioSource buySound;

	public void Init()
	{
		instance = this;
		SetMusic();
	}

	public void PlayBuySound()
	{
		// Checks this class's own SoundMuted field, not Account's MuteSound.
		if(SoundMuted)
			return;

		buySound.Play();
	}

	public void PlayLootpickup()
	{
		if(SoundMuted)
			return;
		
		lootPickup.Play();
	}

	public void PlayDeath()
	{
		if(SoundMuted)
			return;
		
		death.Play();
	}

	public void SetMusic()
	{
		if(Account.instance == null)
			return;

		MenuMusic.mute = Account.instance.MuteMusic;
		ActionMusic.mute = Account.instance.MuteMusic;
		SneakMusic.mute = Account.instance.MuteMusic;

		foreach(AudioSource source in fx)
		{
			source.mute = Account.instance.MuteSound;
		}
	}

	public void StopAllMusic()
	{
		MenuMusic.Stop();
		ActionMusic.Stop();
		SneakMusic.Stop();
	}

	public void PlayMenu()
	{
		// Returns early when the track is already playing so it is not restarted; otherwise the
		// other two tracks are stopped.
		if(MenuMusic.isPlaying)
			return;
		
		MenuMusic.Play();
		ActionMusic.Stop();
		SneakMusic.Stop();
	}

	public void PlayAction()
	{
		if(ActionMusic.isPlaying)
			return;
		
		MenuMusic.Stop();
		ActionMusic.Play();
		SneakMusic.Stop();
	}
	
	public void PlaySneak()
	{
		if(SneakMusic.isPlaying)
			return;
		
		MenuMusic.Stop();
		ActionMusic.Stop();
		SneakMusic.Play();
	}

	public void PlayMusic()
	{
		Account.instance.MuteMusic = false;
		Account.instance.Save();
		SetMusic();
	}

	public void StopMusic()
	{
		Account.instance.MuteMusic = true;
		Account.instance.Save();
		SetMusic();
	}

	public void UnMuteSound()
	{
		Account.instance.MuteSound = false;
		Account.instance.Save();
		SetMusic();
	}

	public void MuteSound()
	{
		Account.instance.MuteSound = true;
		Account.instance.Save();
		SetMusic();
	}
}
