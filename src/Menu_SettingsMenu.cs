/*
 * Mirrors Account's music, sound and aiming-sensitivity values on screen. Enabling the panel
 * re-applies the stored mute states through SoundManager. The sensitivity buttons change the value
 * in 0.1 steps and save the account at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_SettingsMenu : MonoBehaviour {

	public Menu_Manager MM;
	public SoundManager SM;

	public Sprite ButtonActivated;
	public Sprite ButtonDeactivated;

	public Text Text_AimingSensitivity;

	public Image MusicOnButton;
	public Image MusicOffButton;

	public Image SoundOnButton;
	public Image SoundOffButton;

	void Start () {
		if(MM == null) { Debug.LogError("Menu Manager not assigned! | " + gameObject.name); }
		if(SM == null) { Debug.LogError("Sound Manager not assigned! | " + gameObject.name); }
	}

	void OnEnable(){

		UpdateSettingsLabels();

		// Calling MusicOn or MusicOff here sets the toggle sprites and also starts or stops the
		// music to match the saved choice.
		if(Account.instance.MuteMusic == false){
			MusicOn();
		}else{
			MusicOff();
		}

		if(Account.instance.MuteSound == false){
			SoundOn();
		}else{
			SoundOff();
		}

	}

	public void UpdateSettingsLabels(){
		Text_AimingSensitivity.text = Account.instance.AimingSensitivity.ToString("0.0");
	}

	public void MusicOn(){
		MusicOnButton.sprite = ButtonActivated;
		MusicOffButton.sprite = ButtonDeactivated;

		SM.PlayMusic();
	}

	public void MusicOff(){
		MusicOnButton.sprite = ButtonDeactivated;
		MusicOffButton.sprite = ButtonActivated;

		SM.StopMusic();
	}

	public void SoundOn(){
		SoundOnButton.sprite = ButtonActivated;
		SoundOffButton.sprite = ButtonDeactivated;

		SM.UnMuteSound();
	}

	public void SoundOff(){
		SoundOnButton.sprite = ButtonDeactivated;
		SoundOffButton.sprite = ButtonActivated;

		SM.MuteSound();
	}

	public void AimingSensitivityUp(){
		// The bound is checked before adding, so stepping up stops once the value reaches about 2.
		if(Account.instance.AimingSensitivity < 2f){
			Account.instance.AimingSensitivity += 0.1f;
		}

		UpdateSettingsLabels();
		Account.instance.Save();
	}

	public void AimingSensitivityDown(){
		// Stepping down stops once the value is at or below 0.1, so about 0.1 is the lowest
		// setting.
		if(Account.instance.AimingSensitivity > 0.1f){
			Account.instance.AimingSensitivity -= 0.1f;
		}

		UpdateSettingsLabels();
		Account.instance.Save();
	}
}
