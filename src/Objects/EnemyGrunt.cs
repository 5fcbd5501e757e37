/*
 * Runs a grunt enemy that swarms with other grunts. CheckState clips the current destination
 * against walls and picks hunting, fleeing or idle from the player distance and health, and
 * HandleState acts on that choice. Hunting gathers nearby grunts, blends separation, alignment and
 * player-seeking pulls into an offset, caps the offset at the current speed, adds it to the
 * destination and clips the result against the nearest wall in its path. Distance thresholds are
 * squared in Initialize so they can be compared with squared distances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using quaroro;
using quaroro.Patterns;

namespace quaroro.Objects
{
    public class EnemyGrunt : Enemy
    {
        // State
        private EnemyGruntState state = new EnemyGruntState();
        /// <summary>
        /// States are plain strings compared with ==, which in C# compares string contents, so
        /// Hunting and Fleeing match the constants they return.
        /// </summary>
        protected class EnemyGruntState : EnemyState
        {
            // Constants
            private const string hunting = "hunting";
            private const string fleeing = "fleeing";

            public String Hunting
            {
                get
                {
                    return hunting;
                }
            }
            public String Fleeing
            {
                get
                {
                    return fleeing;
                }
            }
        }

        // Bee genetics
        protected float SEPARATION = 2.25f;
        protected float STRIKE_DISTANCE = 2;
        protected float SPREAD_DISTANCE = 6;
        protected float SPEED_BUFF = 0.25f;

        /// <summary>
        /// Random roll from 0 to 10; even values (6 of the 11) let this grunt flee when its health
        /// is low.
        /// </summary>
        private int shouldFlee;

        public EnemyGrunt(Game game) : base(game)
        {
            Initialize();
        }

        public EnemyGrunt(Game game, Vector3 spawnPos) : base(game)
        {
            Initialize();
            m_vPos = spawnPos;
        }

        /// <summary>
        /// Both constructors call this exactly once, so the thresholds below are squared only once.
        /// </summary>
        private void Initialize()
        {
            m_ModelName = "Models/Enemy_Grunt";
            type.Type = type.Grunt;
            m_fScale = 0.1f;
            damage = 2;
            AWARENESS_RADIUS = 12f;

            // The squares are 12 to 144, 2.25 to 5.0625, 2 to 4 and 6 to 36.
            AWARENESS_RADIUS *= AWARENESS_RADIUS;
            SEPARATION *= SEPARATION;
            STRIKE_DISTANCE *= STRIKE_DISTANCE;
            SPREAD_DISTANCE *= SPREAD_DISTANCE;

            // fBaseSpeed keeps this starting speed as the floor that FindNearbyEnemies clamps back
            // to.
            m_fSpeed = player.BaseSpeed * 0.4f;
            fBaseSpeed = m_fSpeed;
            expValue = 25;

            shouldFlee = rand.Next(11);
        }

        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
            if (!stunned)
            {
                FaceDestination();
            }
        }

        /// <summary>
        /// Hunting is tested first, so a low-health grunt within awareness range keeps hunting
        /// instead of fleeing.
        /// </summary>
        protected override void CheckState()
        {
            base.CheckState();
            ResolveDestination();


            if (fDistanceFromPlayer < AWARENESS_RADIUS)
            {
                state.State = state.Hunting;
                return;
            } else if (health <= baseHealth / 4 && shouldFlee % 2 == 0)
            {
                state.State = state.Fleeing;
                return;
            }

            state.State = state.Idle;
        }

        protected override void HandleState()
        {
            base.HandleState();
            if (state.State == state.Idle)
            {
                // Setting the destination to the current position and clearing the offset makes an
                // idle grunt stand still and start the next hunt with no leftover drift.
                m_vDestination = m_vPos;
                offset = Vector3.Zero;
                return;
            } else if (state.State == state.Hunting)
            {
                // On first sight of the player the awareness radius widens once to 16 squared,
                // which is 256.
                if (!bFirstSpottedPlayer)
                {
                    bFirstSpottedPlayer = true;
                    AWARENESS_RADIUS = 16;
                    AWARENESS_RADIUS *= AWARENESS_RADIUS;
                }
                SwarmAttack();
                return;
            } else if (state.State == state.Fleeing)
            {
                SwarmFlee();
            }
        }


        /// <summary>
        /// Loops over a ToList snapshot of live enemies joined with the current neighbor list,
        /// keeping only other grunts. The snapshot lets the loop edit nearbyEnemies safely, and
        /// including old neighbors lets dead ones be found and dropped.
        /// </summary>
        private void FindNearbyEnemies()
        {
            // These are the neighbors, with the listed ones that have left or died
            foreach (Enemy enemy in Singleton<GameState>.Get().Enemies.Union(nearbyEnemies).Where(b =>
                b is EnemyGrunt &&
                b != this).ToList())
            {
                // Near means inside the squared awareness radius and still in the live enemy list,
                // so dead neighbors count as not near.
                bool bNear = Vector3.DistanceSquared(enemy.Position, m_vPos) < AWARENESS_RADIUS &&
                    Singleton<GameState>.Get().Enemies.Contains(enemy);
                if (bNear && !nearbyEnemies.Contains(enemy))
                {
                    nearbyEnemies.AddLast(enemy);
                    // Each added neighbor adds 0.25 to speed. With three neighbors a grunt moves
                    // at its base speed plus 0.75.
                    Speed += SPEED_BUFF;
                }
                else
                {
                    if (!bNear && nearbyEnemies.Contains(enemy))
                    {
                        nearbyEnemies.Remove(enemy);
                        // When a neighbor leaves, 0.25 is taken off, and the speed is never
                        // allowed below fBaseSpeed.
                        Speed -= SPEED_BUFF;
                        if (Speed < fBaseSpeed)
                        {
                            Speed = fBaseSpeed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Offset builds up over every neighbor and carries over between calls until the idle state
        /// clears it. NormalizeOffset then caps its length.
        /// </summary>
        protected virtual void SwarmAttack()
        {
            FindNearbyEnemies();
            foreach (Enemy neighbor in nearbyEnemies)
            {

                float distanceFromNeighbor = Vector3.DistanceSquared(m_vPos, neighbor.Position);
                Vector3 sep = Vector3.Zero;
                Vector3 playerSep = Vector3.Zero;

                // Separation
                if (distanceFromNeighbor < SEPARATION)
                {
                    // Neighbors closer than the squared separation (5.0625) push this grunt away,
                    // scaled by twice its bounding radius.
                    sep += (m_vPos - neighbor.Position) * 2 * m_WorldBounds.Radius;
                }
                else if (distanceFromNeighbor < AWARENESS_RADIUS)
                {
                    // Neighbors farther out but still within awareness pull it gently toward them,
                    // at a factor of 0.025.
                    sep += (neighbor.Position - m_vPos) * 0.025f;
                }

                // Alignment
                if (distanceFromNeighbor < AWARENESS_RADIUS)
                {
                    // Alignment adds a fifth of each neighbor's own offset, so grunts tend to
                    // drift together.
                    sep += neighbor.Offset * 0.2f;
                }

                // Cohesion
                if (fDistanceFromPlayer < SPREAD_DISTANCE)
                {
                    // Within the squared spread distance (36) the full vector to the player
                    // dominates and the flock terms are cut to a fifth. Farther away the player
                    // pull is a fifth and the flock terms count fully.
                    playerSep = player.Position - m_vPos;
                    offset += playerSep + sep * 0.2f;
                }
                else
                {
                    playerSep = (player.Position - m_vPos) * 0.2f;
                    offset += playerSep + sep;
                }
            }

                // Strike
                if (nearbyEnemies.Count == 0 || fDistanceFromPlayer < STRIKE_DISTANCE)
                {
                    // A grunt with no neighbors, or one within the squared strike distance, heads
                    // straight for the player before the offset is added.
                    Destination = player.Position;
                }

                NormalizeOffset();
                Destination += offset;
                ResolveDestination();
        }

        /// <summary>
        /// Casts a ray from the position toward the destination and finds the nearest non-negative
        /// hit among active walls in every room. If nothing is hit, the destination is left as it
        /// is.
        /// </summary>
        private void ResolveDestination()
        {
            Vector3 Dest = Destination;
            Vector3 dir = Vector3.Normalize(Dest - Position);

            Microsoft.Xna.Framework.Ray ray = new Microsoft.Xna.Framework.Ray(Position, dir);
            float distance = float.MaxValue;
            Plane p = new Plane();
            Wall wallHit = null;
            bool hit = false;

            
            foreach (Room room in Singleton<GameState>.Get().Rooms)
		    {
			    foreach (Wall wall in room.Bounds)
			    {
                    BoundingBox bb = wall.Bounds;
                    if (ray.Intersects(bb) != null && wall.Active == true)
                    {
                        if (ray.Intersects(bb) >= 0 && ray.Intersects(bb) != null)
                        {
                            float d = (float)ray.Intersects(bb);
                            if (hit == false)
                            {
                                wallHit = wall;
                                hit = true;
                                distance = d;
                            }
                            else
                            {
                                if (d < distance)
                                {
                                    wallHit = wall;
                                    distance = d;
                                }

                            }
                        }
                    }
                
                }
            }
            if (wallHit == null)
            {

                return;
            }
            else
            {
                float a = Vector3.Distance(Dest, Position);
                p = wallHit.wallPlane;
                float b = m_WorldBounds.Radius;

                // inBetween is the arc cosine of the dot product with the wall normal, and
                // trueAngle is its distance from a right angle, giving the angle between the ray
                // and the wall plane.
                float inBetween = (float)(Math.Acos(Vector3.Dot(dir, p.Normal)));
                float trueAngle = Math.Abs((float)(Math.PI/2) - inBetween);
                // dSide is how far along the ray the bounding sphere first touches the wall. With
                // radius 1 and a head-on ray the sine is 1, so dSide is 1. At 30 degrees to the
                // wall the sine is 0.5, so dSide is 2.
                float dSide = b / (float)Math.Sin(trueAngle);
                if (a < distance - dSide)
                {
                    Destination = Dest;
                    return;
                }
                else
                {
                    // The destination is pulled back to stop dSide short of the hit. A wall hit at
                    // 5 with dSide 1 leaves the grunt heading to 4 units along the ray.
                    Dest = this.Position + dir * (distance - dSide);
                    Destination = Dest;
                    return;
                }
            }
        }

        /// <summary>
        /// Each call pushes the destination further, by 1.5 times the vector from the player to
        /// this grunt, so the push builds up over successive calls.
        /// </summary>
        private void SwarmFlee()
        {
            Destination += (Position - player.Position) * 1.5f;
        }

        /// <summary>
        /// If the offset is longer than the speed it is scaled down to exactly the speed. A length
        /// of 10 at speed 2 is scaled by 0.2.
        /// </summary>
        protected void NormalizeOffset()
        {
            float currAmount = offset.Length();
            if (currAmount > m_fSpeed)
            {
                offset *= m_fSpeed / currAmount;
            }
        }
    }
}
