using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        public float MinimumX = -90f;
        public float MaximumX = 90f;

        private Quaternion m_CharacterTargetRot;
        private Quaternion m_CameraTargetRot;

        public void Init(Transform character, Transform camera)
        {
            m_CharacterTargetRot = character.localRotation;
            m_CameraTargetRot = camera.localRotation;
        }

        public void LookRotation(Transform character, Transform camera)
        {
            // The settings menu's aiming sensitivity; the TestRoom scene has no Account
            float sensitivity = Account.instance == null ? 1f : Account.instance.AimingSensitivity;
            float yRot = Input.GetAxis("Mouse X") * XSensitivity * sensitivity;
            float xRot = Input.GetAxis("Mouse Y") * YSensitivity * sensitivity;

            m_CharacterTargetRot *= Quaternion.Euler(0f, yRot, 0f);
            m_CameraTargetRot *= Quaternion.Euler(-xRot, 0f, 0f);
            m_CameraTargetRot = ClampRotationAroundXAxis(m_CameraTargetRot);

            character.localRotation = m_CharacterTargetRot;
            camera.localRotation = m_CameraTargetRot;
        }

        // Takes over a rotation set from outside, so the next look does not turn it back
        public void AdjustRotation(Quaternion newRot, Vector3 cameraRotation)
        {
            m_CharacterTargetRot = newRot;
            m_CameraTargetRot = Quaternion.Euler(cameraRotation);
        }

        public void ForceRotation(Vector3 newRot)
        {
            m_CharacterTargetRot = Quaternion.Euler(newRot);
        }

        // Keeps the pitch between MinimumX and MaximumX
        private Quaternion ClampRotationAroundXAxis(Quaternion q)
        {
            q.x /= q.w;
            q.y /= q.w;
            q.z /= q.w;
            q.w = 1.0f;

            float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.x);
            angleX = Mathf.Clamp(angleX, MinimumX, MaximumX);
            q.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleX);

            return q;
        }
    }
}
