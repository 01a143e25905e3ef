using UnityEngine;

public class Waypoint : MonoBehaviour
{
	// which radar shows the enemy spawned here
	public int radarLevel;
}
