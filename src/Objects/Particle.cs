/*
 * A projectile, drawn with a sphere model by default, whose behavior depends on the name passed to
 * SetName. SetName must run before the first Update, because Update compares that name. A bomb
 * never moves: it explodes 1.5 seconds after being named and despawns 1.3 seconds later, both
 * through timers. A minion projectile keeps flying past each destination and damages any enemy it
 * touches. Any other named particle despawns when it reaches its destination.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro.Objects
{
    public class Particle : GameObject
    {
        private String name;
        public Player player;
        /// <summary>
        /// Start point of a minion projectile's flight, used to keep its heading once it arrives.
        /// </summary>
        public Vector3 origin;

        public Particle(Game game)
            : base(game)
        {
            m_ModelName = "Models/Sphere";
            Scale = 0.1f;
        }

        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);

            if (!name.Equals("Bomb"))
            {
                LerpToDestination(fDeltaTime);

                if (name.Equals("Minion Projectile"))
                {
                    foreach (Enemy enemy in Singleton<GameState>.Get().Enemies)
                    {
                        if (enemy.WorldBounds.Intersects(this.WorldBounds))
                        {
                            // Every enemy overlapping this particle in this frame takes 10 damage.
                            enemy.tookDamage(10);
                            Singleton<GameState>.Get().DespawnParticle(this);
                        }
                    }

                    // On arrival, Destination is pushed one unit further along the line from
                    // origin to Position, so the projectile never stops. For example, origin
                    // (0,0,0) and Position (3,0,4) give a direction of (0.6,0,0.8).
                    if (Position == Destination)
                    {
                        Vector3 direction = Position - origin;
                        direction.Normalize();
                        Destination += direction;
                    }
                }
                else if (Position == Destination)
                {
                    Singleton<GameState>.Get().DespawnParticle(this);
                }
            }
        }

        private void Explode()
        {
            player.Explosion(this.Position, this.Forward);
            // Despawn runs 1.3 seconds after the explosion.
            m_Timer.AddTimer("Despawn", 1.3f, Despawn, false);
        }

        private void Despawn()
        {
            Singleton<GameState>.Get().DespawnParticle(this);
        }

        public void SetName(String n)
        {
            this.name = n;

            if (name.Equals("Missile"))
            {
                m_ModelName = "Models/Fireball";
                Scale = 0.3f;
            }
            if (name.Equals("Bomb"))
            {
                m_ModelName = "Models/Bomb";
                Scale = 0.3f;
                m_Timer.AddTimer("Explode", 1.5f, Explode, false);
            }
            if (name.Equals("Bomb Explosion"))
            {
                m_ModelName = "Models/Bomb_Explosion";
            }
        }

        public String GetName()
        {
            return name;
        }
    }
}
