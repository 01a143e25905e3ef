// Stand-in for Unity's Standard Assets FOVKick, CurveControlledBob and LerpControlledBob:
// only the members FirstPersonController calls.
using System;
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    [Serializable]
    public class FOVKick
    {
        public float FOVIncrease = 3f;
        public float TimeToIncrease = 1f;
        public float TimeToDecrease = 1f;
        private Camera m_Camera;
        private float m_OriginalFov;

        public void Setup(Camera camera)
        {
            m_Camera = camera;
            m_OriginalFov = camera.fieldOfView;
        }

        public IEnumerator FOVKickUp()
        {
            float t = 0f;
            while (t < TimeToIncrease)
            {
                t += Time.deltaTime;
                // Rises linearly in this stub; the real FOVKick shapes the rise with its
                // IncreaseCurve.
                m_Camera.fieldOfView = m_OriginalFov + Math.Min(t / TimeToIncrease, 1f) * FOVIncrease;
                yield return null;
            }
        }

        public IEnumerator FOVKickDown()
        {
            float start = m_Camera.fieldOfView;
            float t = 0f;
            while (t < TimeToDecrease)
            {
                t += Time.deltaTime;
                m_Camera.fieldOfView = start + Math.Min(t / TimeToDecrease, 1f) * (m_OriginalFov - start);
                yield return null;
            }
        }
    }

    [Serializable]
    public class CurveControlledBob
    {
        private Camera m_Camera;
        private float m_BobBaseInterval;

        /// <summary>
        /// Only stores its arguments in this stub; the real class also computes head-bob offsets in
        /// DoHeadBob.
        /// </summary>
        public void Setup(Camera camera, float bobBaseInterval)
        {
            m_Camera = camera;
            m_BobBaseInterval = bobBaseInterval;
        }
    }

    [Serializable]
    public class LerpControlledBob
    {
        public float BobDuration = 0.2f;
        public float BobAmount = 0.1f;
        private float m_Offset = 0f;

        public IEnumerator DoBobCycle()
        {
            float t = 0f;
            while (t < BobDuration)
            {
                t += Time.deltaTime;
                m_Offset = Math.Min(t / BobDuration, 1f) * BobAmount;
                yield return null;
            }
            t = 0f;
            while (t < BobDuration)
            {
                t += Time.deltaTime;
                m_Offset = (1f - Math.Min(t / BobDuration, 1f)) * BobAmount;
                yield return null;
            }
            m_Offset = 0f;
        }
    }
}
