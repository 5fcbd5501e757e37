/*
 * Runs the game one frame at a time through a shared test base and checks gameplay rules against
 * the live game state: how the dungeon is built, movement by mouse, walls, the boss room event,
 * what enemies do on contact, the grunt speed bonus, projectiles, level progress, death and
 * despawning. Most tests first call NewGame so they start from a fresh level, then step frames and
 * assert on State and Player. The boss room lookup and the helper that walks into its event box
 * are shared by the two tests that need the boss.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using quaroro.Objects;
using quaroro.UI;
using Xunit;

namespace quaroro.Tests
{
    public class GameplayTests : GameTest
    {
        public GameplayTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// Single throws if there is no boss room or more than one, so every use of this property
        /// also checks that exactly one exists.
        /// </summary>
        private Room BossRoom { get { return State.Rooms.Single(r => r.ModelName == "Room/Boss_Room"); } }

        private void EnterBossRoom()
        {
            // Zeroing Z in both terms puts the player at the X/Y midpoint of the event box on the
            // ground, e.g. Min (10,20,-1) and Max (14,30,5) give (12,25,0); the Step after it lets
            // the game react to the new position.
            Player.MoveTo(BossRoom.EventBox.Min * new Vector3(0.5f, 0.5f, 0) + BossRoom.EventBox.Max * new Vector3(0.5f, 0.5f, 0));
            Step();
        }

        [Fact]
        public void NewGameBuildsADungeonWithThePlayerInTheStartRoom()
        {
            State.SetState(eGameState.Gameplay);
            // One Step follows the state change so that the dungeon exists before it is checked.
            Step();

            Room start = State.Rooms.Single(r => r.ModelName == "Room/Start_Room");
            Assert.Equal(start.Position, Player.Position);
            Assert.Single(State.Rooms, r => r.ModelName == "Room/Boss_Room");
            Assert.NotEmpty(State.Enemies);
            // No boss exists until the boss room is entered.
            Assert.DoesNotContain(State.Enemies, e => e is Boss);
        }

        [Fact]
        public void HoldingTheLeftButtonSendsThePlayerToTheGroundUnderTheMouse()
        {
            NewGame();
            // The target pixel is 60 right and 60 below the screen centre, so it maps to ground
            // away from the player's own spot.
            Point mouse = new Point(Width / 2 + 60, Height / 2 + 60);
            Vector3 start = Player.Position;
            // The view is read before the step so the destination is projected with the camera
            // that was in use when the click was handled, not a camera that has since moved.
            Matrix view = State.CameraMatrix;
            StepWith(new KeyboardState(), Mouse(mouse, true), FRAME);

            // Precision 3 compares to three decimal places, so the picked point has to lie on the
            // Z = 0 ground plane.
            Assert.Equal(0, Player.Destination.Z, 3);
            Vector3 screen = Patterns.Singleton<GraphicsManager>.Get().GraphicsDevice.Viewport.Project(Player.Destination,
                Patterns.Singleton<GraphicsManager>.Get().Projection, view, Matrix.Identity);
            // Precision 0 rounds both values to whole pixels, so projecting the destination back
            // has to land on the clicked pixel.
            Assert.Equal(mouse.X, screen.X, 0);
            Assert.Equal(mouse.Y, screen.Y, 0);

            Vector3 goal = Player.Destination;
            Step();
            // One more frame is enough to bring the player nearer the goal than where it started.
            Assert.True(Vector3.Distance(Player.Position, goal) < Vector3.Distance(start, goal));
        }

        [Fact]
        public void AWallStopsThePlayer()
        {
            NewGame();
            Room start = State.Rooms.Single(r => r.ModelName == "Room/Start_Room");
            Wall wall = start.Bounds[0];
            // Z is zeroed so the wall centre sits on the ground plane the player walks on.
            Vector3 centre = (wall.Bounds.Min + wall.Bounds.Max) / 2;
            centre.Z = 0;
            // The sign of this signed plane distance records which side of the wall the player
            // starts on.
            float fSide = wall.wallPlane.DotCoordinate(Player.Position);

            // The button is held over a point past the wall, as a player moves.
            Vector3 past = Player.Position + (centre - Player.Position) * 1.5f;
            Vector3 screen = Patterns.Singleton<GraphicsManager>.Get().GraphicsDevice.Viewport.Project(past,
                Patterns.Singleton<GraphicsManager>.Get().Projection, State.CameraMatrix, Matrix.Identity);
            // The projected point has to fall inside the window, or the held button could not aim
            // at it.
            Assert.InRange(screen.X, 0, Width);
            Assert.InRange(screen.Y, 0, Height);
            for (float t = 0; t < 3.0f; t += FRAME)
            {
                StepWith(new KeyboardState(), Mouse(new Point((int)screen.X, (int)screen.Y), true), FRAME);
            }

            // The sign is unchanged after three seconds of pushing, so the player never crossed
            // the plane.
            Assert.Equal(System.Math.Sign(fSide), System.Math.Sign(wall.wallPlane.DotCoordinate(Player.Position)));

            // A start room at angle 0 is shut at the corners of its end wall too.
            State.SpawnRoom("Room/Start_Room", 0, -3, 0, 0);
            Room room = State.Rooms.Last();
            // The button comes up over the old room first; then the player heads for a corner.
            Step();
            Player.MoveTo(room.Position + new Vector3(2, -5.5f, 0));
            // The destination lies beyond the offset the player starts at, so the player walks
            // toward the corner of the end wall.
            Player.Destination = room.Position + new Vector3(8, -11.5f, 0);
            StepFor(3.0f);
            // The player must stay inside a box 10 wide and 20 tall around the room position,
            // which holds only if the corner stops it.
            Assert.InRange(Player.Position.X, room.Position.X - 5, room.Position.X + 5);
            Assert.InRange(Player.Position.Y, room.Position.Y - 10, room.Position.Y + 10);
        }

        [Fact]
        public void TheEventWallShutsTheBossRoomAndBringsTheBoss()
        {
            NewGame();
            Room room = BossRoom;
            // Before entry at least one wall is inactive, leaving the room open.
            Assert.Contains(room.Bounds, w => !w.Active);

            EnterBossRoom();

            // Assert.Single also shows that, after entry, the boss is the only enemy in the list.
            Boss boss = Assert.IsType<Boss>(Assert.Single(State.Enemies));
            // The boss comes at the room's centre and has taken at most its first step.
            Assert.InRange(Vector3.Distance(room.Position, boss.Position), 0, boss.Speed * FRAME + 0.001f);
            Assert.All(room.Bounds, w => Assert.True(w.Active));
            // No wall takes the event box as its own bounds.
            Assert.DoesNotContain(room.Bounds, w => w.Bounds == room.EventBox);

            // It chases at its own speed, and stands still while stunned.
            Vector3 vLast = boss.Position;
            Step();
            // A step moves the boss by Speed times FRAME, within 0.001.
            Assert.InRange(Vector3.Distance(vLast, boss.Position), boss.Speed * FRAME - 0.001f, boss.Speed * FRAME + 0.001f);
            boss.Stunned();
            vLast = boss.Position;
            Step();
            Assert.Equal(vLast, boss.Position);
        }

        [Fact]
        public void ALoneGruntHitsThePlayerAndALoneSmallGruntLatchesOn()
        {
            NewGame();
            AddEnemy(GlobalDefines.GRUNT, new Vector3(3, 3, 0));
            int health = Player.Health;
            // The loop ends as soon as health drops, or after 180 frames.
            for (int i = 0; i < 180 && Player.Health == health; i++)
            {
                Step();
            }
            Assert.True(Player.Health < health);

            // A second NewGame clears the first grunt so that only the small grunt is tested.
            NewGame();
            AddEnemy(GlobalDefines.GRUNT_SMALL, new Vector3(3, 3, 0));
            // The multiplier starts at 1, and any value below it shows the small grunt has latched
            // on.
            for (int i = 0; i < 180 && Player.SlowDownMultiplier == 1; i++)
            {
                Step();
            }
            Assert.True(Player.SlowDownMultiplier < 1);
        }

        [Fact]
        public void AGruntIsFasterBesideAnotherUntilItLeavesOrDies()
        {
            NewGame();
            Enemy grunt = AddEnemy(GlobalDefines.GRUNT, new Vector3(4, 0, 0));
            Enemy other = AddEnemy(GlobalDefines.GRUNT, new Vector3(4, 2, 0));
            // A grunt that was never a neighbour takes nothing away.
            AddEnemy(GlobalDefines.GRUNT, new Vector3(40, 0, 0));
            Step();
            // The two grunts are 2 apart, and the bonus is a single 0.25; the far grunt adds
            // nothing to it.
            Assert.Equal(grunt.BaseSpeed + 0.25f, grunt.Speed, 3);

            other.MoveTo(Player.Position + new Vector3(40, 0, 0));
            Step();
            // Moving the neighbour 40 away takes the bonus off on the next frame.
            Assert.Equal(grunt.BaseSpeed, grunt.Speed, 3);

            other.MoveTo(grunt.Position + new Vector3(0, 2, 0));
            Step();
            Assert.Equal(grunt.BaseSpeed + 0.25f, grunt.Speed, 3);
            State.DespawnEnemy(other);
            Step();
            // The despawned enemy is removed only after the frame ends, so a second frame is
            // needed before the grunt is alone.
            Step();
            Assert.Equal(grunt.BaseSpeed, grunt.Speed, 3);
        }

        [Fact]
        public void AnEnemyProjectileHurtsThePlayerAndIsGone()
        {
            NewGame();
            State.SpawnEnemyProjectile(Player.Position + new Vector3(1.5f, 0, 0));
            int health = Player.Health;

            // Stepping stops once the projectile is gone, or after 60 frames.
            for (int i = 0; i < 60 && State.EnemyProjectiles.Count > 0; i++)
            {
                Step();
            }

            Assert.Empty(State.EnemyProjectiles);
            // The plain enemy projectile deals 3.
            Assert.Equal(health - 3, Player.Health);

            // A boss projectile deals the damage it is given.
            State.SpawnBossProjectile(Player.Position + new Vector3(1.5f, 0, 0), 7);
            for (int i = 0; i < 60 && State.EnemyProjectiles.Count > 0; i++)
            {
                Step();
            }
            // Health falls by 3 and then by 7, for 10 in all.
            Assert.Equal(health - 10, Player.Health);
        }

        [Fact]
        public void KillingTheBossBuildsTheNextLargerLevelAroundTheSamePlayer()
        {
            NewGame();
            Player player = Player;
            Room oldBossRoom = BossRoom;
            EnterBossRoom();

            // The boss is the only enemy by now, so index 0 is the boss, and this damage kills it.
            State.Enemies[0].tookDamage(100000);
            Step();

            // The same Player object carries over into the new level.
            Assert.Same(player, Player);
            // After this single boss kill the builder's level is 3.
            Assert.Equal(3, State.m_Builder.m_Level);
            Assert.DoesNotContain(State.Enemies, e => e is Boss);
            Assert.DoesNotContain(oldBossRoom, State.Rooms);
            Assert.Equal(State.Rooms.Single(r => r.ModelName == "Room/Start_Room").Position, Player.Position);
        }

        [Fact]
        public void DeathReturnsToTheMenuAndTheNextGameStartsAfresh()
        {
            NewGame();
            Player dead = Player;
            // Level and health are changed so the next game can be seen to reset them.
            Player.Level = 3;
            Player.Health = 0;
            Step();
            // Two frames are stepped before the menu is checked.
            Step();

            Assert.Equal(eGameState.MainMenu, State.State);
            Assert.IsType<UIMainMenu>(Top);

            NewGame();
            // The next game makes a new Player with level 1 and health 100.
            Assert.NotSame(dead, Player);
            Assert.Equal(1, Player.Level);
            Assert.Equal(100, Player.Health);
        }

        [Fact]
        public void ADespawnedEnemyLeavesAfterTheFrameAndCountsAsOneKill()
        {
            NewGame();
            Enemy grunt = AddEnemy(GlobalDefines.GRUNT, new Vector3(40, 0, 0));

            State.DespawnEnemy(grunt);
            // Despawning the same grunt twice tests duplicate calls; the grunt stays in the list
            // until the frame ends.
            State.DespawnEnemy(grunt);
            Assert.Contains(grunt, State.Enemies);
            // One kill of 25 XP against the first level's cap of 50 is half of the bar.
            Assert.Equal(50, Player.XP);

            Step();
            Assert.DoesNotContain(grunt, State.Enemies);
            // Removing the grunt at the end of the frame awards no more XP.
            Assert.Equal(50, Player.XP);
        }
    }
}
