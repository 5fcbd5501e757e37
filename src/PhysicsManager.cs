/*
 * Checks every collision for the frame from the objects held in the GameState singleton: the
 * player against the walls of every room, each enemy against the active walls and the player, each
 * enemy projectile against the player and the walls, and each particle against each enemy. Only
 * the player reacts to inactive walls, which work as triggers that the room handles. Damage and
 * status effects are not worked out here; each hit is passed to a method on the object that was
 * hit.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using quaroro.Objects;
using quaroro.Patterns;

namespace quaroro
{
    /// <summary>
    /// Checks the collisions of the world once a frame, before the objects move, and hands each
    /// one to the method of the object that handles it.
    /// </summary>
    public class PhysicsManager
    {
        private Game m_Game;

        public void Start(Game game)
        {
            m_Game = game;
        }

        public void Update(float fDeltaTime)
        {
            GameState gameState = Singleton<GameState>.Get();
            // The player is read once, so every test in this frame uses the same player bounds.
            Player player = gameState.Player;

            foreach (Room room in gameState.Rooms)
            {
                // HandleEvent takes the event wall out of the room's list, so the list is copied.
                foreach (Wall wall in room.Bounds.ToList())
                {
                    // Walls of every room are tested, not only the room the player stands in.
                    if (player.WorldBounds.Intersects(wall.Bounds))
                    {
                        if (wall.Active)
                        {
                            // An active wall blocks the player, who gets the wall's bounds to
                            // resolve the overlap.
                            player.WallCollision(wall.Bounds);
                        }
                        else
                        {
                            // An inactive wall is a trigger: the room gets the wall itself and
                            // decides what happens.
                            room.HandleEvent(wall);
                        }
                    }
                }
            }

            foreach (Enemy enemy in gameState.Enemies)
            {
                // Each enemy is told on every frame whether it touches an active wall in any room,
                // so it can react on the frame it stops touching one.
                if (HitsActiveWall(enemy.WorldBounds))
                {
                    enemy.WallCollision();
                }
                else
                {
                    enemy.NoWallCollision();
                }

                if (enemy.WorldBounds.Intersects(player.WorldBounds))
                {
                    // This runs on each frame the two overlap, not only on the first frame of
                    // contact.
                    player.EnemyMeleeAttack(enemy);
                }
            }

            foreach (EnemyProjectile projectile in gameState.EnemyProjectiles)
            {
                // The player is tested before the walls, so a projectile that touches both still
                // deals its damage.
                if (projectile.WorldBounds.Intersects(player.WorldBounds))
                {
                    player.tookDamage(projectile.Damage);
                    gameState.RemoveGameObject(projectile, true);
                }
                else if (HitsActiveWall(projectile.WorldBounds))
                {
                    gameState.RemoveGameObject(projectile, true);
                }
            }

            foreach (Particle particle in gameState.Particles)
            {
                foreach (Enemy enemy in gameState.Enemies)
                {
                    // Effects are chosen by the particle's name, and a name not listed here does
                    // nothing. Decay, Stun and Bomb Explosion act on every enemy they touch, on
                    // every frame they touch it.
                    if (particle.WorldBounds.Intersects(enemy.WorldBounds))
                    {
                        if (particle.GetName() == "Decay")
                        {
                            enemy.Poisoned();
                        }
                        else if (particle.GetName() == "Stun")
                        {
                            enemy.Stunned();
                        }
                        else if (particle.GetName() == "Bomb Explosion")
                        {
                            enemy.Bombed();
                        }
                        else if (particle.GetName() == "Missile")
                        {
                            // A missile is spent on the first enemy it touches.
                            enemy.tookDamage(75);
                            gameState.DespawnParticle(particle);
                            // Leaves the enemy loop, so the despawned missile is not tested
                            // against the remaining enemies. For example, a shooter at 100 health
                            // is left at 25.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inactive walls never count here. The search stops at the first active wall that
        /// overlaps, and it does not change the lists, so it walks them without copying.
        /// </summary>
        private bool HitsActiveWall(BoundingSphere bounds)
        {
            foreach (Room room in Singleton<GameState>.Get().Rooms)
            {
                foreach (Wall wall in room.Bounds)
                {
                    if (wall.Active && bounds.Intersects(wall.Bounds))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
