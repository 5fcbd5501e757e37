/*
 * A ranged enemy that switches between idle and shooting by comparing the squared player distance
 * with a radius of 9. While shooting it schedules shots on its timer, and each shot spawns a
 * projectile through GameState at its position. The first shot waits a random 1 to 4 whole
 * seconds, later shots use a 2 second frequency, and a shooter that is stunned when its timer
 * fires skips that shot.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro.Objects
{
    public class EnemyShooter : Enemy
    {
        // Enemy state
        protected class EnemyShooterState : EnemyState
        {
            private const string shooting = "shooting";

            public string Shooting
            {
                get { return shooting; }
            }

        }

        // constructors
        public EnemyShooter(Game game)
            : base(game)
        {
            Initialize();
        }

        public EnemyShooter(Game game, Vector3 spawnPos)
            : base(game)
        {
            Initialize();
            m_vPos = spawnPos;
        }

        private void Initialize()
        {
            m_ModelName = "Models/Bacteria_2";
            type.Type = type.Shooter;

            m_fScale = .2f;

            AWARENESS_RADIUS = 9f;
            // Squared again because Initialize overwrites the radius after the base constructor
            // squared it: 9 becomes 81.
            AWARENESS_RADIUS *= AWARENESS_RADIUS;

            fAttackFrequency = 2.0f;
            fBaseAttackFrequency = fAttackFrequency;

            // Next(1, 5) yields a whole number from 1 to 4.
            fStartShootTime = rand.Next( 1, 5 );

            m_vDestination = m_vPos;

            expValue = 30;

        }
        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
        }

        protected override void CheckState()
        {
            // The base call may despawn the enemy first; the state is still updated this frame.
            base.CheckState();
            // check if player is within my spotlight distance
            if (fDistanceFromPlayer < AWARENESS_RADIUS)
            {
                state.State = state.Shooting;
            }
            else
            {
                state.State = state.Idle;
            }
        }

        // Decides what should be done based on the state
        protected override void HandleState()
        {
            // bFirstShot makes the random delay apply once; after that, every frame in range
            // schedules RegularShot.
            if (state.State == state.Shooting)
            {
                if (bFirstShot)
                {
                    m_Timer.AddTimer("InitialShot", fStartShootTime, BasicShot, false);
                    bFirstShot = false;
                }
                else
                {
                    m_Timer.AddTimer("RegularShot", fAttackFrequency, BasicShot, false);
                }
            }
        }

        // Enemy behaviors ie. Shooting, Seeking Cover, etc.
        protected void BasicShot()
        {
            // The stun check sits here because the timer can fire while the enemy is stunned.
            if (!stunned)
            {
                Singleton<GameState>.Get().SpawnEnemyProjectile(m_vPos);
            }
        }
        protected float fStartShootTime;
        protected bool bFirstShot = true;

        // Enemy State
        EnemyShooterState state = new EnemyShooterState();
    }
}
