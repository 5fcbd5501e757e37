using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using quaroro.Objects;
using quaroro.Patterns;
using quaroro.UI;

namespace quaroro
{
    /// <summary>
    /// Holds the state of the game: the main menu or a run of the dungeon with its player, rooms,
    /// enemies and effects, and the stack of UI screens over it. Objects that despawn during a
    /// frame stay in their lists until the frame's loop is over.
    /// </summary>
    public class GameState
    {
        // Cooldown of each ability slot in seconds, as the level-up screen gives them.
        private static float[] fSlotCooldowns = { 0.25f, 5.0f, 10.0f, 7.0f };
        private const int STAB_DAMAGE = 25;
        private const float STAB_RANGE = 2.0f;
        private const int LASER_DAMAGE = 25;
        private const int ENEMIES_PER_ROOM = 3;

        private Game m_Game;
        private eGameState m_State = eGameState.None;
        private eGameState m_NextState = eGameState.None;
        private LinkedList<UIScreen> m_UIScreens = new LinkedList<UIScreen>();
        private bool m_bPaused;
        private eGameDifficulty m_Difficulty = eGameDifficulty.Normal;
        private Random m_Random = new Random();

        private Player m_Player;
        private BasicFollowCamera m_Camera;
        private List<Room> m_Rooms = new List<Room>();
        private List<Enemy> m_Enemies = new List<Enemy>();
        private List<Particle> m_Particles = new List<Particle>();
        private List<Laser> m_Lasers = new List<Laser>();
        private List<EnemyProjectile> m_EnemyProjectiles = new List<EnemyProjectile>();
        private List<GameObject> m_GameObjects = new List<GameObject>();
        private HashSet<GameObject> m_Removed = new HashSet<GameObject>();
        private bool m_bBossKilled;

        /// <summary>
        /// Two abilities per slot: key n uses index 2(n-1), or 2(n-1)+1 once switched.
        /// </summary>
        public bool[] abilities = new bool[8];
        private bool[] m_bSlotOpen = new bool[4];
        private float[] m_fCooldowns = new float[4];

        public DungeonBuilder m_Builder;
        public Plane ground = new Plane(Vector3.UnitZ, 0);

        #region Properties

        public eGameState State { get { return m_State; } }
        public Player Player { get { return m_Player; } }
        public List<Room> Rooms { get { return m_Rooms; } }
        public List<Enemy> Enemies { get { return m_Enemies; } }
        public List<Particle> Particles { get { return m_Particles; } }
        public List<EnemyProjectile> EnemyProjectiles { get { return m_EnemyProjectiles; } }
        public LinkedList<UIScreen> UIScreens { get { return m_UIScreens; } }

        public bool IsPaused
        {
            get { return m_bPaused; }
            set { m_bPaused = value; }
        }

        public eGameDifficulty Difficulty
        {
            get { return m_Difficulty; }
            set { m_Difficulty = value; }
        }

        public Matrix CameraMatrix
        {
            get { return m_Camera == null ? Matrix.Identity : m_Camera.CameraMatrix; }
        }

        /// <summary>
        /// Everything in the world that draws, rooms first.
        /// </summary>
        public IEnumerable<GameObject> WorldObjects
        {
            get
            {
                return m_Rooms.Cast<GameObject>().Concat(m_Enemies).Concat(m_Particles).Concat(m_Lasers)
                    .Concat(m_EnemyProjectiles).Concat(m_GameObjects).Concat(new GameObject[] { m_Player });
            }
        }

        #endregion

        #region States

        public void Start(Game game)
        {
            m_Game = game;
        }

        /// <summary>
        /// The new state takes effect at the start of the next Update.
        /// </summary>
        public void SetState(eGameState state)
        {
            m_NextState = state;
        }

        public void Exit()
        {
            m_Game.Exit();
        }

        /// <summary>
        /// Ends the run, won or lost, and goes back to the main menu.
        /// </summary>
        public void GameOver(bool bWon)
        {
            SetState(eGameState.MainMenu);
        }

        private void ApplyState(eGameState state)
        {
            m_State = state;
            m_UIScreens.Clear();
            m_bPaused = false;
            ClearWorld();
            if (state == eGameState.MainMenu)
            {
                m_Camera = null;
                m_UIScreens.AddLast(new UIMainMenu(m_Game.Content));
            }
            else if (state == eGameState.Gameplay)
            {
                StartGame();
            }
        }

        private void StartGame()
        {
            m_Player = new Player(m_Game);
            m_Player.Load();
            abilities = new bool[8];
            abilities[0] = true;
            m_bSlotOpen = new bool[] { true, false, false, false };
            m_fCooldowns = new float[4];
            m_Camera = new BasicFollowCamera(m_Game, m_Player);
            m_Builder = new DungeonBuilder(this);
            m_Builder.BuildLevel();
            m_Camera.Update(0);
        }

        /// <summary>
        /// Builds the next, larger level around the same player.
        /// </summary>
        private void NextLevel()
        {
            ClearWorld();
            m_Builder.BuildLevel();
            Singleton<SoundManager>.Get().EndBackgroundMusic();
            Singleton<SoundManager>.Get().PlaySoundCue("GameMusic");
        }

        private void ClearWorld()
        {
            m_Rooms.Clear();
            m_Enemies.Clear();
            m_Particles.Clear();
            m_Lasers.Clear();
            m_EnemyProjectiles.Clear();
            m_GameObjects.Clear();
            m_Removed.Clear();
            m_bBossKilled = false;
        }

        #endregion

        #region Update

        public void Update(float fDeltaTime)
        {
            if (m_NextState != eGameState.None)
            {
                eGameState state = m_NextState;
                m_NextState = eGameState.None;
                ApplyState(state);
            }

            InputManager input = Singleton<InputManager>.Get();
            if (m_UIScreens.Count > 0)
            {
                UIScreen top = m_UIScreens.Last.Value;
                if (input.IsTriggered(eBindings.UI_Exit) && top.m_bCanExit)
                {
                    PopUI();
                }
                else
                {
                    top.Update(fDeltaTime);
                }
            }
            else if (m_State == eGameState.Gameplay)
            {
                HandleGameplayInput(input);
            }

            if (m_State == eGameState.Gameplay && !m_bPaused)
            {
                UpdateWorld(fDeltaTime);
            }
        }

        private void HandleGameplayInput(InputManager input)
        {
            if (input.IsTriggered(eBindings.UI_Exit))
            {
                PushUI(new UIPauseMenu(m_Game.Content));
                return;
            }
            if (input.IsTriggered(eBindings.UI_Skill))
            {
                PushUI(new UIStatsMenu(m_Game.Content));
                return;
            }
            if (input.IsTriggered(eBindings.UI_LevelUp))
            {
                ShowLevelUp();
                return;
            }

            if (input.IsTriggered(eBindings.Ability_1)) UseAbility(0);
            if (input.IsTriggered(eBindings.Ability_2)) UseAbility(1);
            if (input.IsTriggered(eBindings.Ability_3)) UseAbility(2);
            if (input.IsTriggered(eBindings.Ability_4)) UseAbility(3);

            if (input.IsTriggered(eBindings.DEV_SpawnEnemyShooter)) SpawnEnemy(GlobalDefines.SHOOTER);
            if (input.IsTriggered(eBindings.DEV_SpawnEnemyGrunt)) SpawnEnemy(GlobalDefines.GRUNT);
            if (input.IsTriggered(eBindings.DEV_NextLevel)) NextLevel();

            // A click sends the player to the ground point under the mouse; holding keeps it
            // following.
            if (input.LeftHeld || input.LeftClicked)
            {
                Vector3 near = PointToVector3(input.MousePosition, 0);
                Vector3 far = PointToVector3(input.MousePosition, 1);
                Ray ray = new Ray(near, Vector3.Normalize(far - near));
                float? distance = ray.Intersects(ground);
                if (distance.HasValue)
                {
                    m_Player.Destination = near + ray.Direction * distance.Value;
                }
            }
        }

        private void UpdateWorld(float fDeltaTime)
        {
            for (int i = 0; i < m_fCooldowns.Length; i++)
            {
                m_fCooldowns[i] = Math.Max(0, m_fCooldowns[i] - fDeltaTime);
            }

            // Collisions come first, so a wall's push-back reaches Player.Update before a held
            // button sets the destination again.
            Singleton<PhysicsManager>.Get().Update(fDeltaTime);
            RemoveDespawned();

            // Lists are walked on copies: an update may spawn new objects, which start next frame.
            m_Player.Update(fDeltaTime);
            foreach (Enemy enemy in m_Enemies.ToList()) enemy.Update(fDeltaTime);
            foreach (Particle particle in m_Particles.ToList()) particle.Update(fDeltaTime);
            foreach (Laser laser in m_Lasers.ToList()) laser.Update(fDeltaTime);
            foreach (EnemyProjectile projectile in m_EnemyProjectiles.ToList()) projectile.Update(fDeltaTime);
            foreach (GameObject obj in m_GameObjects.ToList()) obj.Update(fDeltaTime);
            m_Camera.Update(fDeltaTime);
            RemoveDespawned();

            if (m_bBossKilled)
            {
                NextLevel();
            }
        }

        private void RemoveDespawned()
        {
            m_Enemies.RemoveAll(m_Removed.Contains);
            m_Particles.RemoveAll(m_Removed.Contains);
            m_Lasers.RemoveAll(m_Removed.Contains);
            m_EnemyProjectiles.RemoveAll(m_Removed.Contains);
            m_GameObjects.RemoveAll(m_Removed.Contains);
            m_Removed.Clear();
        }

        #endregion

        #region UI

        private void PushUI(UIScreen screen)
        {
            m_UIScreens.AddLast(screen);
            m_bPaused = true;
        }

        public void PopUI()
        {
            UIScreen top = m_UIScreens.Last.Value;
            m_UIScreens.RemoveLast();
            top.OnExit();
        }

        public void ShowLevelUp()
        {
            PushUI(new UILevelUp(m_Game.Content, m_Player.Level));
        }

        #endregion

        #region Abilities

        public void SetAbility(int index)
        {
            abilities[index] = true;
        }

        public void setAbilityTwo()
        {
            m_bSlotOpen[1] = true;
        }

        public void setAbilityThree()
        {
            m_bSlotOpen[2] = true;
        }

        public void setAbilityFour()
        {
            m_bSlotOpen[3] = true;
        }

        /// <summary>
        /// Uses the ability set in the slot if the slot is open, off cooldown and paid for.
        /// </summary>
        private void UseAbility(int slot)
        {
            int ability = abilities[2 * slot] ? 2 * slot : (abilities[2 * slot + 1] ? 2 * slot + 1 : -1);
            if (!m_bSlotOpen[slot] || ability < 0 || m_fCooldowns[slot] > 0 || m_Player.Mana < m_Player.manaCost[slot])
            {
                return;
            }

            bool bSpent = true;
            switch (ability)
            {
                case 0: Stab(); break;
                case 1: m_Player.Laser(); break;
                case 2: m_Player.SetDecay(); break;
                case 3: m_Player.Stun(); break;
                case 4: m_Player.HealthDrain(); break;
                case 5: m_Player.Bomb(); break;
                case 6: m_Player.Missile(); break;
                // Infect returns false when it took an enemy over.
                case 7: bSpent = !m_Player.Infect(); break;
            }

            if (bSpent)
            {
                m_Player.Mana -= m_Player.manaCost[slot];
                m_fCooldowns[slot] = fSlotCooldowns[slot];
            }
        }

        /// <summary>
        /// Stabs outwards, dealing damage to every enemy around the player.
        /// </summary>
        private void Stab()
        {
            m_Player.attackAnim(1);
            BoundingSphere reach = new BoundingSphere(m_Player.Position, STAB_RANGE);
            foreach (Enemy enemy in m_Enemies.ToList())
            {
                if (reach.Intersects(enemy.WorldBounds))
                {
                    enemy.tookDamage(STAB_DAMAGE);
                }
            }
        }

        /// <summary>
        /// Each enemy touching a segment of the laser takes its damage once.
        /// </summary>
        public void LaserEffect()
        {
            foreach (Enemy enemy in m_Enemies.ToList())
            {
                if (m_Lasers.Any(laser => laser.WorldBounds.Intersects(enemy.WorldBounds)))
                {
                    enemy.tookDamage(LASER_DAMAGE);
                }
            }
        }

        public void EnemyDamaged(int damage)
        {
            m_Player.EnemyDamaged(damage);
        }

        /// <summary>
        /// The enemy whose bounds hold the ground point, or null.
        /// </summary>
        public Enemy SelectEnemy(Vector3 point)
        {
            foreach (Enemy enemy in m_Enemies)
            {
                Vector3 centre = enemy.WorldBounds.Center;
                if (Vector2.Distance(new Vector2(point.X, point.Y), new Vector2(centre.X, centre.Y)) <= enemy.WorldBounds.Radius)
                {
                    return enemy;
                }
            }
            return null;
        }

        #endregion

        #region Spawning

        /// <summary>
        /// Adds a room of the level. The player starts in the start room; every other room but the
        /// boss room gets a few enemies.
        /// </summary>
        public void SpawnRoom(string model, float fAngle, int x, int y, int startY)
        {
            Room room = new Room(m_Game, model, fAngle, x, y, startY);
            room.Load();
            m_Rooms.Add(room);

            if (model == "Room/Start_Room")
            {
                m_Player.MoveTo(room.Position);
            }
            else if (model != "Room/Boss_Room")
            {
                string[] types = { GlobalDefines.GRUNT, GlobalDefines.GRUNT_SMALL, GlobalDefines.SHOOTER };
                for (int i = 0; i < ENEMIES_PER_ROOM; i++)
                {
                    Enemy enemy = CreateEnemy(types[m_Random.Next(types.Length)]);
                    enemy.MoveToRandomPosition(room.Position);
                }
            }
        }

        /// <summary>
        /// Spawns the enemy named by one of GlobalDefines' type strings: the boss in the boss room,
        /// the others near the player.
        /// </summary>
        public void SpawnEnemy(string type)
        {
            Enemy enemy = CreateEnemy(type);
            if (type == GlobalDefines.BOSS)
            {
                enemy.MoveTo(m_Rooms.First(r => r.ModelName == "Room/Boss_Room").Position);
            }
            else
            {
                enemy.MoveToRandomPosition(m_Player.Position);
            }
        }

        private Enemy CreateEnemy(string type)
        {
            Enemy enemy;
            if (type == GlobalDefines.GRUNT) enemy = new EnemyGrunt(m_Game);
            else if (type == GlobalDefines.GRUNT_SMALL) enemy = new EnemyGruntSmall(m_Game);
            else if (type == GlobalDefines.SHOOTER) enemy = new EnemyShooter(m_Game);
            else enemy = new Boss(m_Game);

            enemy.setDifficulty(m_Difficulty);
            enemy.Load();
            m_Enemies.Add(enemy);
            return enemy;
        }

        /// <summary>
        /// Takes the enemy out after this frame's loop and gives the kill to the player, once.
        /// </summary>
        public void DespawnEnemy(Enemy enemy)
        {
            if (m_Enemies.Contains(enemy) && m_Removed.Add(enemy))
            {
                m_Player.EnemyKilled(enemy);
                if (enemy is Boss)
                {
                    m_bBossKilled = true;
                }
            }
        }

        public void SpawnEnemyProjectile(Vector3 vPos)
        {
            SpawnProjectile(new EnemyProjectile(m_Game), vPos);
        }

        public void SpawnBossProjectile(Vector3 vPos, int damage)
        {
            SpawnProjectile(new BossProjectile(m_Game, damage), vPos);
        }

        private void SpawnProjectile(EnemyProjectile projectile, Vector3 vPos)
        {
            projectile.Position = vPos;
            projectile.Init();
            projectile.Load();
            m_EnemyProjectiles.Add(projectile);
        }

        public void SpawnParticle(Particle particle)
        {
            particle.Load();
            m_Particles.Add(particle);
        }

        public void DespawnParticle(Particle particle)
        {
            m_Removed.Add(particle);
        }

        public void SpawnLaser(Laser laser)
        {
            laser.Load();
            m_Lasers.Add(laser);
        }

        public void DespawnLaser(Laser laser)
        {
            m_Removed.Add(laser);
        }

        public void SpawnGameObject(GameObject obj)
        {
            obj.Load();
            m_GameObjects.Add(obj);
        }

        /// <summary>
        /// Takes the object out of the world, after this frame's loop or at once.
        /// </summary>
        public void RemoveGameObject(GameObject obj, bool bAfterUpdate)
        {
            m_Removed.Add(obj);
            if (!bAfterUpdate)
            {
                RemoveDespawned();
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// The world point under a screen point, at a depth from 0 (near plane) to 1 (far plane).
        /// </summary>
        public Vector3 PointToVector3(Point point, float fDepth)
        {
            GraphicsManager graphics = Singleton<GraphicsManager>.Get();
            return graphics.GraphicsDevice.Viewport.Unproject(new Vector3(point.X, point.Y, fDepth), graphics.Projection, CameraMatrix, Matrix.Identity);
        }

        /// <summary>
        /// How far from the start toward the end the first active wall stands; float.MaxValue when
        /// none is in the way.
        /// </summary>
        public float DistanceToWall(Vector3 vFrom, Vector3 vTo)
        {
            Ray ray = new Ray(vFrom, Vector3.Normalize(vTo - vFrom));
            float fNearest = float.MaxValue;
            foreach (Room room in m_Rooms)
            {
                foreach (Wall wall in room.Bounds)
                {
                    float? fDistance = ray.Intersects(wall.Bounds);
                    if (wall.Active && fDistance.HasValue && fDistance.Value < fNearest)
                    {
                        fNearest = fDistance.Value;
                    }
                }
            }
            return fNearest;
        }

        #endregion
    }
}
