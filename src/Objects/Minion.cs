/*
 * A temporary ally made from an enemy: EnemyConvert copies its place and size and maps its model
 * to a minion model and an attack kind, and the object removes itself through GameState 7 s after
 * construction. Each Update checks that the target is still in GameState's enemy list and acts on
 * it: tower minions stay put and fire particles, while the others chase and deal 10 damage per 0.5
 * s on contact. Without a target it takes the first enemy within 11 units in the XY plane, and
 * non-tower minions with none follow the player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro.Objects
{
    public class Minion : GameObject
    {
        String attackType;
        Enemy target;
        Vector3 oldDestination;
        /// <summary>
        /// timePassed grows only while an attack is possible and resets on each attack, so at 60
        /// frames a second one attack lands about every 30 frames.
        /// </summary>
        float timePassed = 0, interval = .5f;

        public Minion(Game game)
            : base(game)
        {
            m_Timer.AddTimer("Despawn", 7f, Despawn, false);
        }

        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);

            // Scanning the live enemy list confirms the target still exists; a despawned target
            // leaves this false and is dropped below.
            bool targetIsEnemy = false;
            foreach (Enemy enemy in Singleton<GameState>.Get().Enemies)
            {
                if (enemy == target)
                {
                    targetIsEnemy = true;

                    // Distance ignores Z, so an enemy's bounce height does not affect range.
                    float xDif = Math.Abs(Position.X - enemy.Position.X);
                    float yDif = Math.Abs(Position.Y - enemy.Position.Y);
                    double dist = Math.Sqrt(xDif * xDif + yDif * yDif);

                    if (attackType.Equals("Tower")) // tower minion
                    {
                        // Beyond 11 units the tower drops its target; targetIsEnemy stays true,
                        // and the search below can pick a new one in the same frame.
                        if (dist > 11) 
                        {
                            target = null;
                            break;
                        }

                        timePassed += fDeltaTime;
                        if (timePassed >= interval)
                        {
                            // Each shot is a particle aimed at where the enemy is now.
                            Particle projectile = new Particle(m_Game);
                            projectile.Position = Position;
                            projectile.origin = Position;
                            projectile.Destination = enemy.Position;
                            projectile.Scale = .25f;
                            projectile.Speed = 4f;
                            projectile.SetName("Minion Projectile");

                            Singleton<GameState>.Get().SpawnParticle(projectile);
                            timePassed = 0;
                        }

                        // Towers never move toward their target.
                        break;
                    }

                    Destination = target.Position;
                    LerpToDestination(fDeltaTime);

                    // Contact means the planar distance is within this minion's own bounding
                    // radius.
                    if ((float)dist <= WorldBounds.Radius)
                    {

                        if (attackType.Equals("Melee")) // melee minion
                        {
                            timePassed += fDeltaTime;
                            if (timePassed >= interval)
                            {
                                enemy.tookDamage(10);
                                timePassed = 0;
                            }
                            break;
                        }

                        // Sticky deals the same 10 damage as Melee here and does not call
                        // Enemy.Poisoned.
                        if (attackType.Equals("Sticky")) // poison minion
                        {
                            timePassed += fDeltaTime;
                            if (timePassed >= interval)
                            {
                                enemy.tookDamage(10);
                                timePassed = 0;
                            }
                            break;
                        }
                    }

                    break;
                }
            }

            if (!targetIsEnemy)
                target = null;

            // Takes the first enemy in list order within 11 units, not the nearest.
            if (target == null)
            {
                foreach (Enemy enemy in Singleton<GameState>.Get().Enemies)
                {
                    float xDif = Math.Abs(Position.X - enemy.Position.X);
                    float yDif = Math.Abs(Position.Y - enemy.Position.Y);
                    double dist = Math.Sqrt(xDif * xDif + yDif * yDif);

                    if (dist <= 11)
                    {
                        target = enemy;
                        break;
                    }
                }
            }

            // With no target, melee and sticky minions return to the player while towers stay
            // where they are.
            if (target == null && attackType != "Tower")
            {
                Destination = Singleton<GameState>.Get().Player.Position;
                LerpToDestination(fDeltaTime);
            }
        }

        /// <summary>
        /// Must run before the first Update, which calls attackType.Equals; e.g. the Bacteria_2
        /// model that EnemyShooter loads becomes a tower minion.
        /// </summary>
        public void EnemyConvert(Enemy e)
        {
            Position = e.Position;
            Scale = e.Scale;
            Speed = 7.0f;

            if (e.ModelName.Equals("Models/Enemy_Grunt"))
            {
                m_ModelName = "Models/Enemy_Grunt_Minion";
                attackType = "Melee";
            }
            else if (e.ModelName.Equals("Models/Enemy_Grunt_Small"))
            {
                m_ModelName = "Models/Enemy_Grunt_Small_Minion";
                attackType = "Sticky";
            }
            else if (e.ModelName.Equals("Models/Bacteria_2"))
            {
                m_ModelName = "Models/Bacteria_2_Minion";
                attackType = "Tower";
            }
        }

        /// <summary>
        /// Runs from the 7 s timer set in the constructor.
        /// </summary>
        private void Despawn()
        {
            Singleton<GameState>.Get().RemoveGameObject(this, true);
        }

    }
}
