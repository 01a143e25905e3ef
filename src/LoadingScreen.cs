using UnityEngine;
using System;
using System.Collections;

public class LoadingScreen : MonoBehaviour 
{
	public static LoadingScreen Instance;

	public float LoadTime = 1.5f;

	void Awake()
	{
		Instance = this;
	}

	// shows the loading screen for LoadTime, then runs callback
	public void LoadFake(Action callback)
	{
		StartCoroutine(fakeLoad(callback));
	}

	IEnumerator fakeLoad(Action callback)
	{
		Menu_Manager.instance.LoadingScreen.SetActive(true);
		// realtime, the game is paused while loading
		yield return new WaitForSecondsRealtime(LoadTime);
		Menu_Manager.instance.LoadingScreen.SetActive(false);
		callback();
	}
}
