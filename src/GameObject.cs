using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro
{
    /// <summary>
    /// Base of every object in the world. The world is Z-up on the ground plane z = 0, and models
    /// face +Y. The model named by m_ModelName is loaded when the object is spawned (Load), and
    /// again on the next update after LoadLater.
    /// </summary>
    public class GameObject
    {
        protected Game m_Game;
        protected Timer m_Timer = new Timer();
        protected string m_ModelName;
        protected Model m_Model;

        protected Vector3 m_vPos;
        protected Vector3 m_vDestination;
        protected Vector3 m_vForward = Vector3.UnitY;
        protected Vector3 m_vUp = Vector3.UnitZ;
        protected Quaternion m_Rotation = Quaternion.Identity;
        protected float m_fSpeed;
        protected float fBaseSpeed;
        protected float m_fScale = 1.0f;

        public eDrawOrder m_DrawOrder;
        protected bool bBouncing;
        protected bool bOnWayUp;

        /// <summary>
        /// The model's bounding sphere, scaled and placed at the position.
        /// </summary>
        public BoundingSphere m_WorldBounds;
        private BoundingSphere m_ModelBounds;
        private bool m_bLoadLater;

        public GameObject(Game game)
        {
            m_Game = game;
        }

        #region Properties

        public Vector3 Position
        {
            get { return m_vPos; }
            set { m_vPos = value; UpdateBounds(); }
        }

        public Vector3 Destination
        {
            get { return m_vDestination; }
            set { m_vDestination = value; }
        }

        public float Speed
        {
            get { return m_fSpeed; }
            set { m_fSpeed = value; }
        }

        public float BaseSpeed
        {
            get { return fBaseSpeed; }
        }

        public float Scale
        {
            get { return m_fScale; }
            set { m_fScale = value; UpdateBounds(); }
        }

        /// <summary>
        /// Setting the forward direction turns the object to face it.
        /// </summary>
        public Vector3 Forward
        {
            get { return m_vForward; }
            set { CalcRotation(value); }
        }

        public Vector3 Up
        {
            get { return m_vUp; }
        }

        public Quaternion Rotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; }
        }

        public BoundingSphere WorldBounds
        {
            get { return m_WorldBounds; }
        }

        public string ModelName
        {
            get { return m_ModelName; }
        }

        #endregion

        #region Update and Draw

        public virtual void Update(float fDeltaTime)
        {
            m_Timer.Update(fDeltaTime);
            if (m_bLoadLater)
            {
                Load();
            }
            UpdateBounds();
        }

        /// <summary>
        /// Draws the model with world = scale x rotation x position. A SpriteBatch may have run
        /// before, so the states a 3D draw needs are set first.
        /// </summary>
        public virtual void Draw(float fDeltaTime)
        {
            if (m_Model == null)
            {
                return;
            }

            GraphicsDevice device = Singleton<GraphicsManager>.Get().GraphicsDevice;
            device.DepthStencilState = DepthStencilState.Default;
            device.BlendState = BlendState.Opaque;
            device.RasterizerState = RasterizerState.CullNone;

            Matrix world = Matrix.CreateScale(m_fScale) * Matrix.CreateFromQuaternion(m_Rotation) * Matrix.CreateTranslation(m_vPos);
            Matrix[] transforms = new Matrix[m_Model.Bones.Count];
            m_Model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in m_Model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = transforms[mesh.ParentBone.Index] * world;
                    effect.View = Singleton<GameState>.Get().CameraMatrix;
                    effect.Projection = Singleton<GraphicsManager>.Get().Projection;
                }
                mesh.Draw();
            }
        }

        #endregion

        #region Model

        /// <summary>
        /// Loads the model named by m_ModelName and takes its bounds. Objects without a model, such
        /// as walls, keep empty bounds.
        /// </summary>
        public void Load()
        {
            m_bLoadLater = false;
            if (m_ModelName == null)
            {
                return;
            }

            m_Model = m_Game.Content.Load<Model>(m_ModelName);
            m_ModelBounds = m_Model.Meshes[0].BoundingSphere;
            foreach (ModelMesh mesh in m_Model.Meshes)
            {
                m_ModelBounds = BoundingSphere.CreateMerged(m_ModelBounds, mesh.BoundingSphere);
            }
            UpdateBounds();
        }

        /// <summary>
        /// Swaps the model on the next update, after m_ModelName has changed.
        /// </summary>
        public void LoadLater()
        {
            m_bLoadLater = true;
        }

        private void UpdateBounds()
        {
            m_WorldBounds.Center = m_vPos + m_ModelBounds.Center * m_fScale;
            m_WorldBounds.Radius = m_ModelBounds.Radius * m_fScale;
        }

        #endregion

        #region Movement

        /// <summary>
        /// Moves toward the destination over the ground at Speed units a second and stops exactly
        /// on it. Height is left to the bounce.
        /// </summary>
        public void LerpToDestination(float fDeltaTime)
        {
            Vector2 vDiff = new Vector2(m_vDestination.X - m_vPos.X, m_vDestination.Y - m_vPos.Y);
            float fDistance = vDiff.Length();
            float fStep = m_fSpeed * fDeltaTime;
            if (fDistance <= fStep)
            {
                m_vPos.X = m_vDestination.X;
                m_vPos.Y = m_vDestination.Y;
            }
            else
            {
                vDiff *= fStep / fDistance;
                m_vPos.X += vDiff.X;
                m_vPos.Y += vDiff.Y;
            }
            UpdateBounds();
        }

        /// <summary>
        /// Turns the object about Z to face the direction given on the ground plane.
        /// </summary>
        public void CalcRotation(Vector3 vDir)
        {
            vDir.Z = 0;
            if (vDir.LengthSquared() < 0.000001f)
            {
                return;
            }
            vDir.Normalize();
            // Turning +Y by the angle about Z gives (-sin, cos), the direction to face.
            float fAngle = (float)Math.Atan2(-vDir.X, vDir.Y);
            m_Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, fAngle);
            m_vForward = vDir;
        }

        /// <summary>
        /// Places the object at the point and stops it there.
        /// </summary>
        public void MoveTo(Vector3 vPos)
        {
            m_vDestination = vPos;
            Position = vPos;
        }

        public void MoveBy(float fX, float fY, float fZ)
        {
            Position = m_vPos + new Vector3(fX, fY, fZ);
        }

        /// <summary>
        /// Moves Z toward z. Reaching the top turns the bounce down; reaching the bottom ends it.
        /// </summary>
        public void BounceToZCoordinate(float fZ, float fDeltaTime, float fSpeed)
        {
            float fStep = fSpeed * fDeltaTime;
            if (Math.Abs(fZ - m_vPos.Z) <= fStep)
            {
                m_vPos.Z = fZ;
                if (bOnWayUp)
                {
                    bOnWayUp = false;
                }
                else
                {
                    bBouncing = false;
                }
            }
            else
            {
                m_vPos.Z += Math.Sign(fZ - m_vPos.Z) * fStep;
            }
            UpdateBounds();
        }

        #endregion
    }
}
