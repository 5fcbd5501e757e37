/*
 * Runs the player each frame: moving toward a destination, timed damage from touching enemies,
 * queued particle bursts, mana and health regeneration, game over at zero health, and speed scaled
 * by a slow factor. Most abilities read the mouse and cast a ray to the ground to get an aim
 * direction. They then either queue ParticleValues that Update spends over later frames, or spawn
 * particles, lasers or minions through the GameState singleton right away. Damage numbers go into
 * a queue that Update scrolls, Draw renders and timers dequeue. XP from kills is kept on a 0 to
 * 100 scale against the current level's cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using quaroro.Patterns;

namespace quaroro.Objects
{
    public class Player : GameObject
    {
        #region Private Variables

        /// <summary>
        /// Multiplied into the base speed on every Update. AddSlowDown lowers it, and
        /// RemoveSlowDown or Update restores it.
        /// </summary>
        private float fSlowDownMultiplier = 1;
        /// <summary>
        /// Last destination used to set facing, so rotation is only recomputed when Destination
        /// changes.
        /// </summary>
        Vector3 oldDest;
        /// <summary>
        /// Pending particle effects; each one's counter is the number of bursts left.
        /// </summary>
        private List<ParticleValues> valuesList = new List<ParticleValues>();
        private List<MeleeEnemy> meleeEnemyList = new List<MeleeEnemy>();
        /// <summary>
        /// Makes each enemy slow the player at most once while it stays listed.
        /// </summary>
        private HashSet<Enemy> enemiesAffectedBy = new HashSet<Enemy>();
        private float fSlowIncrement = 0.25f;
        /// <summary>
        /// XP is stored on this scale, so reaching 100 means a level-up at any level.
        /// </summary>
        public int normalizedXPCap = 100;

        #endregion

        #region Public Variables

        public float SlowDownMultiplier { get { return fSlowDownMultiplier; } set { fSlowDownMultiplier = value; } }

        public int Health;
        public int maxHealth;
        public float healthRegen;
        /// <summary>
        /// Collects fractional regeneration between whole health points; manaTrack does the same
        /// for mana.
        /// </summary>
        public float healthTrack;

        public int Mana;
        public int maxMana;
        public float manaRegen;
        public float manaTrack;

        public int[] manaCost;

        public int XP;
        /// <summary>
        /// Raw XP needed at the current level. Level 1 gives 5 + 45 = 50.
        /// </summary>
        public int scaledXPCap;
        public int Level;

        public Queue<Enemy.damageText> damageTaken { get { return takenDamage; } }
        #endregion

        #region Constructor

        public Player(Game game)
            : base(game)
        {
            m_ModelName = "Models/Player";
            m_DrawOrder = eDrawOrder.Foreground;
            Scale = 0.5f;
            m_fSpeed = 10.0f;
            fBaseSpeed = m_fSpeed;

            Level = 1; // Start at LVL 1
            // Must follow the Level assignment, because the cap is computed from Level.
            CalculateXPNeededForLevel();

            Health = 100;
            maxHealth = 100;
            healthRegen = 1.0f; // 1 per second
            healthTrack = 0;

            Mana = 100;
            maxMana = 100;
            manaRegen = 3.0f; // 3 per second
            manaTrack = 0;

            manaCost = new int[4];
            manaCost[0] = 1;
            manaCost[1] = 10;
            manaCost[2] = 25;
            manaCost[3] = 15;

            // Starting the destination at the current position keeps the player still until a
            // target is set.
            Destination = Position;
            oldDest = Destination;

            damageFont = game.Content.Load<SpriteFont>("Fonts/DamageText");
            littleGreenPlus = game.Content.Load<Texture2D>("Sprites/health");
            takenDamage = new Queue<Enemy.damageText>();
            // DEBUG
            if (DebugDefines.bGodMode)
            {
                Speed = 20;
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// The steps run in a fixed order: move, face the new destination, melee ticks, particle
        /// bursts, regeneration, the game-over check and then speed. A new slow multiplier
        /// therefore affects movement only on the next frame.
        /// </summary>
        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
            LerpToDestination(fDeltaTime);

            if (oldDest != Destination)
            {
                CalcRotation(Destination - Position);
                oldDest = Destination;
            }

            // Removals are collected and applied after the loop, because removing from a List
            // during foreach throws.
            List<MeleeEnemy> toRemove = new List<MeleeEnemy>();

            foreach (MeleeEnemy e in meleeEnemyList)
            {
                // The timer only advances while the two bounds overlap. An enemy that stops
                // touching is dropped, so its next contact through EnemyMeleeAttack hits at once
                // again.
                if (e.enemy.WorldBounds.Intersects(this.WorldBounds))
                {
                    e.timePassed += fDeltaTime;
                    // With an interval of 2.0, the first hit lands on contact and another follows
                    // after each 2 seconds of continued overlap.
                    if (e.timePassed >= e.interval)
                    {
                        tookDamage(e.enemy.Damage);
                        e.timePassed = 0;
                    }
                }
                else
                {
                    toRemove.Add(e);
                }
            }

            foreach (MeleeEnemy e in toRemove)
            {
                meleeEnemyList.Remove(e);
            }

            // REMOVE TEMP PARTICLES
            foreach (ParticleValues v in valuesList)
            {
                // Removes at most one finished effect per frame. The break is needed because
                // removing an item ends the enumerator.
                if (v.counter <= 0)
                {
                    valuesList.Remove(v);
                    break;
                }
            }

            foreach (ParticleValues v in valuesList)
            {
                if (v.counter > 0)
                {
                    // A single timer is shared by every active effect. With two effects running it
                    // advances twice per frame, and it resets for all of them whenever one fires.
                    time += fDeltaTime;

                    if (time >= v.period)
                    {
                        time = 0;
                        // The arc divisor sets the spread. Decay uses 6 for about ±30 degrees;
                        // Bomb Explosion and Stun use 1 for a full circle. Any other name spawns
                        // nothing but still counts down.
                        if (v.name.Equals("Decay"))
                        {
                            SpawnParticleArc(v, 6);
                        }
                        else if (v.name.Equals("Bomb Explosion"))
                        {
                            SpawnParticleArc(v, 1);
                        }
                        else if (v.name.Equals("Stun"))
                        {
                            SpawnParticleArc(v, 1);
                        }
                        v.counter -= 1;
                    }
                }
            }

            // MANA REGEN
            if (Mana < maxMana)
            {
                // At 3 per second and 60 frames per second, each frame adds 0.05, so about 20
                // frames pass before one point is added.
                manaTrack += fDeltaTime * manaRegen;
                if (manaTrack >= 1.0f)
                {
                    // The whole part is added and the remainder is thrown away by the reset. A
                    // 0.5-second frame adds 1.5 and gains only 1 point.
                    Mana += (int)Math.Floor(manaTrack);
                    if (Mana > maxMana)
                    {
                        Mana = maxMana;
                    }
                    manaTrack = 0;
                }
            }

            // HEALTH REGEN
            if (Health < maxHealth)
            {
                // Works like mana regeneration, at 1 point per second.
                healthTrack += fDeltaTime * healthRegen;
                if (healthTrack >= 1.0f)
                {
                    Health += (int)Math.Floor(healthTrack);
                    if (Health > maxHealth)
                    {
                        Health = maxHealth;
                    }
                    healthTrack = 0;
                }
            }

            // GAME OVER
            if (Health <= 0 && !DebugDefines.bGodMode)
            {
                Health = 0;
                Singleton<GameState>.Get().GameOver(false);
            }

            m_fSpeed = (fBaseSpeed * fSlowDownMultiplier);
            if (enemiesAffectedBy.Count == 0)
            {
                // The reset comes after the speed is computed, so full speed returns on the
                // following frame.
                fSlowDownMultiplier = 1;
            }

            MoveDamageText();
        }

        /**
            Draws this player in the game world.
            @param fDeltaTime A float representing the time elapsed 
                              since last frame
        */
        public override void Draw(float fDeltaTime)
        {
            base.Draw(fDeltaTime);

            // Projects the world position to screen pixels. An identity world matrix is used
            // because Position is already in world space.
            Vector3 pos = Singleton<GraphicsManager>.Get().GraphicsDevice.Viewport.Project(Position, Singleton<GraphicsManager>.Get().Projection, Singleton<GameState>.Get().CameraMatrix, Matrix.Identity);

            Singleton<GraphicsManager>.Get().Batch.Begin();

            // Puts the heal icon 13 pixels left of and 80 pixels above the player's screen point.
            Vector2 position = new Vector2(pos.X - 13, pos.Y - 80);

            if (healthDrain)
            {
                Singleton<GraphicsManager>.Get().Batch.Draw(littleGreenPlus, position, Color.White);
            }
            
            // Reading by index leaves the queue unchanged. ElementAt walks from the head each
            // time.
            for (int i = 0; i < damageTaken.Count; i++)
            {
                Enemy.damageText temp = damageTaken.ElementAt(i);

                position.X = pos.X + temp.xOffset;

                position.Y = pos.Y + temp.yOffset;

                if (temp.value != 0)
                {
                    Singleton<GraphicsManager>.Get().Batch.DrawString(damageFont, temp.value.ToString(), position, Color.Orange);
                } 
            }

            Singleton<GraphicsManager>.Get().Batch.End();
        }

        #endregion

        #region Inherited Methods

        /// <summary>
        /// Shared burst timer used by every entry in valuesList.
        /// </summary>
        private float time = 0.0f;
        private bool healthDrain = false;
        private Texture2D littleGreenPlus;
        private MouseState ms;
        protected Queue<Enemy.damageText> takenDamage;
        protected SpriteFont damageFont;

        protected void MoveDamageText()
        {
            foreach (Enemy.damageText t in damageTaken)
            {
                // Changing the loop variable compiles and lasts only because damageText is a
                // class. Each text rises 2 pixels per Update.
                t.yOffset -= 2;
            }
        }

        /**
            Changes the model of the player to show attack animations.
            @param ability int representing the ability being used
        */
        public void attackAnim(int ability)
        {
            // Only ability 1 has an attack model; any other value does nothing.
            switch (ability)
            {
                case 1:
                    m_ModelName = "Models/Player_Stab";
                    LoadLater();
                    // The stab model stays for 0.2 seconds, then normalModel switches back.
                    m_Timer.AddTimer("Normal Model", 0.2f, normalModel, false);
                    break;
            }
        }

        /**
            Method used to reset to normal player model after the 
            animation set in attackAnim is over.
        */
        public void normalModel()
        {
            m_ModelName = "Models/Player";
            LoadLater();
        }

        #endregion

        #region Decay
            /// <summary>
            /// One queued effect: counter holds the bursts left, period the seconds between bursts,
            /// pos the origin and forw the aim direction.
            /// </summary>
            public class ParticleValues
            {
                public String name;
                public int counter;
                public float period = 0.08f;
                public Vector3 pos;
                public Vector3 forw;

                public ParticleValues(String n, int c, Vector3 p, Vector3 f)
                {
                    name = n;
                    counter = c;
                    pos = p;
                    forw = f;
                }
            }

            /// <summary>
            /// Fans particles in 0.1-radian steps out to ±π/arc. Odd counters start half a step
            /// (0.05) off the centre, so bursts in a row interleave. For arc 6 and an even counter,
            /// the positive side gives 0 through 0.5 (6 particles) and the negative side gives -0.1
            /// through -0.5 (5 particles).
            /// </summary>
            public void SpawnParticleArc(ParticleValues v, int arc)
            {
                Vector3 up = new Vector3(0, 1, v.pos.Z);
                // Acos gives an unsigned angle between 0 and π. The Z component of the cross
                // product, compared with pos.Z, decides whether to negate it, so the angle carries
                // the side of the aim.
                float angle = (float)Math.Acos(Vector3.Dot(v.forw, up));
                Vector3 cross = Vector3.Cross(v.forw, up);
                if (cross.Z < v.pos.Z)
                {
                    angle *= -1;
                }

                double degree;
                float rate = 0.1f;
                if (v.counter % 2 > 0)
                {
                    degree = rate / 2;
                }
                else
                {
                    degree = 0;
                }
                while (degree < (Math.PI / arc))
                {
                    if (v.name.Equals("Decay"))
                    {
                        // Decay particles travel 6 units at speed 1.5; Bomb Explosion and Stun
                        // particles travel 3 units at speed 7.
                        CalcParticle(v, 6, 1.5f, (float)degree, angle);
                    }
                    if (v.name.Equals("Bomb Explosion"))
                    {
                        CalcParticle(v, 3, 7, (float)degree, angle);
                    }
                    if (v.name.Equals("Stun"))
                    {
                        CalcParticle(v, 3, 7, (float)degree, angle);
                    }
                    degree += rate;
                }
                if (v.counter % 2 > 0)
                {
                    degree = rate / -2;
                }
                else
                {
                    degree = rate * -1;
                }
                while (degree > (Math.PI / (-1 * arc)))
                {
                    if (v.name.Equals("Decay"))
                    {
                        CalcParticle(v, 6, 1.5f, (float)degree, angle);
                    }
                    if (v.name.Equals("Bomb Explosion"))
                    {
                        CalcParticle(v, 3, 7, (float)degree, angle);
                    }
                    if (v.name.Equals("Stun"))
                    {
                        CalcParticle(v, 3, 7, (float)degree, angle);
                    }
                    degree -= rate;
                }
            }

            /// <summary>
            /// Angles are measured from +Y, with sine on X. An angle of 0 aims along +Y and π/2
            /// along +X, and Z stays at the origin's height.
            /// </summary>
            public void CalcParticle(ParticleValues v, float distance, float speed, float angle, float angleOffset)
            {
                Particle temp = new Particle(m_Game);
                temp.Position = v.pos;
                Vector3 dest = new Vector3();
                dest.X = v.pos.X + (distance * (float)Math.Sin((angleOffset + angle)));
                dest.Y = v.pos.Y + (distance * (float)Math.Cos((angleOffset + angle)));
                dest.Z = v.pos.Z;
                temp.Destination = dest;
                temp.CalcRotation((temp.Destination) - (temp.Position));
                temp.Speed = speed;
                temp.SetName(v.name);
                Singleton<GameState>.Get().SpawnParticle(temp);
            }

            public void SetDecay()
            {
                ms = Mouse.GetState();
                Point p = new Point(ms.X, ms.Y);
                // Screen depths 0 and 1 give near and far points. The ray runs from far toward
                // near, and its hit on the ground plane gives the cursor's world point. The cast
                // from a nullable float throws if the ray misses.
                Vector3 near = Singleton<GameState>.Get().PointToVector3(p, 0);
                Vector3 far = Singleton<GameState>.Get().PointToVector3(p, 1);
                Ray ray = new Ray(far, Vector3.Normalize(near - far));
                float distance = (float)ray.Intersects(Singleton<GameState>.Get().ground);
                Vector3 FromTo = ray.Direction;
                FromTo *= distance;
                Vector3 forw = ((FromTo + far) - Position);
                forw.Normalize();
                // Fifteen narrow bursts in the aim direction.
                ParticleValues v = new ParticleValues("Decay", 15, Position, forw);
                valuesList.Add(v);
            }
        #endregion

        #region Missile
        public void Missile()
        {
            ms = Mouse.GetState();
            Point p = new Point(ms.X, ms.Y);
            Vector3 near = Singleton<GameState>.Get().PointToVector3(p, 0);
            Vector3 far = Singleton<GameState>.Get().PointToVector3(p, 1);
            Ray ray = new Ray(far, Vector3.Normalize(near - far));
            float distance = (float)ray.Intersects(Singleton<GameState>.Get().ground);
            Vector3 FromTo = ray.Direction;
            FromTo *= distance;
            Vector3 forw = ((FromTo + far) - Position);
            forw.Normalize();
            // This value is never queued. It only carries the origin and aim into one particle,
            // which goes 10 units straight ahead at speed 5.
            ParticleValues v = new ParticleValues("Missile", 0, Position, forw);

            Vector3 up = new Vector3(0, 1, v.pos.Z);
            float angle = (float)Math.Acos(Vector3.Dot(v.forw, up)); //finds angle between forw and up, use this to find orientation to draw
            Vector3 cross = Vector3.Cross(v.forw, up);
            if (cross.Z < v.pos.Z)
            {
                angle *= -1;
            }           
            CalcParticle(v, 10, 5, 0, angle);

            Singleton<SoundManager>.Get().PlaySoundCue("MagicMissile");
        }
        #endregion

        #region Laser
        public void Laser()
        {
            ms = Mouse.GetState();
            Point p = new Point(ms.X, ms.Y);
            Vector3 near = Singleton<GameState>.Get().PointToVector3(p, 0);
            Vector3 far = Singleton<GameState>.Get().PointToVector3(p, 1);
            Ray ray = new Ray(far, Vector3.Normalize(near - far));
            float distance = (float)ray.Intersects(Singleton<GameState>.Get().ground);
            Vector3 FromTo = ray.Direction;
            FromTo *= distance;
            Vector3 forw = ((FromTo + far) - Position);
            forw.Normalize();

            // Update spawns no particles for this name; the entry only counts down three periods
            // before it is removed.
            ParticleValues v = new ParticleValues("Laser", 3, Position, forw);
            valuesList.Add(v);

            Vector3 tempUp = new Vector3(0, 1, Position.Z);
            float angle = (float)Math.Acos(Vector3.Dot(forw, tempUp)); //finds angle between forw and up, use this to find orientation to draw
            Vector3 cross = Vector3.Cross(forw, tempUp);
            if (cross.Z < Position.Z)
            {
                angle *= -1;
            }

            Vector3 tempEnd = new Vector3();
            tempEnd.X = Position.X + (7 * (float)Math.Sin(angle));
            tempEnd.Y = Position.Y + (7 * (float)Math.Cos(angle));
            tempEnd.Z = Position.Z;
            // The beam reaches 7 units, or stops at a wall if DistanceToWall reports less.
            float tempDistance = Singleton<GameState>.Get().DistanceToWall(Position, tempEnd);
            if (tempDistance < 7)
            {
                tempEnd.X = Position.X + (tempDistance * (float)Math.Sin(angle));
                tempEnd.Y = Position.Y + (tempDistance * (float)Math.Cos(angle));
                tempEnd.Z = Position.Z;
            }

            DrawLaser(Position, tempEnd);
            Singleton<SoundManager>.Get().PlaySoundCue("Laser");
        }

        /// <summary>
        /// Lays segments along the beam: one at start, then segments centred at L/2 + k·L while k·L
        /// is below the length. For length 7 and L = 2, k is 1, 2 and 3, giving centres at 3, 5 and
        /// 7.
        /// </summary>
        public void DrawLaser(Vector3 start, Vector3 end)
        {
            Vector3 Difference =  end - start;
            float DrawLength = Difference.Length();
            Difference.Normalize();

            Laser start1 = new Laser(m_Game);
            start1.Position = start;
            start1.Forward = Difference;
            Singleton<GameState>.Get().SpawnLaser(start1);

            float counter = 1;
            while (counter * start1.GetLength() < DrawLength)
            {
                Laser temp = new Laser(m_Game);
                temp.Position = start + ((start1.GetLength() / 2 + counter * start1.GetLength()) * Difference);
                temp.Forward = Difference;
                temp.CalcRotation(Difference);
                Singleton<GameState>.Get().SpawnLaser(temp);
                counter += 1;
            }
            Singleton<GameState>.Get().LaserEffect();
        }
        #endregion

        #region Stun
        public void Stun()
        {
            // One full-circle burst around the player, aimed by the current Forward.
            ParticleValues v = new ParticleValues("Stun", 1, Position, Forward);
            valuesList.Add(v);
        }
        #endregion

        #region Bomb
        public void Bomb()
        {
            Particle temp = new Particle(m_Game);
            temp.Position = Position;
            temp.SetName("Bomb");
            // The bomb particle keeps a reference back to this player.
            temp.player = this;
            Singleton<GameState>.Get().SpawnParticle(temp);
        }

        public void Explosion(Vector3 pos, Vector3 forw)
        {
            // Fifteen full-circle bursts of short, fast particles at the given point.
            ParticleValues v = new ParticleValues("Bomb Explosion", 15, pos, forw);
            valuesList.Add(v);
            Singleton<SoundManager>.Get().PlaySoundCue("Bomb");
        }
        #endregion

        #region Health Drain
        public void HealthDrain()
        {
            // While this is set, Draw shows the plus icon and EnemyDamaged heals; a timer clears
            // it after 5 seconds.
            healthDrain = true;
            m_Timer.AddTimer("Health Drain", 5.0f, HealthDrainOff, false);
        }

        public void HealthDrainOff()
        {
            healthDrain = false;
        }
        #endregion

        #region Infect
        /// <summary>
        /// Returns false when an enemy under the cursor is turned into a minion, and true when
        /// nothing was converted, either because no enemy was found or because it was a Boss.
        /// </summary>
        public bool Infect()
        {
            ms = Mouse.GetState();
            Point p = new Point(ms.X, ms.Y);
            Vector3 near = Singleton<GameState>.Get().PointToVector3(p, 0);
            Vector3 far = Singleton<GameState>.Get().PointToVector3(p, 1);
            Ray ray = new Ray(far, Vector3.Normalize(near - far));
            float distance = (float)ray.Intersects(Singleton<GameState>.Get().ground);
            Vector3 FromTo = ray.Direction;
            FromTo *= distance;

            Enemy selectedEnemy = Singleton<GameState>.Get().SelectEnemy((FromTo + far));
            if (selectedEnemy != null && !(selectedEnemy is Boss))
            {
                Minion minion = new Minion(m_Game);
                minion.EnemyConvert(selectedEnemy);
                Singleton<GameState>.Get().DespawnEnemy(selectedEnemy);
                Singleton<GameState>.Get().SpawnGameObject(minion);
                return false;
            }
            return true;
        }
        #endregion

        #region Enemy-related
        public void EnemyDamaged(int damage)
        {
            if (healthDrain)
            {
                // Integer division applies: 10 damage heals 2, and 3 damage heals 0.
                Health += (damage / 4);
                if (Health > maxHealth)
                {
                    Health = maxHealth;
                }
            }
        }

        /// <summary>
        /// On first contact, this starts a tracker and hits at once. Later calls for the same enemy
        /// are ignored while it is tracked.
        /// </summary>
        public void EnemyMeleeAttack(Enemy e)
        {
            bool needAdd = true;
            foreach (MeleeEnemy a in meleeEnemyList)
            {
                if (e == a.enemy)
                {
                    needAdd = false;
                }
            }
            if (needAdd)
            {
                meleeEnemyList.Add(new MeleeEnemy(e));
                tookDamage(e.Damage);
            }
        }

        public void tookDamage(int damage)
        {
            Health -= damage;
            Random rnd = new Random();
            // Next excludes its upper bound, so X falls in -30 to 29 and Y in -60 to -1.
            int xOff = rnd.Next(-30, 30);
            int yOff = rnd.Next(-60, 0);
            // The value is stored negated, so 10 damage shows as -10.
            damageTaken.Enqueue(new Enemy.damageText(damage * -1, xOff, yOff));
            // The timer name joins the damage, the offsets and the queue size, so separate hits
            // usually get different names.
            String name = damage.ToString() + xOff.ToString() + yOff.ToString() + damageTaken.Count;
            m_Timer.AddTimer(name, 0.5f, removeDamage, false);
        }

        /// <summary>
        /// Dequeues the oldest entry. Every entry lives 0.5 seconds, so first-in first-out matches
        /// the order of the timers.
        /// </summary>
        protected void removeDamage()
        {
            damageTaken.Dequeue();
        }

        public void EnemyKilled(Enemy e)
        {
            // At level 1 (cap 50), an enemy worth 10 raw XP adds 10 / 50 × 100 = 20.
            AddAndNormalizeXPVal(e.ExpValue);
            if (XP >= normalizedXPCap)
            {
                LevelUp();

                // Levels 2, 3 and 4 each unlock an ability slot before the level-up notice; higher
                // levels only show the notice.
                switch (Level)
                {
                    case 2:
                        Singleton<GameState>.Get().setAbilityTwo();
                        Singleton<GameState>.Get().SetAbility(2);
                        Singleton<GameState>.Get().ShowLevelUp();
                        break;

                    case 3:
                        Singleton<GameState>.Get().setAbilityThree();
                        Singleton<GameState>.Get().SetAbility(4);
                        Singleton<GameState>.Get().ShowLevelUp();
                        break;

                    case 4:
                        Singleton<GameState>.Get().setAbilityFour();
                        Singleton<GameState>.Get().SetAbility(6);
                        Singleton<GameState>.Get().ShowLevelUp();
                        break;

                    case 5:
                        Singleton<GameState>.Get().ShowLevelUp();
                        break;

                    default:
                        Singleton<GameState>.Get().ShowLevelUp();
                        break;
                }
            }

            // Drops the killed enemy's melee tracker; the break avoids going on with a changed
            // list.
            foreach (MeleeEnemy m in meleeEnemyList)
            {
                if (e == m.enemy)
                {
                    meleeEnemyList.Remove(m);
                    break;
                }
            }
        }

        private void AddAndNormalizeXPVal(int XPVal)
        {
            float temp = XPVal;
            // The result is truncated. At level 2 (cap 110), 7 raw XP gives 6.36, stored as 6.
            temp = temp / scaledXPCap * normalizedXPCap;
            XP += (int)temp;
        }

        private void LevelUp()
        {
            // The excess over the cap is turned back into raw XP at this level's cap, then
            // rescaled against the next level's cap.
            int temp = (XP - normalizedXPCap) * scaledXPCap / normalizedXPCap;
            // For example, 120 at level 1 leaves 20 × 50 / 100 = 10 raw. At level 2 that becomes
            // 10 / 110 × 100 = 9.
            XP = 0;
            ++Level;
            CalculateXPNeededForLevel();
            AddAndNormalizeXPVal(temp);
        }

        private void CalculateXPNeededForLevel()
        {
            // The caps are 50, 110, 180 and 260 for levels 1 to 4.
            scaledXPCap = 5 * (Level * Level) + (45 * Level);
        }
        #endregion

        /// <summary>
        /// Contact timer for one enemy: a hit lands on contact, then one every interval seconds.
        /// </summary>
        public class MeleeEnemy
        {
            public Enemy enemy;
            public float timePassed = 0;
            public float interval = 2.0f;

            public MeleeEnemy(Enemy e)
            {
                enemy = e;
            }
        }

        public void WallCollision(BoundingBox wall)
        {
            // Sets the target a fifth of Forward behind the current position, so movement backs
            // away from the wall.
            Destination = Position - (Forward / 5);
        }

        public void AddSlowDown(Enemy e)
        {
            // Each enemy slows the player at most once, and god mode records nothing. Steps run 1
            // → 0.75 → 0.5 → 0.25; a fourth enemy is recorded but causes no further drop.
            if (!enemiesAffectedBy.Contains(e))
            {
                if (!DebugDefines.bGodMode)
                {
                    if (fSlowDownMultiplier > fSlowIncrement)
                    {
                        fSlowDownMultiplier -= fSlowIncrement;
                    }
                    enemiesAffectedBy.Add(e);
                }
            }
        }

        public void RemoveSlowDown(Enemy e)
        {
            if (enemiesAffectedBy.Contains(e))
            {
                // Each enemy that leaves gives back one step while no more enemies are listed
                // than took a step (three, at 0.25 each); Update restores 1 once no enemy is left.
                if (enemiesAffectedBy.Count * fSlowIncrement < 1)
                {
                    fSlowDownMultiplier += fSlowIncrement;
                }
                enemiesAffectedBy.Remove(e);
            }
        }
    }
}
