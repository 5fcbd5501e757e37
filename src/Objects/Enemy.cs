/*
 * Base behaviour for hostile objects: each frame it refreshes the distance to the player and runs
 * the CheckState/HandleState pair that subclasses override. It also floats damage numbers upward
 * and drives a hit bounce. Damage enters through tookDamage, which lowers health, queues a
 * floating number that a timer later removes, starts the bounce and reports the hit to GameState.
 * Status effects are flags with timers that clear them, and Draw overlays their icons and the
 * queued numbers in screen space after the model. An enemy despawns in CheckState once its health
 * reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;


namespace quaroro.Objects
{
    /// <summary>
    /// Subclasses set model, type and tuning in their own constructors, which run after this one,
    /// so changing baseHealth there does not change health, which is already copied.
    /// </summary>
    public abstract class Enemy : GameObject
    {
        // Constructor
        public Enemy(Game game) : base (game)
        {
            poison = game.Content.Load<Texture2D>("Sprites/poison");
            stun = game.Content.Load<Texture2D>("Sprites/stunned");
            damageFont = game.Content.Load<SpriteFont>("Fonts/DamageText");
            takenDamage = new Queue<damageText>();
            player = Singleton<GameState>.Get().Player;
            // The radius is kept squared so it compares directly with the squared distance from
            // GetPlayerInfo; the default 16 becomes 256. A subclass that assigns a new radius must
            // square it again itself, as EnemyShooter does.
            AWARENESS_RADIUS *= AWARENESS_RADIUS;
            health = baseHealth;
        }

        /// <summary>
        /// One floating damage number: value is the text printed, and the offsets are screen pixels
        /// relative to the enemy's projected position.
        /// </summary>
        public class damageText
        {
            public int value;
            public int xOffset;
            public int yOffset;

            public damageText(int val, int x, int y)
            {
                value = val;
                xOffset = x;
                yOffset = y;
            }
        }

        // Update and Draw
        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);

            // While stunned the enemy neither moves, refreshes player info nor changes state, but
            // damage numbers and the bounce still animate.
            if (!stunned)
            {
                if(bShouldLerpToDestination)
                    LerpToDestination(fDeltaTime);

                GetPlayerInfo();

                CheckState();
                HandleState();
            }
            MoveDamageText();
            // A hit sets bBouncing and bOnWayUp; the upward phase targets the player's bounding
            // radius as a height and the downward phase returns to Z 0, both at rate 30.
            if (bBouncing)
            {
                if (bOnWayUp)
                {
                    BounceToZCoordinate( player.m_WorldBounds.Radius, fDeltaTime, 30.0f);
                }
                else if (!bOnWayUp )
                {
                    BounceToZCoordinate(0, fDeltaTime, 30.0f );
                }
            }
        }

        public override void Draw(float fDeltaTime)
        {
            base.Draw(fDeltaTime);

            // Projects the world position to screen pixels with the shared projection and camera
            // so the overlays follow the enemy; icons start 20 px left of and 60 px above that
            // point.
            Vector3 screenPos = Singleton<GraphicsManager>.Get().GraphicsDevice.Viewport.Project(Position, Singleton<GraphicsManager>.Get().Projection, Singleton<GameState>.Get().CameraMatrix, Matrix.Identity);
            Singleton<GraphicsManager>.Get().Batch.Begin();
            Vector2 tmp = new Vector2(screenPos.X - 20.0f, screenPos.Y - 60.0f);
            if (poisonDoT)
            {
                Singleton<GraphicsManager>.Get().Batch.Draw(poison, tmp, Color.White);
            }

            if (stunned)
            {
                // When both effects are active, the stun icon is drawn 15 px right of the poison
                // icon.
                tmp.X += 15.0f;
                Singleton<GraphicsManager>.Get().Batch.Draw(stun, tmp, Color.White);
            }

            // ElementAt walks the queue from its oldest entry, so numbers are drawn oldest first;
            // tmp is reused and fully overwritten for each one.
            for (int i = 0; i < damageTaken.Count; i ++)
            {
                tmp.X = screenPos.X + damageTaken.ElementAt(i).xOffset;
                tmp.Y = screenPos.Y + damageTaken.ElementAt(i).yOffset;
                Singleton<GraphicsManager>.Get().Batch.DrawString(damageFont, damageTaken.ElementAt(i).value.ToString(), tmp, Color.Orange);
            }
            Singleton<GraphicsManager>.Get().Batch.End();
        }
        public Vector3 Offset
        {
            get { return offset; }
        }
        /// <summary>
        /// Called every Update, so each number rises 2 px per frame; at 60 frames a second that is
        /// about 144 px over the 1.2 s it lives.
        /// </summary>
        protected void MoveDamageText()
        {
            foreach (damageText dText in damageTaken)
            {
                dText.yOffset -= 2;
            }
        }

        public int Health
        {
            get { return health; }
            set { health = value; }
        }

        public int ExpValue
        {
            get { return expValue; }
            set { expValue = value; }
        }
        
        public int BaseDamage
        {
            get { return baseDamage; }
            set { baseDamage = value; }
        }

        public int Damage
        {
            get { return damage; }
        }
        /// <summary>
        /// Same queue as takenDamage: tookDamage adds to the back and removeDamage takes from the
        /// front.
        /// </summary>
        public Queue<damageText> damageTaken
        {
            get { return takenDamage; }
        }

        // Enemy Info - overriden by derived classes
        protected class EnemyState
        {
            /// <summary>
            /// State names are plain strings compared with ==; subclasses add more names, and State
            /// stays null until a CheckState override sets it.
            /// </summary>
            private const string idle = "idle";
            private const string dead = "dead";

            protected string state;
            public string State
            {
                get { return state; }
                set { state = value; }
            }

            public string Idle
            {
                get { return idle; }
            }

            public string Dead
            {
                get { return dead; }
            }


        }
        /// <summary>
        /// Holds the type this enemy was given plus the fixed names from GlobalDefines to compare
        /// against, as tookDamage does to keep bosses from bouncing.
        /// </summary>
        public class EnemyType
        {
            private String type;
            public String Type
            {
                get { return type; }
                set { type = value; }
            }

            private String grunt = GlobalDefines.GRUNT;
            public String Grunt
            {
                get { return grunt; }
            }

            private String gruntSmall = GlobalDefines.GRUNT_SMALL;
            public String GruntSmall
            {
                get { return gruntSmall; }
            }

            private String shooter = GlobalDefines.SHOOTER;
            public String Shooter
            {
                get { return shooter; }
            }

            private String boss = GlobalDefines.BOSS;
            public String Boss
            {
                get { return boss; }
            }
        }



        // Helper Functions
        public void setDifficulty(eGameDifficulty Difficulty)
        {
            // Easy resets health to 100 and damage to the base value; the other levels leave
            // health unchanged and add baseDamage to the current damage, so repeated calls add up,
            // e.g. damage 0 and baseDamage 5 give 5, then 10.
            if (Difficulty == eGameDifficulty.Easy)
            {
                health = 100;
                damage = baseDamage;
            }
            else if (Difficulty == eGameDifficulty.Normal)
            {
                health = health;
                damage = damage + baseDamage;
            }
            else
            {
                health = health;
                damage = damage + baseDamage;
            }

        }
        /// <summary>
        /// Both results feed CheckState in subclasses; the squared distance matches the squared
        /// AWARENESS_RADIUS, e.g. a player 10 units away gives 100, inside the default 256.
        /// </summary>
        protected void GetPlayerInfo()
        {
            // get the player's info used for states

            // squared distance
            fDistanceFromPlayer = Vector3.DistanceSquared(player.Position, m_vPos);

            vFromSelfToPlayer = player.Position - Position;

        }

        /// <summary>
        /// The base check only despawns at zero or negative health; overrides call it first and
        /// then run their own logic in the same frame.
        /// </summary>
        protected virtual void CheckState()
        {
            // check the state of enemy
            if (health <= 0)
            {
                Singleton<GameState>.Get().DespawnEnemy(this);
            }
        }

        /// <summary>
        /// Empty hook for subclasses that acts on the state chosen in CheckState; Update calls it
        /// right after CheckState.
        /// </summary>
        protected virtual void HandleState()
        {
            // handle the enemy state
        }

        protected void FaceDestination()
        {
            Vector3 vDir = m_vDestination - m_vPos;
            CalcRotation(vDir);
        }

        protected void FaceTarget()
        {
            Vector3 vDir = Singleton<GameState>.Get().Player.Position - m_vPos;
            CalcRotation(vDir);
        }
        /// <summary>
        /// Picks a point 3 to 5 whole units from origin at a random angle in the XY plane, keeping
        /// origin's Z, and retries while this enemy's bounds overlap any entry in nearbyEnemies.
        /// Example: theta 0 and distance 4 give origin plus (4, 0).
        /// </summary>
        public void MoveToRandomPosition( Vector3 origin )
        {
            Vector3 dest = new Vector3(origin.X, origin.Y, origin.Z);
            do
            {
                // get a random position
                double theta = rand.NextDouble() * 2 * MathHelper.Pi;
                int distanceToMove = rand.Next(3, 6);

                dest.X = (float)System.Math.Cos(theta) * distanceToMove + origin.X;
                dest.Y = (float)System.Math.Sin(theta) * distanceToMove + origin.Y;

                MoveTo(dest);

            }while (OverlappingEnemy());
        }
        
        /// <summary>
        /// Guarded by poisoned: it deals 15 at once, ApplyPoison runs from the Poison 1 timer, and
        /// End Poison at 6 s removes that timer and hides the icon. Old timers are removed first,
        /// so a renewed poison restarts both.
        /// </summary>
        public virtual void Poisoned()
        {
            if (!poisoned)
            {
                poisonDoT = true;
                poisoned = true;
                // Clear Timers
                m_Timer.RemoveTimer("Poison 1");
                m_Timer.RemoveTimer("End Poison");

                tookDamage(15);
                m_Timer.AddTimer("Poison 1", 1.0f, ApplyPoison, true);
                m_Timer.AddTimer("End Poison", 6.0f, EndPoison, false);
            }
        }

        /// <summary>
        /// A stun lasts 1.25 s unless a hit ends it early, because tookDamage clears the flag.
        /// </summary>
        public virtual void Stunned()
        {
            if (!stunned)
            {
                stunned = true;
                m_Timer.AddTimer("Stun", 1.25f, ResetStunned, false);
            }
        }

        public void ResetStunned()
        {
            stunned = false;
        }

        /// <summary>
        /// A bomb deals 20 damage, and further bombs are ignored for 1 s through the bombed flag.
        /// </summary>
        public void Bombed()
        {
            if (!bombed)
            {
                bombed = true;
                tookDamage(20);
                m_Timer.AddTimer("Bombed", 1.0f, ResetBombed, false);
            }
        }
        public void ResetBombed()
        {
            bombed = false;
        }

        /// <summary>
        /// With an empty nearbyEnemies list this returns false at once.
        /// </summary>
        private bool OverlappingEnemy()
        {
            foreach (Enemy enemy in nearbyEnemies)
            {
                if (enemy.m_WorldBounds.Intersects( m_WorldBounds ))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Offsets fall in [-30, 29] horizontally and [-60, -1] vertically, so numbers start above
        /// the enemy, and the value is stored negated for display. Each number gets a 1.2 s timer
        /// that dequeues the oldest, which matches insertion order because all share that lifetime.
        /// The timer name joins damage and offsets, e.g. 10, 5 and -20 give "105-20".
        /// </summary>
        public virtual void tookDamage(int damage)
        {
            health -= damage;
            // Any hit ends a stun immediately.
            stunned = false;
            Random rand = new Random();
            int xOffset = rand.Next(-30, 30);
            int yOffset = rand.Next(-60, 0);
            damageTaken.Enqueue(new damageText(damage * -1, xOffset, yOffset));
            String name = damage.ToString() + xOffset.ToString() + yOffset.ToString();
            m_Timer.AddTimer(name, 1.2f, removeDamage, false);

            // Bosses take damage without the bounce.
            if (type.Type != type.Boss)
            {
                bBouncing = true;
                bOnWayUp = true;
            }

            Singleton<GameState>.Get().EnemyDamaged(damage);
        }
        protected void removeDamage()
        {
            damageTaken.Dequeue();
        }

        protected void ApplyPoison()
        {
            tookDamage(10);
            // Clearing poisoned here lets Poisoned start a fresh poison after the first tick.
            poisoned = false;
        }
        protected void EndPoison()
        {
            poisonDoT = false;
            m_Timer.RemoveTimer("Poison 1");
        }

        /// <summary>
        /// Only sets the flag; subclasses read bWallCollision or override this to react.
        /// </summary>
        public virtual void WallCollision()
        {
            bWallCollision = true;
        }

        public void NoWallCollision()
        {
            bWallCollision = false;
        }

        // Class Members
        protected EnemyType type = new EnemyType();
        protected static int MAX_FRAME_CHECK = 10;
        protected Random rand = new Random();
        protected LinkedList<Enemy> nearbyEnemies = new LinkedList<Enemy>();
        protected Player player;
        protected bool bFirstSpottedPlayer;
        protected float fDistanceFromPlayer;
        /// <summary>
        /// Unsquared default; the constructor squares it.
        /// </summary>
        protected float AWARENESS_RADIUS = 16.0f;
        protected Vector3 vFromSelfToPlayer;
        protected Vector3 offset;
        protected float fBaseAttackFrequency;
        protected float fAttackFrequency;
        /// <summary>
        /// Update calls LerpToDestination only while this is true.
        /// </summary>
        protected bool bShouldLerpToDestination = true;
        protected bool bWallCollision = false;
        protected bool bombed;
        protected bool poisoned;
        /// <summary>
        /// Public so other objects can read it; Update and BasicShot skip their actions while it is
        /// set.
        /// </summary>
        public bool stunned;
        /// <summary>
        /// poisonDoT drives the icon for the full 6 s, while poisoned only blocks re-poisoning
        /// until the first tick.
        /// </summary>
        protected bool poisonDoT;
        protected Texture2D poison;
        protected Texture2D stun;
        protected int baseHealth = 100;
        protected int health;
        protected SpriteFont damageFont;
        protected int expValue = 25;
        protected int baseDamage;
        protected int damage;
        protected Queue<damageText> takenDamage;
    }
}
