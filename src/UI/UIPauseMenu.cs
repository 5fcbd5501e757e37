/*
 * Builds the pause screen on UIScreen. The constructor loads two fonts and places four buttons
 * around the screen's centre, and Draw paints a bordered panel, the title and the current
 * difficulty before the base class draws the buttons. The difficulty buttons only change
 * GameState.Difficulty and leave the menu open. Resume pops the screen, and OnExit, which runs on
 * every pop, clears the pause.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro.UI
{
    /// <summary>
    /// Pause screen opened by Escape during gameplay. The difficulty chosen here is given to every
    /// enemy spawned after it.
    /// </summary>
    class UIPauseMenu : UIScreen
    {
        private SpriteFont m_TitleFont;
        private SpriteFont m_ButtonFont;

        public UIPauseMenu(ContentManager Content)
            : base(Content)
        {
            // Lets Escape close this screen as well as Resume.
            m_bCanExit = true;
            m_TitleFont = Content.Load<SpriteFont>("Fonts/MainMenuButton");
            m_ButtonFont = Content.Load<SpriteFont>("Fonts/InGameButton");

            // Easy, Normal and Hard in a row 200 px apart, Resume centred below them.
            Point pos = new Point(Singleton<GraphicsManager>.Get().Width / 2 - 200, Singleton<GraphicsManager>.Get().Height / 2);
            m_Buttons.AddLast(new Button(pos, "Easy", m_ButtonFont, Color.Green, Color.White, Easy, eButtonAlign.Center));
            pos.X += 200;
            m_Buttons.AddLast(new Button(pos, "Normal", m_ButtonFont, Color.Green, Color.White, Normal, eButtonAlign.Center));
            pos.X += 200;
            m_Buttons.AddLast(new Button(pos, "Hard", m_ButtonFont, Color.Green, Color.White, Hard, eButtonAlign.Center));
            // Goes back to the middle column. For example, with a width of 1280, Easy, Normal and
            // Hard sit at X 440, 640 and 840, and Resume sits at 640, 100 px below them.
            pos.X -= 200;
            pos.Y += 100;
            m_Buttons.AddLast(new Button(pos, "Resume", m_ButtonFont, Color.Green, Color.White, Resume, eButtonAlign.Center));
        }

        public override void Draw(float fDeltaTime, SpriteBatch DrawBatch)
        {
            GraphicsManager graphics = Singleton<GraphicsManager>.Get();
            // The panel is 700 by 360. It reaches 350 px to each side of centre, 200 px above it
            // and 160 px below it, so it holds the buttons at ±200 and at +100.
            Rectangle rect = new Rectangle(graphics.Width / 2 - 350, graphics.Height / 2 - 200, 700, 360);
            graphics.DrawFilled(DrawBatch, rect, Color.Black, 4.0f, Color.Green);

            DrawCenteredString(DrawBatch, "Paused", m_TitleFont, Color.Green, new Vector2(0, -150));
            // Adding the enum to the string writes out the difficulty's name.
            DrawCenteredString(DrawBatch, "Difficulty: " + Singleton<GameState>.Get().Difficulty, m_ButtonFont, Color.White, new Vector2(0, -80));

            // The buttons are drawn last, so they appear on top of the panel.
            base.Draw(fDeltaTime, DrawBatch);
        }

        public void Easy()
        {
            Singleton<GameState>.Get().Difficulty = eGameDifficulty.Easy;
        }

        public void Normal()
        {
            Singleton<GameState>.Get().Difficulty = eGameDifficulty.Normal;
        }

        public void Hard()
        {
            Singleton<GameState>.Get().Difficulty = eGameDifficulty.Hard;
        }

        public void Resume()
        {
            Singleton<GameState>.Get().PopUI();
        }

        public override void OnExit()
        {
            // Escape and Resume both pop this screen, so both ways out end the pause.
            Singleton<GameState>.Get().IsPaused = false;
        }
    }
}
