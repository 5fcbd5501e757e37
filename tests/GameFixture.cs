/*
 * Shares one Game1 across all the tests and runs them one at a time, because the game's state
 * lives in singletons that every test changes. GameTest steps the game by passing chosen keyboard
 * and mouse states to InputManager.UpdateStates and then calling GameState.Update, so the real
 * devices are not read. NewGame and AddEnemy set up a test's world, and Field reads private fields
 * by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using quaroro;
using quaroro.Objects;
using quaroro.Patterns;
using quaroro.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace quaroro.Tests
{
    /// <summary>
    /// MonoGame allows one window per process, so every test shares this one Game1. The first
    /// RunOneFrame initializes it as Run would.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game;

        public GameFixture()
        {
            Game = new Game1();
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            // Runs once, after the last test of the collection.
            Game.Dispose();
        }
    }

    /// <summary>
    /// Every class marked [Collection("Game")], which includes every GameTest, gets this one
    /// fixture.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Steps the game the way Game1.Update does, with the keys and mouse a test gives.
    /// </summary>
    [Collection("Game")]
    public abstract class GameTest
    {
        /// <summary>
        /// Each step moves the game on by one 60 Hz frame.
        /// </summary>
        protected const float FRAME = 1.0f / 60.0f;
        protected Game1 m_Game;

        protected GameTest(GameFixture fixture)
        {
            m_Game = fixture.Game;
            // No key or button is left down from the test before.
            Singleton<InputManager>.Get().UpdateStates(new KeyboardState(), new MouseState());
            // The first call still moves the last test's state into the previous slot, and this
            // second call clears that too. Without it, JustReleased bindings or LeftClicked could
            // fire on the first step.
            Singleton<InputManager>.Get().UpdateStates(new KeyboardState(), new MouseState());
        }

        protected GameState State { get { return Singleton<GameState>.Get(); } }
        protected Player Player { get { return State.Player; } }
        /// <summary>
        /// The last node of the UI list is the top screen, the one that gets the input.
        /// </summary>
        protected UIScreen Top { get { return State.UIScreens.Count == 0 ? null : State.UIScreens.Last.Value; } }
        protected int Width { get { return Singleton<GraphicsManager>.Get().Width; } }
        protected int Height { get { return Singleton<GraphicsManager>.Get().Height; } }

        protected void Step(params Keys[] keys)
        {
            // Only the keys given are down, and the mouse is at (0, 0) with no buttons pressed.
            StepWith(new KeyboardState(keys), new MouseState(), FRAME);
        }

        protected void StepFor(float fSeconds)
        {
            // Runs about fSeconds / FRAME frames. For example, 0.3 s is about 18 frames, and float
            // rounding can add or drop one.
            for (float t = 0; t < fSeconds; t += FRAME)
            {
                Step();
            }
        }

        protected void StepWith(KeyboardState keys, MouseState mouse, float fDeltaTime)
        {
            // The input is set first so this frame's update sees it.
            Singleton<InputManager>.Get().UpdateStates(keys, mouse);
            State.Update(fDeltaTime);
        }

        protected static MouseState Mouse(Point p, bool bDown)
        {
            return new MouseState(p.X, p.Y, 0, bDown ? ButtonState.Pressed : ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        protected void Click(Point p)
        {
            StepWith(new KeyboardState(), Mouse(p, true), FRAME);
            // LeftClicked needs the button down on one frame and up on the next, so the click
            // fires on this second frame.
            StepWith(new KeyboardState(), Mouse(p, false), FRAME);
        }

        /// <summary>
        /// A new game with the dungeon's enemies taken out, so a test places its own.
        /// </summary>
        protected void NewGame()
        {
            // Difficulty carries over from test to test on the shared state, so it is reset here.
            State.Difficulty = eGameDifficulty.Normal;
            State.SetState(eGameState.Gameplay);
            // One frame runs under the new state, and then the enemies it spawned are removed.
            Step();
            State.Enemies.Clear();
        }

        protected Enemy AddEnemy(string type, Vector3 vOffset)
        {
            State.SpawnEnemy(type);
            // SpawnEnemy adds to the end of the list, so the last enemy is the new one.
            Enemy enemy = State.Enemies.Last();
            enemy.MoveTo(Player.Position + vOffset);
            return enemy;
        }

        protected static T Field<T>(object obj, string name)
        {
            Type type = obj.GetType();
            FieldInfo field = null;
            // Walks up the base types until the field is found, so a private field declared on a
            // base class is found too.
            while (field == null)
            {
                field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                type = type.BaseType;
            }
            return (T)field.GetValue(obj);
        }
    }
}
