/*
 * Runs the title screen, switching among main menu, instructions and enemies pages through
 * m_MenuState. Each button callback plays a click cue, sets the page and rebuilds m_Buttons with
 * that page's layout, so the constructor, Back and the draw methods must keep matching positions.
 * Draw picks a background for the page, draws its text and then calls the base screen's Draw. Most
 * text is drawn twice, a black copy first and a coloured copy a couple of pixels away, as a drop
 * shadow, and the text offsets track the buttons' positions measured from the screen centre.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using quaroro.Patterns;
using quaroro.Objects;

namespace quaroro.UI
{
    public class UIMainMenu : UIScreen
    {
        /// <summary>
        /// Not set in the constructor, so it starts at the enum's default value; Draw shows the
        /// main page only when that equals MainMenu.
        /// </summary>
        eMenuState m_MenuState;
        SpriteFont m_TitleFont;
        SpriteFont m_ButtonFont;
        SpriteFont m_TextFont;
        Texture2D m_BackgroundImage;
        Texture2D m_EnemyGrunt;
        Texture2D m_EnemyBlue;
        Texture2D m_EnemyShooter;
        Texture2D m_InstructionsImage;
        string m_Title;

        public UIMainMenu(ContentManager Content) : base(Content)
        {
            // Load all needed sprites
            m_TitleFont = m_Content.Load<SpriteFont>("Fonts/MainMenuTitle");
            m_ButtonFont = m_Content.Load<SpriteFont>("Fonts/MainMenuButton");
            m_TextFont = m_Content.Load<SpriteFont>("Fonts/MainMenuText");
            m_BackgroundImage = m_Content.Load<Texture2D>("Sprites/MainMenuBackground");
            m_InstructionsImage = m_Content.Load<Texture2D>("Sprites/InstructionsBackground");
            // These three fields load differently numbered sprite files; DrawEnemies draws grunt
            // first, then blue, then shooter.
            m_EnemyBlue = m_Content.Load<Texture2D>("Sprites/Shooter3");
            m_EnemyShooter = m_Content.Load<Texture2D>("Sprites/Shooter");
            m_EnemyGrunt = m_Content.Load<Texture2D>("Sprites/Shooter2");

            // Ends whatever background music was playing before starting the menu cue.
            Singleton<SoundManager>.Get().EndBackgroundMusic();
            Singleton<SoundManager>.Get().PlaySoundCue("MenuMusic");

            // Buttons sit at the horizontal centre, starting 25 pixels above the middle and 100
            // apart: on a 1280x720 screen they land at (640,335), (640,435) and (640,535).
            Point p = new Point();
            p.X = (int)(Singleton<GraphicsManager>.Get().Width / 2.0f);
            p.Y = (int)(Singleton<GraphicsManager>.Get().Height / 2.0f - 25.0f);
            m_Title = "MonoVirus";
            m_Buttons.AddLast(new Button(p, "New Game", m_ButtonFont, Color.Red, Color.White, NewGame, eButtonAlign.Center));
            p.Y += 100;
            m_Buttons.AddLast(new Button(p, "Instructions", m_ButtonFont, Color.Red, Color.White, Instructions, eButtonAlign.Center));
            p.Y += 100;
            m_Buttons.AddLast(new Button(p, "Exit", m_ButtonFont, Color.Red, Color.White, Exit, eButtonAlign.Center));
        }

        /// <summary>
        /// Plays the click, hands control to gameplay through GameState, then swaps the menu music
        /// for the game music.
        /// </summary>
        public void NewGame()
        {
            Singleton<SoundManager>.Get().PlaySoundCue("MenuClick");
            Singleton<GameState>.Get().SetState(eGameState.Gameplay);
            Singleton<SoundManager>.Get().EndBackgroundMusic();
            Singleton<SoundManager>.Get().PlaySoundCue("GameMusic");
        }

        public void Instructions()
        {
            Singleton<SoundManager>.Get().PlaySoundCue("MenuClick");
            m_MenuState = eMenuState.Instructions;
            // Old buttons are dropped before the new pair is added, so only this page's buttons
            // remain in m_Buttons.
            m_Buttons.Clear();
            // On 1280x720 the pair lands at (490,690) and (790,690), 300 apart and centred;
            // DrawInstructions draws their labels.
            Point p = new Point((int)(Singleton<GraphicsManager>.Get().Width / 2.0f - 150.0f), (int)(Singleton<GraphicsManager>.Get().Height / 2.0f + 330.0f));
            m_Buttons.AddLast(new Button(p, "Back", m_ButtonFont, Color.Red, Color.White, Back, eButtonAlign.Center));
            p.X += 300;
            m_Buttons.AddLast(new Button(p, "Enemies", m_ButtonFont, Color.Red, Color.White, Enemies, eButtonAlign.Center));
        }

        public void Back()
        {
            Singleton<SoundManager>.Get().PlaySoundCue("MenuClick");
            m_MenuState = eMenuState.MainMenu;
            m_Buttons.Clear();
            // Rebuilds the same three buttons as the constructor; a layout change must be made in
            // both places and in DrawMainMenu.
            Point p = new Point();
            p.X = (int)(Singleton<GraphicsManager>.Get().Width / 2.0f);
            p.Y = (int)(Singleton<GraphicsManager>.Get().Height / 2.0f - 25.0f);
            m_Buttons.AddLast(new Button(p, "New Game", m_ButtonFont, Color.Red, Color.White, NewGame, eButtonAlign.Center));
            p.Y += 100;
            m_Buttons.AddLast(new Button(p, "Instructions", m_ButtonFont, Color.Red, Color.White, Instructions, eButtonAlign.Center));
            p.Y += 100;
            m_Buttons.AddLast(new Button(p, "Exit", m_ButtonFont, Color.Red, Color.White, Exit, eButtonAlign.Center));
        }

        public void Enemies()
        {
            Singleton<SoundManager>.Get().PlaySoundCue("MenuClick");
            m_MenuState = eMenuState.Enemies;
            m_Buttons.Clear();
            // Same positions as the Instructions page, but the right button leads to Instructions
            // instead of Enemies, so the two pages link to each other.
            Point p = new Point((int)(Singleton<GraphicsManager>.Get().Width / 2.0f - 150.0f), (int)(Singleton<GraphicsManager>.Get().Height / 2.0f + 330.0f));
            m_Buttons.AddLast(new Button(p, "Back", m_ButtonFont, Color.Red, Color.White, Back, eButtonAlign.Center));
            p.X += 300;
            m_Buttons.AddLast(new Button(p, "Instructions", m_ButtonFont, Color.Red, Color.White, Instructions, eButtonAlign.Center));
        }

        public void Exit()
        {
            Singleton<SoundManager>.Get().PlaySoundCue("MenuClick");
            Singleton<GameState>.Get().Exit();
        }

        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
        }

        public override void Draw(float fDeltaTime, SpriteBatch DrawBatch)
        {
            // One rectangle covering the whole screen stretches each background, and the LightGray
            // tint darkens it slightly.
            Rectangle size = new Rectangle(0, 0, Singleton<GraphicsManager>.Get().Width, Singleton<GraphicsManager>.Get().Height);
            if (m_MenuState == eMenuState.MainMenu)
            {
                DrawBatch.Draw(m_BackgroundImage, size, Color.LightGray);
                DrawMainMenu(DrawBatch);
            }
            else if (m_MenuState == eMenuState.Instructions)
            {
                
                DrawBatch.Draw(m_InstructionsImage, size, Color.LightGray);

                // DrawInstructions and DrawEnemies also draw black labels for their footer
                // buttons, as DrawMainMenu does for the main ones.
                DrawInstructions(DrawBatch);
            }
            else if (m_MenuState == eMenuState.Enemies)
            {
                
                // The enemies page reuses the instructions background.
                DrawBatch.Draw(m_InstructionsImage, size, Color.LightGray);


                DrawEnemies(DrawBatch);
            }

            // Base drawing runs after the page content, so it is drawn over the background and
            // text.
            base.Draw(fDeltaTime, DrawBatch);
        }

        public void DrawMainMenu(SpriteBatch DrawBatch)
        {
            Vector2 vPos = new Vector2();
            // Each label sits 2 pixels left of and 2 above its button's centre offset (0, -25),
            // then steps 100 down like the buttons.
            vPos.X = -2.0f;
            vPos.Y = -27.0f;

            DrawCenteredString(DrawBatch, "New Game", m_ButtonFont, Color.Black, vPos);
            vPos.Y += 100;
            DrawCenteredString(DrawBatch, "Instructions", m_ButtonFont, Color.Black, vPos);
            vPos.Y += 100;
            DrawCenteredString(DrawBatch, "Exit", m_ButtonFont, Color.Black, vPos);


            vPos = Vector2.Zero;

            // The title is drawn twice: black at (-5, -H/4 - 5), then red 5 pixels right and down
            // at (0, -H/4), so on a 720-high screen the red copy sits at Y -180 over a shadow at
            // -185.
            vPos.Y = -1.0f * Singleton<GraphicsManager>.Get().Height / 4.0f - 5.0f;
            vPos.X -= 5;
            DrawCenteredString(DrawBatch, m_Title, m_TitleFont, Color.Black, vPos);
            vPos.Y += 5;
            vPos.X += 5;
            DrawCenteredString(DrawBatch, m_Title, m_TitleFont, Color.Red, vPos);
        }

        public void DrawInstructions(SpriteBatch DrawBatch)
        {
            Vector2 vPos = new Vector2();
            // Each line follows one pattern from a start of Y -332: black copy at X - 2, then the
            // coloured copy 2 lower at the original X; headings are red, body lines white.
            vPos.Y = -324 - 8;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Goal", m_ButtonFont, Color.Black, vPos);
            vPos.X += 2;
            vPos.Y += 2;
            DrawCenteredString(DrawBatch, "Goal", m_ButtonFont, Color.Red, vPos);
            // Steps of 58 (plus the 2-pixel shadow step) open a new section; steps of 48 separate
            // lines within one.
            vPos.Y += 58;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Battle through the human immune system to infect this human", m_TextFont, Color.Black, vPos);
            vPos.X += 2;
            vPos.Y += 2;
            DrawCenteredString(DrawBatch, "Battle through the human immune system to infect this human", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "allowing you to grow stronger and infect others", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "allowing you to grow stronger and infect others", m_TextFont, Color.White, vPos);

            vPos.Y += 58;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Controls", m_ButtonFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Controls", m_ButtonFont, Color.Red, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Left click to move, hold to move continuously", m_TextFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Left click to move, hold to move continuously", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Use 1, 2, 3, and 4 to use abilities once they are unlocked", m_TextFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Use 1, 2, 3, and 4 to use abilities once they are unlocked", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Use S to see stats, ability descriptions and to switch abilities", m_TextFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Use S to see stats, ability descriptions and to switch abilities", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Use ESC to pause and change difficulty", m_TextFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Use ESC to pause and change difficulty", m_TextFont, Color.White, vPos);
            vPos.Y += 58;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "UI Details", m_ButtonFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "UI Details", m_ButtonFont, Color.Red, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Red Bar = Health Bar - if it empties, you die!", m_TextFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Red Bar = Health Bar - if it empties, you die!", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Blue Bar = Mana Bar - use this for abilities!", m_TextFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Blue Bar = Mana Bar - use this for abilities!", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 2;
            DrawCenteredString(DrawBatch, "Green Bar = XP Bar - level up when this fills!", m_TextFont, Color.Black, vPos);
            vPos.Y += 2; 
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "Green Bar = XP Bar - level up when this fills!", m_TextFont, Color.White, vPos);


            // X is back to 0 after the last line, so the labels land at (-152, 328) and (148,
            // 328), 2 pixels left of and above the Back and Enemies button offsets (-150, 330) and
            // (150, 330).
            vPos.X -= 152;
            vPos.Y = 320 + 8;
            DrawCenteredString(DrawBatch, "Back", m_ButtonFont, Color.Black, vPos);
            vPos.X += 300;
            DrawCenteredString(DrawBatch, "Enemies", m_ButtonFont, Color.Black, vPos);
        }

        public void DrawEnemies(SpriteBatch DrawBatch)
        {
            // Sprites use absolute screen positions, unlike the centre offsets for text: on
            // 1280x720 the three top-left corners are (190,10), (190,485) and (940,235).
            Vector2 vPos = new Vector2((int)(Singleton<GraphicsManager>.Get().Width / 2.0f), (int)(Singleton<GraphicsManager>.Get().Height / 2.0f));
            vPos.Y -= 350;
            vPos.X -= 450;
            DrawBatch.Draw(m_EnemyGrunt, vPos, Color.White);
            // Y moves to Height/2 + 125 for the second sprite, then back to Height/2 - 125 with X
            // at Width/2 + 300 for the third.
            vPos.Y += 475;
            DrawBatch.Draw(m_EnemyBlue, vPos, Color.White);
            vPos.Y -= 250;
            vPos.X += 750;
            DrawBatch.Draw(m_EnemyShooter, vPos, Color.White);

            // Text offsets are reset outright for each block, so the first block starts at (18,
            // -332) whatever the sprite position math above left behind.
            vPos.Y = -324 - 8;
            vPos.X = 18;
            DrawCenteredString(DrawBatch, "The white blood cells will seek to", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "The white blood cells will seek to", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            // Each line in a block gets its own hand-set X nudge, here +15 and then -135, on top
            // of the 2-pixel shadow step.
            vPos.X += 15;
            DrawCenteredString(DrawBatch, "attack you from up close and move", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "attack you from up close and move", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 135;
            DrawCenteredString(DrawBatch, "faster in swarms", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "faster in swarms", m_TextFont, Color.White, vPos);



            // The second block begins at (-100, -110), 222 below the first block's start.
            vPos.Y = -324 + 214;
            vPos.X = -100;
            DrawCenteredString(DrawBatch, "The shooter cells will seek to", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "The shooter cells will seek to", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 13;
            DrawCenteredString(DrawBatch, "attack you from long range", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "attack you from long range", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 72;
            DrawCenteredString(DrawBatch, "but cannot move", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "but cannot move", m_TextFont, Color.White, vPos);



            // The third block begins at (0, 120).
            vPos.Y = 324 - 204;
            vPos.X = 0;
            DrawCenteredString(DrawBatch, "The killer T-cells will seek to", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "The killer T-cells will seek to", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 50;
            DrawCenteredString(DrawBatch, "latch on to the player", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "latch on to the player", m_TextFont, Color.White, vPos);
            vPos.Y += 48;
            vPos.X -= 17;
            DrawCenteredString(DrawBatch, "and sap your health", m_TextFont, Color.Black, vPos);
            vPos.Y += 2;
            vPos.X += 2;
            DrawCenteredString(DrawBatch, "and sap your health", m_TextFont, Color.White, vPos);


            // Footer labels match the Enemies page buttons: 2 pixels left of and above (-150, 330)
            // and (150, 330).
            vPos.Y = 320 + 8;
            vPos.X = -152;
            DrawCenteredString(DrawBatch, "Back", m_ButtonFont, Color.Black, vPos);
            vPos.X += 300;
            DrawCenteredString(DrawBatch, "Instructions", m_ButtonFont, Color.Black, vPos);
        }
    }
}
