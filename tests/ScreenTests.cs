/*
 * Works the menus and pause screens by clicking at fixed pixel offsets from the screen centre and
 * by pressing keys, then checks the menu state, game state, pause flag and difficulty. Changing
 * the layout of a button means changing the offset clicked here. The last test calls the input
 * manager directly to check which frame a binding fires on: press, hold or release.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using quaroro.Objects;
using quaroro.UI;
using Xunit;

namespace quaroro.Tests
{
    public class ScreenTests : GameTest
    {
        public ScreenTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// The Step puts the main menu screen on top so clicks reach it.
        /// </summary>
        private void MainMenu()
        {
            State.SetState(eGameState.MainMenu);
            Step();
        }

        [Fact]
        public void MenuButtonsLeadToInstructionsEnemiesAndBack()
        {
            MainMenu();
            UIMainMenu menu = Assert.IsType<UIMainMenu>(Top);

            // These offsets hit the Instructions button, then the one leading to Enemies at +150,
            // then the back button at -150, both 330 below centre.
            Click(new Point(Width / 2, Height / 2 + 75));
            Assert.Equal(eMenuState.Instructions, Field<eMenuState>(menu, "m_MenuState"));
            Click(new Point(Width / 2 + 150, Height / 2 + 330));
            Assert.Equal(eMenuState.Enemies, Field<eMenuState>(menu, "m_MenuState"));
            Click(new Point(Width / 2 - 150, Height / 2 + 330));
            Assert.Equal(eMenuState.MainMenu, Field<eMenuState>(menu, "m_MenuState"));

            // Escape does not close the main menu.
            Step(Keys.Escape);
            Assert.Same(menu, Top);
        }

        [Fact]
        public void NewGameButtonStartsGameplayOnTheNextUpdate()
        {
            MainMenu();
            Click(new Point(Width / 2, Height / 2 - 25));
            // The click does not switch state right away; the change comes on the next Step.
            Assert.Equal(eGameState.MainMenu, State.State);
            Step();
            Assert.Equal(eGameState.Gameplay, State.State);
            // Starting gameplay leaves no UI screens open.
            Assert.Empty(State.UIScreens);
            Assert.NotNull(Player);
        }

        [Fact]
        public void ExitButtonAsksTheGameToExit()
        {
            MainMenu();
            Click(new Point(Width / 2, Height / 2 + 175));

            // Game.Exit only marks the game; the next tick of Run's loop ends it.
            Assert.True(Field<bool>(m_Game, "_shouldExit"));
        }

        [Fact]
        public void EscapePausesAndTheChosenDifficultyReachesNewEnemies()
        {
            NewGame();
            Step(Keys.Escape);
            Assert.IsType<UIPauseMenu>(Top);
            Assert.True(State.IsPaused);

            // The world stands still while paused.
            Vector3 start = Player.Position;
            // A destination is set so that any movement during the paused frame would show.
            Player.Destination = start + new Vector3(2, 0, 0);
            Step();
            Assert.Equal(start, Player.Position);

            // The button 200 left of centre picks Easy.
            Click(new Point(Width / 2 - 200, Height / 2));
            Assert.Equal(eGameDifficulty.Easy, State.Difficulty);
            Step(Keys.Escape);
            Assert.Empty(State.UIScreens);
            Assert.False(State.IsPaused);

            // Easy sets a new enemy's health to 100; a small grunt has 150 otherwise.
            Enemy easy = AddEnemy(GlobalDefines.GRUNT_SMALL, new Vector3(40, 0, 0));
            Assert.Equal(100, easy.Health);

            Step();
            Step(Keys.Escape);
            // The button 200 right of centre picks Hard, and the one 100 below centre then closes
            // the pause menu.
            Click(new Point(Width / 2 + 200, Height / 2));
            Click(new Point(Width / 2, Height / 2 + 100));
            Assert.Equal(eGameDifficulty.Hard, State.Difficulty);
            Assert.Empty(State.UIScreens);
            Assert.Equal(150, AddEnemy(GlobalDefines.GRUNT_SMALL, new Vector3(40, 0, 0)).Health);
            // Difficulty goes back to Normal so Hard does not carry into other tests.
            State.Difficulty = eGameDifficulty.Normal;
        }

        [Fact]
        public void SOpensTheStatsScreenAndResumeClosesIt()
        {
            NewGame();
            Step(Keys.S);
            Assert.IsType<UIStatsMenu>(Top);
            Assert.True(State.IsPaused);

            // The resume button is 150 below centre.
            Click(new Point(Width / 2, Height / 2 + 150));
            Assert.Empty(State.UIScreens);
            Assert.False(State.IsPaused);
        }

        [Fact]
        public void BindingsFireOnPressReleaseOrWhileHeld()
        {
            InputManager input = Patterns.Singleton<InputManager>.Get();
            MouseState mouse = new MouseState();
            input.UpdateStates(new KeyboardState(Keys.D2, Keys.D1, Keys.F3), mouse);
            // Ability_2 fires only on the frame its key goes down, Ability_1 on every frame it is
            // held, and DEV_NextLevel only on the frame its key comes up.
            Assert.True(input.IsTriggered(eBindings.Ability_2));
            Assert.True(input.IsTriggered(eBindings.Ability_1));
            Assert.False(input.IsTriggered(eBindings.DEV_NextLevel));

            // With the same keys held a second frame, the press binding is quiet and the held one
            // still fires.
            input.UpdateStates(new KeyboardState(Keys.D2, Keys.D1, Keys.F3), mouse);
            Assert.False(input.IsTriggered(eBindings.Ability_2));
            Assert.True(input.IsTriggered(eBindings.Ability_1));
            Assert.False(input.IsTriggered(eBindings.DEV_NextLevel));

            // With every key released, the hold binding stops and the release binding fires.
            input.UpdateStates(new KeyboardState(), mouse);
            Assert.False(input.IsTriggered(eBindings.Ability_1));
            Assert.True(input.IsTriggered(eBindings.DEV_NextLevel));
        }
    }
}
