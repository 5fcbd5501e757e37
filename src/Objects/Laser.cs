/*
 * A laser model scaled to 0.4 that asks GameState to despawn it 0.2 seconds after construction and
 * reports its length as twice its world-bounds radius.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro.Objects
{
    // A laser projectile
    public class Laser : GameObject
    {
        public Laser(Game game) : base(game)
        {
            m_ModelName = "Models/Laser";
            Scale = 0.4f;
            m_Timer.AddTimer("Despawn", 0.2f, Despawn, false);
        }

        private void Despawn()
        {
            Singleton<GameState>.Get().DespawnLaser(this);
        }

        public float GetLength()
        {
            // Length is the bounds' diameter; a radius of 1.5 gives 3.
            return WorldBounds.Radius * 2;
        }
    }
}
