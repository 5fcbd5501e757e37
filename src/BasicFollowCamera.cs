/*
 * Keeps a view matrix trained on a game object: each Update passes the target's position and up
 * vector to TrackTarget, which places the eye behind and above it, builds a perpendicular basis
 * and stores the look-at matrix in m_Camera.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace quaroro
{
    public class BasicFollowCamera : Camera
    {
        private GameObject m_Target;

        private Vector3 m_vLeft;
        private Vector3 m_vUp;
        private Vector3 m_vForward = Vector3.Zero;

        // Offset values
        private float fHorizontalFollowDistance = 6.0f;
        private float fVerticalFollowDistance = 10.0f;

        public BasicFollowCamera(Game game, GameObject target)
            : base(game)
        {
            m_Target = target;
            m_vTarget = target.Position;
        }

        public GameObject Target
        {
            get { return m_Target; }
            set { m_Target = value; }
        }

        public void TrackTarget(Vector3 targPos, Vector3 targUp, Vector3 targForward)
        {
            targForward = new Vector3(1.0f, 1.0f, 0);
                
            // Position of camera
            m_vEye = targPos - targForward * fHorizontalFollowDistance + targUp * fVerticalFollowDistance;

            m_vForward = targPos - m_vEye;
            m_vForward.Normalize();

            m_vLeft = Vector3.Cross(targUp, m_vForward);
            m_vLeft.Normalize();

            // Recomputing up as perpendicular to the view direction gives CreateLookAt a true
            // orthogonal up vector.
            m_vUp = Vector3.Cross(m_vForward, m_vLeft);
            m_vUp.Normalize();

            m_Camera = Matrix.CreateLookAt(m_vEye, targPos, m_vUp);
        }

        public override void Update(float fDeltaTime)
        {
            // m_Target must be non-null here, since Target and SetTarget accept any value.
            TrackTarget(m_Target.Position, m_Target.Up, m_Target.Forward);
        }

        public void SetTarget(GameObject g)
        {
            m_Target = g;
        }
    }
}
