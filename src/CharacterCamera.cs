/*
 * Moves its own transform back toward a stored local position on each physics step while damping
 * an attached rigidbody's motion, and offers a coroutine that eases a separate camera transform to
 * a given local position and rotation. The return point is taken from the local position at enable
 * time. FixedUpdate steps toward it at a fixed speed and snaps straight back when it has drifted
 * more than 2 units. CameraAnimation saves the previous pose in lastPos and lastRot and raises
 * inAnimation for as long as the easing runs.
 */
using UnityEngine;
using System.Collections;

public class CharacterCamera : MonoBehaviour
{
	public Transform thisCamera;

	public CamState camState;

	public Transform NormalPoint;
	public Transform CoverPoint;


	bool inAnimation;

	Vector3 lastPos;
	Vector3 lastRot;

    Vector3 desiredPosition;

    bool inLerp;
    float startTime;
    float journeyLength;
    Vector3 startPos;

    Transform target;
    public Rigidbody myRigidbody;

    void OnEnable() {
        // Captured once per enable, so the transform is pulled back to wherever it sat locally
        // when the component was turned on.
        desiredPosition = transform.localPosition;

    }


    void FixedUpdate() {
        if (transform.localPosition != desiredPosition) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with a 0.02 s step
            // this moves at most 0.1 units per step (5 units per second).
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, desiredPosition, 5 * Time.deltaTime);

            // Velocity and angular velocity only decay while the transform is off target, losing
            // at most 2 units per second each second.
            myRigidbody.velocity = Vector3.MoveTowards(myRigidbody.velocity, Vector3.zero, 2 * Time.deltaTime);
            myRigidbody.angularVelocity = Vector3.MoveTowards(myRigidbody.angularVelocity, Vector3.zero, 2 * Time.deltaTime);

            // Compares squared lengths against 4 to avoid a square root. Beyond 2 units the
            // position is set outright, with local x forced to 0 and y and z taken from the
            // target.
            if ((transform.localPosition - desiredPosition).sqrMagnitude > 2.0f * 2.0f) {
                if (target == null) target = GameManager.instance.player.transform;
                transform.localPosition = new Vector3(0, desiredPosition.y, desiredPosition.z);
            }
        }
    }

	//Change desired cam position / rotation
	public void SwitchState(CamState toState){
	}

	IEnumerator CameraAnimation(Vector3 toPos, Vector3 toRot){
		inAnimation = true;

		lastPos = thisCamera.localPosition;
		lastRot = thisCamera.localEulerAngles;

		Vector3 startPos = thisCamera.localPosition;
		Vector3 endPos = toPos;

		float elapsedTime = 0f;

		Vector3 startRot = thisCamera.localEulerAngles;
		Vector3 endRot = toRot;

		const float speed = 0.2f;

		// The loop stops once within 0.1 units of the end, since 0.01 is that distance squared.
		while((thisCamera.localPosition - endPos).sqrMagnitude > .01f){
            // With speed 0.2 the factor sin(elapsed / 0.2 · π/2) goes from 0 to 1 over 0.2 s. At
            // 0.1 s it is sin(π/4) ≈ 0.707, so the motion starts fast and slows near the end.
            thisCamera.localPosition = Vector3.Lerp(startPos, endPos, Mathf.Sin((elapsedTime / speed) * Mathf.PI * .5f));

			// LerpAngle takes the short way around the circle, so going from 350° to 10° passes
			// through 0° instead of sweeping back 340°. Every axis uses the same factor as the
			// position.
			float angleX = Mathf.LerpAngle(startRot.x, endRot.x, Mathf.Sin((elapsedTime / speed) * Mathf.PI * .5f));
			float angleY = Mathf.LerpAngle(startRot.y, endRot.y, Mathf.Sin((elapsedTime / speed) * Mathf.PI * .5f));
			float angleZ = Mathf.LerpAngle(startRot.z, endRot.z, Mathf.Sin((elapsedTime / speed) * Mathf.PI * .5f));

			thisCamera.localEulerAngles = new Vector3(angleX,angleY, angleZ);

			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		inAnimation = false;
		yield return null;
	}

	void OnCollisionEnter(Collision col){
	}

	public enum CamState {
		Normal,
		Cover
	};
}
