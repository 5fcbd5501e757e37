/*
 * Holds a wall as an axis-aligned box and a plane through three points, with an active flag
 * callers can toggle; the two constructors differ only in whether that flag defaults to true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace quaroro.Objects
{
    public class Wall : GameObject
    {
        BoundingBox m_Wall;
        Plane m_Plane;
        bool m_Active;
        public BoundingBox Bounds
        {
            get { return m_Wall; }
        }

        public Plane wallPlane
        {
            get { return m_Plane; }
        }

        public bool Active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }

        public Wall(Game game, BoundingBox bounds, Vector3 a, Vector3 b, Vector3 c)
            : base(game)
        {
            m_Wall = bounds;
            // The order of a, b and c sets which side the plane's normal faces.
            m_Plane = new Plane(a, b, c);
            // Walls built without an explicit flag start active.
            m_Active = true;
        }

        public Wall(Game game, BoundingBox bounds, Vector3 a, Vector3 b, Vector3 c, bool active)
            : base(game)
        {
            m_Wall = bounds;
            m_Plane = new Plane(a, b, c);
            m_Active = active;
        }
    }
}
