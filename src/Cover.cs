/*
 * Trigger volume that makes itself the current cover in CoverManager when a Player-tagged collider
 * enters while facing it, and removes itself when that collider leaves.
 */
using UnityEngine;

public class Cover : MonoBehaviour
{
    public bool Jumpable;

	void OnEnable()
	{
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		//Checks if there is something (a collider) crossing it
        if (other.CompareTag("Player"))
        {
            Transform p = other.gameObject.transform;
            Vector3 fwd = p.TransformDirection(Vector3.forward);
            Vector3 toOther = this.transform.position - p.position;
            // A positive dot product means the cover's position lies less than 90° from the
            // player's forward direction. Entering from behind therefore does not set the cover.
            float dot = Vector3.Dot(fwd, toOther);
            if (dot > 0)
            {
                CoverManager.instance.SetCover(this);
            }
        }
    }
	void OnTriggerExit(Collider other)
	{
        if (other.CompareTag("Player"))
        {
            CoverManager.instance.RemoveCover(this);
        }
	}
}
