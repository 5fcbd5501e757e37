/*
 * Tests the player's abilities on the shared game by stepping frames with chosen keys held. They
 * check each ability slot's damage, particles, mana cost and cooldown, and the particle effects
 * that PhysicsManager applies to enemies. OpenAllSlots picks which ability each slot uses by
 * setting State.abilities. The level-up and stats screens are driven with clicks at fixed screen
 * points.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using quaroro.Objects;
using quaroro.UI;
using Xunit;

namespace quaroro.Tests
{
    public class AbilityTests : GameTest
    {
        public AbilityTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// The ground point under the system mouse, where the player's aimed abilities go.
        /// </summary>
        private Vector3 Aim()
        {
            // This reads the system mouse directly, not the state the tests pass to InputManager.
            Microsoft.Xna.Framework.Input.MouseState ms = Microsoft.Xna.Framework.Input.Mouse.GetState();
            Vector3 near = State.PointToVector3(new Point(ms.X, ms.Y), 0);
            Vector3 far = State.PointToVector3(new Point(ms.X, ms.Y), 1);
            // The screen point is unprojected at depth 0 and depth 1, which gives a ray from the
            // camera through the cursor.
            Ray ray = new Ray(near, Vector3.Normalize(far - near));
            // Nullable.Value throws if the ray misses the ground.
            return near + ray.Direction * ray.Intersects(State.ground).Value;
        }

        private Vector3 AimDirection()
        {
            Vector3 dir = Aim() - Player.Position;
            // Z is dropped before normalizing, so the direction lies flat along the ground.
            dir.Z = 0;
            return Vector3.Normalize(dir);
        }

        private void OpenAllSlots(params int[] abilities)
        {
            State.setAbilityTwo();
            State.setAbilityThree();
            State.setAbilityFour();
            for (int i = 0; i < State.abilities.Length; i++)
            {
                // Only the listed indices are left true. For example, OpenAllSlots(1) turns on
                // ability 1 alone.
                State.abilities[i] = abilities.Contains(i);
            }
        }

        [Fact]
        public void KeyOneStabsEveryEnemyAroundThePlayer()
        {
            NewGame();
            Enemy near = AddEnemy(GlobalDefines.GRUNT, new Vector3(1, 0, 0));
            // This grunt is 8 units away, out of reach of the stab.
            Enemy far = AddEnemy(GlobalDefines.GRUNT, new Vector3(0, 8, 0));

            Step(Keys.D1);

            Assert.Equal(75, near.Health);
            Assert.Equal(100, far.Health);
            Assert.Equal("Models/Player_Stab", Player.ModelName);
            // One stab costs 1 mana, so 100 drops to 99.
            Assert.Equal(99, Player.Mana);
        }

        [Fact]
        public void AKeyDoesNothingInCooldownWithoutManaOrInAClosedSlot()
        {
            NewGame();
            Enemy near = AddEnemy(GlobalDefines.GRUNT, new Vector3(1, 0, 0));
            Step(Keys.D1);
            // D1 is a held binding and fires on every frame, so this checks that the cooldown
            // blocks the second hit in a row.
            Step(Keys.D1);
            Assert.Equal(75, near.Health);

            StepFor(0.3f);
            Step(Keys.D1);
            Assert.Equal(50, near.Health);

            StepFor(0.3f);
            Player.Mana = 0;
            // With no mana the cast fails, even with the cooldown over.
            Step(Keys.D1);
            Assert.Equal(50, near.Health);

            // Slot 2 opens at level 2.
            Player.Mana = 100;
            Step(Keys.D2);
            StepFor(0.5f);
            Assert.Equal(100, Player.Mana);
            Assert.Empty(State.Particles);
        }

        [Fact]
        public void ParticlesPoisonStunBombAndTheMissileHitsOnce()
        {
            NewGame();
            string[] names = { "Decay", "Stun", "Bomb Explosion", "Missile" };
            Enemy[] enemies = new Enemy[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Each shooter is 10 units from the next and far from the player. Its particle
                // starts on it and moves at almost no speed, so it stays on its enemy.
                enemies[i] = AddEnemy(GlobalDefines.SHOOTER, new Vector3(30 + 10 * i, 30, 0));
                Particle particle = new Particle(m_Game);
                particle.Position = enemies[i].Position;
                particle.Destination = enemies[i].Position + new Vector3(0, 0.01f, 0);
                particle.Speed = 0.001f;
                particle.SetName(names[i]);
                State.SpawnParticle(particle);
            }

            Step();

            // One frame of Decay takes 15 health, Bomb Explosion takes 20, and the Missile takes
            // 75, leaving 25.
            Assert.Equal(85, enemies[0].Health);
            Assert.True(enemies[1].stunned);
            Assert.Equal(80, enemies[2].Health);
            Assert.Equal(25, enemies[3].Health);
            Assert.DoesNotContain(State.Particles, p => p.GetName() == "Missile");

            Step();
            // The missile was despawned on the first frame, so nothing hits a second time.
            Assert.Equal(25, enemies[3].Health);
        }

        [Fact]
        public void TheLaserHitsEachEnemyOnItsPathOnce()
        {
            NewGame();
            OpenAllSlots(1);
            Enemy inPath = AddEnemy(GlobalDefines.GRUNT, Vector3.Zero);
            // The enemy is put 2 units from the player along the aim, which is on the laser's
            // path.
            inPath.MoveTo(Player.Position + AimDirection() * 2);
            int health = inPath.Health;

            Step(Keys.D1);

            Assert.Equal(health - 25, inPath.Health);
            Assert.Contains(State.WorldObjects, o => o is Laser);
            StepFor(0.1f);
            // The laser is still there a tenth of a second later, but it does not hit the same
            // enemy again.
            Assert.Equal(health - 25, inPath.Health);
        }

        [Fact]
        public void SlotTwoSpraysPoisonOrAStunWaveFromTheLevelUp()
        {
            NewGame();
            Enemy grunt = AddEnemy(GlobalDefines.GRUNT, new Vector3(60, 60, 0));
            Player.XP = 90;
            grunt.Health = 0;
            Step();

            Assert.Equal(2, Player.Level);
            Assert.IsType<UILevelUp>(Top);
            Assert.True(State.IsPaused);
            // A click 150 px below centre closes the level-up screen and unpauses the game.
            Click(new Point(Width / 2, Height / 2 + 150));
            Assert.Empty(State.UIScreens);

            Step(Keys.D2);
            StepFor(0.1f);
            // The slot's mana cost has been taken, give or take 2 points.
            Assert.True(Player.Mana < 100 - Player.manaCost[1] + 2);
            Assert.Contains(State.Particles, p => p.GetName() == "Decay");

            OpenAllSlots(3);
            // Waits out slot two's cooldown. Leftover Decay particles are cleared so only a new
            // Stun can pass the check.
            StepFor(5.5f);
            State.Particles.Clear();
            Step(Keys.D2);
            StepFor(0.1f);
            Assert.Contains(State.Particles, p => p.GetName() == "Stun");
        }

        [Fact]
        public void SlotThreeDrainsHealthOrDropsABombThatExplodes()
        {
            NewGame();
            OpenAllSlots(4);
            Step(Keys.D3);
            Player.Health = 50;
            State.EnemyDamaged(40);
            // While the drain is active, 40 damage dealt to enemies heals the player by 10.
            Assert.Equal(60, Player.Health);
            StepFor(5.1f);
            int health = Player.Health;
            State.EnemyDamaged(40);
            Assert.Equal(health, Player.Health);

            OpenAllSlots(5);
            StepFor(5.0f);
            Step(Keys.D3);
            Assert.Contains(State.Particles, p => p.GetName() == "Bomb");
            // The bomb becomes a Bomb Explosion particle about 1.7 s after it is dropped.
            StepFor(1.7f);
            Assert.Contains(State.Particles, p => p.GetName() == "Bomb Explosion");
        }

        [Fact]
        public void SlotFourFiresAMissileOrInfectsTheEnemyUnderTheMouse()
        {
            NewGame();
            OpenAllSlots(6);
            Step(Keys.D4);
            Assert.Contains(State.Particles, p => p.GetName() == "Missile");
            Assert.Equal(100 - Player.manaCost[3], Player.Mana);

            OpenAllSlots(7);
            StepFor(7.1f);
            Player.Mana = 100;
            Step(Keys.D4);
            // With no enemy under the mouse the infect cast fails and costs no mana.
            Assert.Equal(100, Player.Mana);

            Enemy target = AddEnemy(GlobalDefines.GRUNT, Vector3.Zero);
            target.MoveTo(Aim());
            Step();
            Step(Keys.D4);
            // The infected enemy leaves the enemy list and a Minion appears.
            Assert.DoesNotContain(target, State.Enemies);
            Assert.Contains(State.WorldObjects, o => o is Minion);
            Assert.Equal(100 - Player.manaCost[3], Player.Mana);
        }

        [Fact]
        public void SwitchOnTheStatsScreenGivesKeyOneTheLaser()
        {
            NewGame();
            Player.Level = 5;
            Step(Keys.S);
            // At level 5, a click 300 px left of centre and 50 px below it on the stats screen
            // moves key one from ability 0 to ability 1.
            Click(new Point(Width / 2 - 300, Height / 2 + 50));
            Assert.False(State.abilities[0]);
            Assert.True(State.abilities[1]);
            Step(Keys.Escape);

            Step(Keys.D1);
            Assert.Contains(State.WorldObjects, o => o is Laser);
            // The laser leaves the model as it was, while the stab uses Player_Stab.
            Assert.Equal("Models/Player", Player.ModelName);
        }
    }
}
