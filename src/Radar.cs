/*
 * Draws enemy blips and an exit marker on a minimap around the player. SetEnemy takes the next
 * image from blipPool in order and returns its index, which EnemyKilled later uses to darken that
 * blip. ResetRadar hides every pooled image and starts again from slot 0. On each FixedUpdate
 * while the game is running, UpdateRadar turns the radar with the player's yaw and places each
 * marker along its flat XZ direction from the player.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
	public class Blip
	{
		public Transform target;
		public Image image;
		public RectTransform cone;
		public Image blipAlive;
		public Image blipDeath;
	}

	public RectTransform thisRadar;
	public List<Blip> Blips = new List<Blip>();
	public List<Image> blipPool = new List<Image>();
	/// <summary>
	/// The next free blipPool slot. It always equals Blips.Count, so an index returned by SetEnemy
	/// is also that blip's position in Blips.
	/// </summary>
	private int index = 0; 

	public Image Exit;

	public bool rotateWithPlayer;
	
	public AnimationCurve radarDistance;
	private Transform player;

	private float Radius = 100;
	public float Zoom = 250;

	public void SetRadar()
	{
		// Radius becomes half the radar's width, and markers are kept within half of that.
		Radius = thisRadar.sizeDelta.x / 2;
	}

	public void ResetRadar()
	{
		Blips.Clear();
		index = 0;

		foreach(Image img in blipPool)
		{
			img.gameObject.SetActive(false);
		}
	}

	public void SetEnemy(Transform enemy,out int _index)
	{
		Blip b = new Blip();
		b.target = enemy;
		b.image = blipPool[index];
		b.image.gameObject.SetActive(true);
		b.cone = b.image.transform.GetChild(0).GetComponent<RectTransform>();
		ResetBlip(b);

		_index = index;
		++index;

		Blips.Add(b);
	}

	public void EnemyKilled(int _index)
	{
		Blips[_index].cone.gameObject.SetActive(false);
		Blips[_index].image.color = Color.black;
	}

	public void ResetBlip(Blip blip)
	{
		blip.cone.gameObject.SetActive(true);
		blip.image.color = Color.white;
	}

	void FixedUpdate()
	{
		if(GameManager.instance == null || !GameManager.instance.GameStarted)
			return;
		
		if(!gameObject.activeSelf)
			return;

		UpdateRadar();
	}

	public void UpdateRadar()
	{
		if(player == null)
		{
			player = GameManager.instance.player.transform;
		}

		transform.localEulerAngles = new Vector3(0,0,player.localEulerAngles.y);

		for(int i = 0 ; i < Blips.Count ; i++)
		{
			Blip blip = Blips[i];

			blip.image.transform.localEulerAngles = new Vector3(0,0,-blip.target.eulerAngles.y);
			Vector2 playerPos = new Vector2(player.position.x,player.position.z);
			Vector2 targetPos = new Vector2(blip.target.position.x,blip.target.position.z);
			
			Vector3 dir = targetPos - playerPos;
			float dist = dir.magnitude / Zoom;
			dir.Normalize();

			// Distance is divided by Zoom and then clamped to Radius/2. Example: 5000 units with
			// Zoom 250 gives 20; with Radius 100, a 20000-unit distance gives 80, which is clamped
			// to 50.
			dir *= dist > (Radius / 2) ? (Radius / 2) : dist;
			
			blip.image.transform.localPosition = dir;
		}
		if(LevelManager.instance != null)
			if(LevelManager.instance.currentRoom != null)
				if(LevelManager.instance.currentRoom.currentVariation != null)
				{
					Transform target = LevelManager.instance.currentRoom.currentVariation.Exit;
					Vector2 playerPos = new Vector2(player.position.x,player.position.z);
					Vector2 targetPos = new Vector2(target.position.x,target.position.z);
					
					Vector3 dir = targetPos - playerPos;
					float dist = dir.magnitude / Zoom;
					dir.Normalize();
					
					dir *= dist > (Radius / 2) ? (Radius / 2) : dist;
					
					Exit.transform.localPosition = dir;
				}


	}


}
