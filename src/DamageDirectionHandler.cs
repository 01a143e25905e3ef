/*
 * Shows a fading on-screen marker for the side a hit came from. GetDamage sorts the source's
 * position relative to the player into forward, left, back or right, and SetDamageDirection
 * activates that marker and stamps its start time. Each FixedUpdate then lowers the alpha of every
 * active marker and hides it once the alpha reaches zero. Each of the four markers fades on its
 * own, so several can be visible at once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DamageDirectionHandler : MonoBehaviour
{
    /// <summary>
    /// One marker's state. isActive is what FixedUpdate checks before fading it, and startTime is
    /// the Time.time value its fade counts from.
    /// </summary>
    [Serializable]
    public class DamageDirection
    {
        public bool isActive;
        public Image image;
        public float startTime;
    }

    public DamageDirection damageForward;
    public DamageDirection damageLeft;
    public DamageDirection damageBack;
    public DamageDirection damageRight;

    void FixedUpdate()
    {
        if (damageForward.isActive)
        {
            directionLogic(damageForward);
        }
        if (damageLeft.isActive)
        {
            directionLogic(damageLeft);
        }
        if (damageBack.isActive)
        {
            directionLogic(damageBack);
        }
        if (damageRight.isActive)
        {
            directionLogic(damageRight);
        }
    }

    private void directionLogic(DamageDirection item)
    {
        // Alpha starts at 0.6 and drops by 0.5 per second. A marker set at time 10 has alpha 0.35
        // at 10.5 and reaches 0 at 11.2, which is 1.2 seconds after the hit.
        float alpha = 0.6f - (Time.time - item.startTime) / 2;

        if (alpha <= 0)
        {
            // Removal only deactivates the image and clears isActive. The colour is still written
            // below with the zero or negative alpha.
            RemoveDamageDirection(item);
        }

        item.image.color = new Color(item.image.color.r, item.image.color.g, item.image.color.b, alpha);
    }

    private void SetDamageDirection(DamageDirection item)
    {
        item.startTime = Time.time;
        item.image.gameObject.SetActive(true);
        item.isActive = true;
    }

    private void RemoveDamageDirection(DamageDirection item)
    {
        item.image.gameObject.SetActive(false);
        item.isActive = false;
    }

    private void ShowDamageDirection(Transform player, Transform source)
    {
        // This is the vector from the source to the player, in the player's local axes. A source
        // straight ahead gives a negative z.
        Vector3 relative = player.InverseTransformDirection(player.position-source.position);

        float angle = Vector3.Dot(Vector3.forward, relative);

        float distance = Vector3.Distance(source.position, player.position);

        // angle equals relative.z and is compared against half the distance. A source 10 units
        // straight ahead gives relative (0,0,-10) and angle -10, which is below -5, so it counts
        // as forward. A value exactly on a band edge, or x of 0 in the middle band, matches no
        // branch.
        if (angle < -distance/2)
        {
            SetDamageDirection(damageForward);
        }

        // In the middle band, a positive local x means the player lies to the source's right, so
        // the source is on the player's left.
        if (angle > -distance/2 && angle < distance/2 && relative.x > 0)
        {
            SetDamageDirection(damageLeft);
        }

        if (angle > distance/2)
        {
            SetDamageDirection(damageBack);
        }

        if (angle > -distance/2 && angle < distance/2 && relative.x < 0)
        {
            SetDamageDirection(damageRight);
        }
        
    }

    public void GetDamage(Transform player, Transform source)
    {
        ShowDamageDirection(player, source);
    }
}
