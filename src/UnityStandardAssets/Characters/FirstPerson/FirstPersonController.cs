/*
 * First-person movement driven by an on-screen Joystick. Update rotates the view and detects
 * landing and walking off edges by comparing grounded state with the previous frame. FixedUpdate
 * reads input and builds a move relative to the body's facing, zeroed until the game starts. It
 * then runs a hold-forward jump over jumpable cover, applies gravity or a downward stick force,
 * and moves the CharacterController. Finally it advances the footstep cycle and passes the raw
 * input to the player's animation. Start takes the camera from the first Player found in the
 * scene.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [RequireComponent(typeof (CharacterController))]
    [RequireComponent(typeof (AudioSource))]
    public class FirstPersonController : MonoBehaviour
    {
        /// <summary>
        /// Only read in this class: it picks walk or run speed in GetInput and the step-cycle scale
        /// in ProgressStepCycle.
        /// </summary>
        [SerializeField] private bool m_IsWalking;
        [SerializeField] private float m_WalkSpeed;
        [SerializeField] private float m_RunSpeed;
        /// <summary>
        /// Scales how much input speed adds to the step cycle while running; walking always uses 1.
        /// </summary>
        [SerializeField] [Range(0f, 1f)] private float m_RunstepLenghten;
        [SerializeField] private float m_JumpSpeed;
        [SerializeField] private float m_StickToGroundForce;
        [SerializeField] private float m_GravityMultiplier;
        [SerializeField] private MouseLook m_MouseLook;
        [SerializeField] private bool m_UseFovKick;
        [SerializeField] private FOVKick m_FovKick = new FOVKick();
        [SerializeField] private bool m_UseHeadBob;
        [SerializeField] private CurveControlledBob m_HeadBob = new CurveControlledBob();
        [SerializeField] private LerpControlledBob m_JumpBob = new LerpControlledBob();
        [SerializeField] private float m_StepInterval;
        [SerializeField] private AudioClip[] m_FootstepSounds;    // an array of footstep sounds that will be randomly selected from.
        [SerializeField] private AudioClip m_JumpSound;           // the sound played when character leaves the ground.
        [SerializeField] private AudioClip m_LandSound;           // the sound played when character touches back on ground.

        private Camera m_Camera;
        private bool m_Jump;
        private float m_YRotation;
        private Vector2 m_Input;
        private Vector3 m_MoveDir = Vector3.zero;
        private CharacterController m_CharacterController;
        private CollisionFlags m_CollisionFlags;
        private bool m_PreviouslyGrounded;
        private Vector3 m_OriginalCameraPosition;
        private float m_StepCycle;
        private float m_NextStep;
        private bool m_Jumping;
        private AudioSource m_AudioSource;

		public Animator animator;
		[NonSerialized] public bool isMoving;
		private float m_TurnAmount;
	 	private float m_ForwardAmount;
		private bool inCover;
        private Player player;

        public float jumpTimer;
        private bool goingToJump;

        public CharacterCamera characterCamera;
        public Joystick joyStick;

        // Use this for initialization
        private void Start()
        {
            m_CharacterController = GetComponent<CharacterController>();
            // Start needs a Player in the scene; without one, reading mainCam on the next line
            // throws.
            player = FindObjectOfType(typeof(Player)) as Player;
            m_Camera = player.mainCam;
            m_OriginalCameraPosition = m_Camera.transform.localPosition;
            m_FovKick.Setup(m_Camera);
            m_HeadBob.Setup(m_Camera, m_StepInterval);
            m_StepCycle = 0f;
            // 0 / 2 is 0, so the first footstep can play as soon as the cycle goes above zero.
            m_NextStep = m_StepCycle/2f;
            m_Jumping = false;
            m_AudioSource = GetComponent<AudioSource>();
			m_MouseLook.Init(transform , m_Camera.transform);
        }


        // Update is called once per frame
        private void Update()
        {
            RotateView();

            // Grounded now but not last frame means a landing: vertical speed is cleared and the
            // jump flag drops.
            if (!m_PreviouslyGrounded && m_CharacterController.isGrounded)
            {
                StartCoroutine(m_JumpBob.DoBobCycle());
                PlayLandingSound();
                m_MoveDir.y = 0f;
                m_Jumping = false;
            }
			// Left the ground without jumping, as when walking off an edge, so the fall starts
			// from zero instead of the stick-to-ground force.
			if (!m_CharacterController.isGrounded && !m_Jumping && m_PreviouslyGrounded)
            {
                m_MoveDir.y = 0f;
            }

            // Stored last so the next Update compares against this frame.
            m_PreviouslyGrounded = m_CharacterController.isGrounded;
        }

		/// <summary>
		/// FixedUpdate rebuilds x and z from input on the next step, so the lasting effect is
		/// clearing vertical speed.
		/// </summary>
		public void ForceQuitMovement(){
			m_MoveDir = Vector3.zero;
		}


        private void PlayLandingSound()
        {
            m_AudioSource.clip = m_LandSound;
            m_AudioSource.Play();
            // Pushes the next footstep half a cycle unit ahead, so it does not play on the same
            // step as the landing sound.
            m_NextStep = m_StepCycle + .5f;
        }


		private void UpdateAnimator(Vector3 desiredMove){
			// The animation gets the raw input, x as strafe and y as forward, not the speed-scaled
			// world move.
			Vector3 move = new Vector3 (m_Input.x, 0, m_Input.y);
			GameManager.instance.player.animationCharacter.SetWalking (move);
		}

		//Receives call from gamemanager to set animation cover / break cover
		public void CoverLogic(Player.PlayerState state){
			if(state == Player.PlayerState.Normal){
				inCover = false;
			}else if (state == Player.PlayerState.InCover){
				inCover = true;
			}else if (state == Player.PlayerState.FiringInCover){
				inCover = true;
			}
		}

        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            float speed;
            GetInput(out speed);
            // always move along the camera forward as it is the direction that it being aimed at
            Vector3 desiredMove = transform.forward*m_Input.y + transform.right*m_Input.x;

            if(!GameManager.instance.GameStarted) {
                desiredMove = Vector3.zero;
            }

            // Only x and z come from input; y is owned by the gravity and jump logic below.
            m_MoveDir.x = desiredMove.x*speed;
            m_MoveDir.z = desiredMove.z*speed;


            // Each axis is checked on its own against 0.1. At speed 5, an input of 0.01 gives
            // 0.05, which counts as not moving.
            if (Mathf.Abs(m_MoveDir.x) > .1f || Mathf.Abs(m_MoveDir.z) > .1f)
            {
                isMoving = true;
            }
            else
            {
                isMoving = false;

            }

            //Jumping over covers
            if(player.playerState != Player.PlayerState.Normal && CoverManager.instance.currentCover.Jumpable){
                if(goingToJump){
                    if(m_Input.y < 0.85f) goingToJump = false;
                    else if(jumpTimer + .5f <= Time.time) {
                        //Jump
                        CoverManager.instance.JumpCover();
                        goingToJump = false;
                    }
                }else{
                    if(m_Input.y >= 0.85f) {
                        jumpTimer = Time.time;
                        goingToJump = true;
                    }
                }
            }

            if (m_CharacterController.isGrounded)
            {
                // A steady downward speed while grounded keeps the controller pressed against the
                // ground.
                m_MoveDir.y = -m_StickToGroundForce;
                // A queued jump only takes effect on a grounded step; in the air it stays pending.
                if (m_Jump)
                {
                    m_MoveDir.y = m_JumpSpeed;
                    PlayJumpSound();
                    m_Jump = false;
                    m_Jumping = true;
                }
            }
            else
            {
                // Gravity builds up every airborne step. With gravity −9.81, a multiplier of 2 and
                // a 0.02 s step, vertical speed drops by about 0.39 each step.
                m_MoveDir += Physics.gravity*m_GravityMultiplier*Time.fixedDeltaTime;
            }
            // Move takes a displacement, so velocity is scaled by the step. The returned flags are
            // kept for OnControllerColliderHit.
            m_CollisionFlags = m_CharacterController.Move(m_MoveDir*Time.fixedDeltaTime);

            ProgressStepCycle(speed);
            UpdateAnimator(desiredMove);
        }


        private void PlayJumpSound()
        {
            m_AudioSource.clip = m_JumpSound;
            m_AudioSource.Play();
        }


        private void ProgressStepCycle(float speed)
        {
            // The cycle advances by real speed plus input speed. Walking at velocity 5 with speed
            // 5 and a 0.02 s step adds 0.2 per step, so a step interval of 5 gives one footstep
            // every 25 steps (0.5 s).
            if (m_CharacterController.velocity.sqrMagnitude > 0 && (m_Input.x != 0 || m_Input.y != 0))
            {
                m_StepCycle += (m_CharacterController.velocity.magnitude + (speed*(m_IsWalking ? 1f : m_RunstepLenghten)))*
                             Time.fixedDeltaTime;
            }

            if (!(m_StepCycle > m_NextStep))
            {
                return;
            }

            // The threshold moves one interval past the current cycle, not past the old threshold.
            m_NextStep = m_StepCycle + m_StepInterval;

            PlayFootStepAudio();
        }


        private void PlayFootStepAudio()
        {
            if (!m_CharacterController.isGrounded)
            {
                return;
            }
            // pick & play a random footstep sound from the array,
            // excluding sound at index 0
			int n = Random.Range(1, m_FootstepSounds.Length);
            m_AudioSource.clip = m_FootstepSounds[n];
            m_AudioSource.PlayOneShot(m_AudioSource.clip);
            // move picked sound to index 0 so it's not picked next time
            m_FootstepSounds[n] = m_FootstepSounds[0];
            m_FootstepSounds[0] = m_AudioSource.clip;
        }

        private void GetInput(out float speed)
        {
            // Read input
            float horizontal, vertical;
            // The joystick reports its knob offset divided by its movement range, giving roughly
            // −1 to 1 per axis.
            joyStick.GetAxis(out horizontal, out vertical);
            bool waswalking = m_IsWalking;

            // Speed is picked before the input is normalized and does not depend on how far the
            // stick is pushed.
            speed = m_IsWalking ? m_WalkSpeed : m_RunSpeed;
            m_Input = new Vector2(horizontal, vertical);

            // normalize input if it exceeds 1 in combined length:
            if (m_Input.sqrMagnitude > 1)
            {
                m_Input.Normalize();
            }

            // handle speed change to give an fov kick
            // only if the player is going to a run, is running and the fovkick is to be used
            if (m_IsWalking != waswalking && m_UseFovKick && m_CharacterController.velocity.sqrMagnitude > 0)
            {
                StopAllCoroutines();
                StartCoroutine(!m_IsWalking ? m_FovKick.FOVKickUp() : m_FovKick.FOVKickDown());
            }
        }


        private void RotateView()
        {
            // Look rotation is frozen until the game has started, matching the zeroed movement in
            // FixedUpdate.
            if(GameManager.instance.GameStarted)
                m_MouseLook.LookRotation (transform, m_Camera.transform);
        }

		public void AdjustRotation(Quaternion newRot, Vector3 cameraRotation){
			m_MouseLook.AdjustRotation (newRot, cameraRotation);
		}

		public void ForceRotation(Vector3 newRot){
			m_MouseLook.ForceRotation (newRot);
		}


        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            Rigidbody body = hit.collider.attachedRigidbody;
            //dont move the rigidbody if the character is on top of it
            if (m_CollisionFlags == CollisionFlags.Below)
            {
                return;
            }

            if (body == null || body.isKinematic)
            {
                return;
            }
            // The impulse is a tenth of the controller's velocity, applied at the contact point;
            // moving at 4 units per second gives 0.4.
            body.AddForceAtPosition(m_CharacterController.velocity*0.1f, hit.point, ForceMode.Impulse);
        }
    }
}
