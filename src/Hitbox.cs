/*
 * Keeps a UI rectangle over a target's screen position while the player is within 15 units of that
 * target. Visibility is switched by activating or deactivating the whole game object. SetTarget
 * must be called before UpdateTarget does anything.
 */
using UnityEngine;

public class Hitbox : MonoBehaviour
{
    public Transform target;

    private Enemy myEnemy;
    private float diff;
    private RectTransform thisRect;
    private float falloff = 15f;

    void OnEnable() {
        // The RectTransform is fetched on enable, so it is ready before UpdateTarget is first
        // called while the object is active.
        thisRect = GetComponent<RectTransform>();
    }

    public void SetTarget(Transform tar){
        target = tar;
        myEnemy = target.GetComponent<Enemy>();
    }

    public void UpdateTarget(){
        if (target == null) return;
        float sqrDis = (GameManager.instance.player.transform.position - target.position).sqrMagnitude;

        // Squared distance is compared with 225 (15²). When the player is farther away the
        // rectangle is not moved and keeps its last screen position.
        if (sqrDis > falloff*falloff) {
            return;
        }
        var screenPoint = Camera.main.WorldToScreenPoint(target.position);
        thisRect.position = screenPoint;

        Debug.Log(sqrDis);
        Debug.Log(diff);
    }

    public void SetInvisible(){
        gameObject.SetActive(false);
    }

    public void SetVisible(){
        gameObject.SetActive(true);
    }


}
