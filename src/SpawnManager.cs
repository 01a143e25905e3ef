/*
 * Creates a copy of the first prefab in EnemiesPool at the world origin with no rotation and
 * returns it through the out parameter.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour 
{
	public static SpawnManager instance;

	public List<Transform> EnemiesPool = new List<Transform>();

	public void Init()
	{
		instance = this;
	}

	public void SpawnEnemy(out Transform enemy)
	{
		enemy = Instantiate(EnemiesPool[0],Vector3.zero,Quaternion.identity) as Transform;
	}

}
