using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro;
using quaroro.Patterns;

namespace quaroro.Objects
{
    /// <summary>
    /// The direction to the player is fixed once, in Init. After that the projectile flies straight
    /// and does not track the player.
    /// </summary>
    public class EnemyProjectile : GameObject
    {
        protected Vector3 path; //Used for projectile direction
        /// <summary>
        /// Read-only outside this class hierarchy.
        /// </summary>
        public int Damage { get { return damage; } }
        protected int damage = 3;
        public EnemyProjectile(Game game)
            : base(game)
        {
            m_ModelName = "Projectiles/Sphere";
            Scale = .25f;
            m_fSpeed = 4; //Projectile speed
            damage = 3;
        }

        public virtual void Init()
        {
            path = Singleton<GameState>.Get().Player.Position - m_vPos; //Projectile generates a path to the player on spawn
            path.Normalize();

            // The destination starts at the spawn point. Each Update then moves it one unit
            // further along path after lerping, so the projectile chases a point that keeps moving
            // ahead.
            m_vDestination = m_vPos;
        }

        public override void Update(float fDeltaTime)
        {
            //Updates the projectile
            base.Update(fDeltaTime);
            LerpToDestination(fDeltaTime);

            //Destination set to the new position
            m_vDestination += path;
        }
    }

    /// <summary>
    /// Smaller, faster projectile fired by the boss
    /// </summary>
    class BossProjectile : EnemyProjectile
    {
        /// <summary>
        /// Smaller and five times faster than the base projectile.
        /// </summary>
        public BossProjectile(Game game, int damage)
            : base(game)
        {
            m_ModelName = "Projectiles/Sphere";
            Scale = .15f;
            m_fSpeed = 20; //Projectile speed
            this.damage = damage;
        }

        public override void Init()
        {
            path = Singleton<GameState>.Get().Player.Position - m_vPos; //Projectile generates a path to the player on spawn
            path.Normalize();

            m_vDestination = m_vPos;
        }
    }
}
