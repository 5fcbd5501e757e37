/*
 * Tests how objects move and turn, the Timer's rules, models that change on a later update, and
 * the bounce of a damaged enemy. The Timer tests use a fresh Timer and do not touch the game; the
 * others step the shared game as GameTest does.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Objects;
using Xunit;

namespace quaroro.Tests
{
    public class GameObjectTests : GameTest
    {
        public GameObjectTests(GameFixture fixture) : base(fixture) { }

        [Fact]
        public void PlayerMovesAtItsSpeedAndStopsExactlyOnItsDestination()
        {
            NewGame();
            Vector3 start = Player.Position;
            Vector3 goal = start + new Vector3(3, 0, 0);
            Player.Destination = goal;

            StepFor(0.1f);
            // About a third of the 3 units is covered in 0.1 s, so the player moves at roughly 10
            // units a second.
            Assert.InRange(Vector3.Distance(start, Player.Position), 0.9f, 1.1f);

            StepFor(1.0f);
            // Exact equality shows that the player stops on the goal and does not overshoot it.
            Assert.Equal(goal, Player.Position);
        }

        [Fact]
        public void CalcRotationTurnsTheModelsForwardToTheDirection()
        {
            NewGame();
            Player.CalcRotation(new Vector3(3, 0, 0));

            Assert.Equal(Vector3.UnitX, Player.Forward);
            Vector3 turned = Vector3.Transform(Vector3.UnitY, Player.Rotation);
            // At rest the model faces +Y, so turning toward +X must carry +Y onto +X.
            Assert.True(Vector3.Distance(Vector3.UnitX, turned) < 0.0001f, turned.ToString());
        }

        [Fact]
        public void OneShotTimerFiresOnceAndAPendingNameIsNotRestarted()
        {
            Timer timer = new Timer();
            int fired = 0;
            timer.AddTimer("once", 1.0f, () => fired++, false);

            timer.Update(0.6f);
            // At this point 0.4 s is left on "once", so the name is still pending and this second
            // add is ignored.
            timer.AddTimer("once", 1.0f, () => fired += 100, false);
            Assert.Equal(0, fired);
            timer.Update(0.5f);
            // 0.4 - 0.5 is below zero, so the first callback fires, adding 1 and not 100.
            Assert.Equal(1, fired);
            timer.Update(5.0f);
            // A one-shot timer was removed when it fired, so it never fires again.
            Assert.Equal(1, fired);
        }

        [Fact]
        public void RepeatingTimerFiresUntilRemovedAndCallbacksMayChangeTimers()
        {
            Timer timer = new Timer();
            int ticks = 0;
            int others = 0;
            timer.AddTimer("tick", 1.0f, () => ticks++, true);
            for (int i = 0; i < 3; i++)
            {
                // Each 1.0 s update takes the timer to 0, which fires it and adds 1.0 back.
                timer.Update(1.0f);
            }
            Assert.Equal(3, ticks);
            timer.RemoveTimer("tick");
            timer.Update(1.0f);
            Assert.Equal(3, ticks);

            // A callback removes a timer due in the same update and re-adds its own name.
            timer.AddTimer("first", 1.0f, () => { timer.RemoveTimer("second"); timer.AddTimer("first", 1.0f, () => others += 10, false); }, false);
            // In the first update, "first" removes "second" before it is reached and re-adds
            // itself, so nothing is counted.
            timer.AddTimer("second", 1.0f, () => others++, false);
            timer.Update(1.0f);
            Assert.Equal(0, others);
            timer.Update(1.0f);
            // The re-added "first" starts counting on the next update and fires 1.0 s later,
            // adding 10.
            Assert.Equal(10, others);
        }

        [Fact]
        public void LoadLaterSwapsTheModelOnTheNextUpdate()
        {
            NewGame();
            Player.attackAnim(1);
            // The model name changes at once, but the model itself is only swapped on the next
            // update.
            Assert.Equal("Models/Player_Stab", Player.ModelName);

            Step();
            // ContentManager caches loaded assets, so loading the same name again returns the same
            // instance.
            Assert.Same(m_Game.Content.Load<Model>("Models/Player_Stab"), Field<Model>(Player, "m_Model"));

            StepFor(0.3f);
            // After about 0.3 s the stab ends and the normal model comes back.
            Assert.Equal("Models/Player", Player.ModelName);
            Assert.Same(m_Game.Content.Load<Model>("Models/Player"), Field<Model>(Player, "m_Model"));
        }

        [Fact]
        public void DamagedEnemyBouncesUpToThePlayersRadiusAndBackToTheGround()
        {
            NewGame();
            // The grunt is far enough away that it never touches the player.
            Enemy grunt = AddEnemy(GlobalDefines.GRUNT, new Vector3(60, 60, 0));
            grunt.tookDamage(1);

            float fHighest = 0;
            for (int i = 0; i < 60; i++)
            {
                Step();
                fHighest = Math.Max(fHighest, grunt.Position.Z);
            }
            // Over 60 frames, about one second, the grunt's highest Z matches the player's radius
            // to 3 decimal places, and it lands back at exactly 0.
            Assert.Equal(Player.WorldBounds.Radius, fHighest, 3);
            Assert.Equal(0, grunt.Position.Z);
        }
    }
}
