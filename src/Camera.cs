using Microsoft.Xna.Framework;

namespace quaroro
{
    /// <summary>
    /// Base camera: looks from m_vEye at m_vTarget, with Z up, and keeps the view matrix in
    /// m_Camera.
    /// </summary>
    public class Camera
    {
        protected Game m_Game;
        protected Vector3 m_vEye;
        protected Vector3 m_vTarget;
        protected Matrix m_Camera = Matrix.Identity;

        public Camera(Game game)
        {
            m_Game = game;
        }

        public Matrix CameraMatrix
        {
            get { return m_Camera; }
        }

        public virtual void Update(float fDeltaTime)
        {
            m_Camera = Matrix.CreateLookAt(m_vEye, m_vTarget, Vector3.UnitZ);
        }
    }
}
