/*
 * A pause-style stats panel that shows the player's level, four ability slots with the active
 * choice and its description, and current health and mana. Slot k is backed by the pair
 * abilities[2k] and abilities[2k+1] in the shared GameState. Draw reads that array every frame, so
 * a Switch button's flip shows on the next frame. The constructor builds the buttons once from the
 * player's level, while Draw re-reads level, health and mana each frame. Resume pops the screen,
 * and OnExit clears the paused flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;


namespace quaroro.UI
{
    class UIStatsMenu : UIScreen
    {
        /// <summary>
        /// Slot icons: the plain texture is shown when the even entry of a slot's pair is set, the
        /// B variant when the odd entry is set.
        /// </summary>
        Texture2D abilityOne;
        Texture2D abilityOneB;
        Texture2D abilityTwo;
        Texture2D abilityTwoB;
        Texture2D abilityThree;
        Texture2D abilityThreeB;
        Texture2D abilityFour;
        Texture2D abilityFourB;
        Texture2D border;
        /// <summary>
        /// Drawn in any slot where neither entry of its pair is set.
        /// </summary>
        Texture2D locked;

        SpriteFont m_DescriptionText;
        SpriteFont m_StatusFont;
        SpriteFont m_ButtonFont;
        SpriteFont m_ValueFont;

        public UIStatsMenu(ContentManager Content)
            : base(Content)
        {
            m_bCanExit = true;

            m_DescriptionText = Content.Load<SpriteFont>("Fonts/DescriptionText");
            m_StatusFont = Content.Load<SpriteFont>("Fonts/LargeDescriptionText");
            m_ButtonFont = Content.Load<SpriteFont>("Fonts/InGameButton");
            m_ValueFont = Content.Load<SpriteFont>("Fonts/MediumDescriptionText");

            abilityOne = Content.Load<Texture2D>("Sprites/stab_attack");
            abilityOneB = Content.Load<Texture2D>("Sprites/laser");
            abilityTwo = Content.Load<Texture2D>("Sprites/poison_cloud");
            abilityTwoB = Content.Load<Texture2D>("Sprites/stun");
            abilityThreeB = Content.Load<Texture2D>("Sprites/bomb");
            abilityThree = Content.Load<Texture2D>("Sprites/health_drain");
            abilityFour = Content.Load<Texture2D>("Sprites/fireball");
            abilityFourB = Content.Load<Texture2D>("Sprites/infect");

            border = Content.Load<Texture2D>("Sprites/LargeBorder");
            locked = Content.Load<Texture2D>("Sprites/lock");

            // Switch buttons form a row 200 pixels apart, starting 300 left of screen center and
            // 50 below it. On a 1280-wide screen they land at x 340, 540, 740 and 940, the same as
            // the slot icon centers drawn in Draw.
            Point pos = new Point();
            pos.X = Singleton<GraphicsManager>.Get().Width / 2 - 300;
            pos.Y = (int)(Singleton<GraphicsManager>.Get().Height / 2f) + 50;

            // Each slot's button exists only from a level threshold (5 to 8). The position still
            // advances when a button is skipped, so later buttons keep their column. The level is
            // checked only here, so reaching a threshold while this screen is open adds no button.
            if (Singleton<GameState>.Get().Player.Level >= 5)
            {
                m_Buttons.AddLast(new Button(pos, "Switch",
                m_ButtonFont, Color.Green, Color.White, AbilityOneSwitch, eButtonAlign.Center));
            }

            pos.X = pos.X + 200;

            if (Singleton<GameState>.Get().Player.Level >= 6)
            {
                m_Buttons.AddLast(new Button(pos, "Switch",
                m_ButtonFont, Color.Green, Color.White, AbilityTwoSwitch, eButtonAlign.Center));
            }

            pos.X = pos.X + 200;

            if (Singleton<GameState>.Get().Player.Level >= 7)
            {
                m_Buttons.AddLast(new Button(pos, "Switch",
                m_ButtonFont, Color.Green, Color.White, AbilityThreeSwitch, eButtonAlign.Center));
            }

            pos.X = pos.X + 200;

            if (Singleton<GameState>.Get().Player.Level >= 8)
            {
                m_Buttons.AddLast(new Button(pos, "Switch",
                m_ButtonFont, Color.Green, Color.White, AbilityFourSwitch, eButtonAlign.Center));
            }

            

            // Resume is centered horizontally, 100 pixels below the Switch row.
            pos.X = (int)(Singleton<GraphicsManager>.Get().Width / 2f);
            pos.Y = (int)(Singleton<GraphicsManager>.Get().Height / 2f) + 150;

            m_Buttons.AddLast(new Button(pos, "Resume",
                m_ButtonFont, Color.Green, Color.White, Resume, eButtonAlign.Center));

        }

        public override void Draw(float fDeltaTime, SpriteBatch DrawBatch)
        {
            // Entries 0 to 7 are read below, so the array must hold at least eight.
            bool[] abilities = Singleton<GameState>.Get().abilities;

            GraphicsManager graphics = Singleton<GraphicsManager>.Get();
            // An 800 by 550 panel whose top-left corner is 400 left of and 350 above screen
            // center, so vertically it spans center-350 to center+200.
            Rectangle rect = new Rectangle((graphics.Width / 2) - 400, (graphics.Height / 2) - 350, 800,550);
            
            graphics.DrawFilled(DrawBatch, rect, Color.Black, 4, Color.Green);

            // The border sprite is stretched past the filled panel by 22 pixels on the left, 16 on
            // the right (38-22), 14 above and 22 below (36-14).
            rect.X = rect.X - 22;
            rect.Y = rect.Y - 14;
            rect.Width = rect.Width + 38;
            rect.Height = rect.Height + 36;

            DrawBatch.Draw(border, rect, Color.White);

            // The offset handed to DrawCenteredString is moved and restored throughout Draw rather
            // than recreated for each string.
            Vector2 descrip = new Vector2(0,- 300);
            DrawCenteredString(DrawBatch, "Level " + Singleton<GameState>.Get().Player.Level.ToString(), m_StatusFont, Color.Green, descrip);

            // The first 60 by 60 slot has its left edge 330 left of center; each later slot moves
            // 200 to the right.
            rect = new Rectangle((graphics.Width / 2) - 330, (graphics.Height / 2) - 270, 60, 60);
            graphics.DrawBorder(DrawBatch, rect, Color.Green, 2);
            
            // When both entries of a pair are set, the even one wins; with neither set, the slot
            // shows the lock.
            if (abilities[0])
            {
                DrawBatch.Draw(abilityOne, rect, Color.White);
            }
            else if (abilities[1])
            {
                DrawBatch.Draw(abilityOneB, rect, Color.White);
            }
            else
            {
                DrawBatch.Draw(locked, rect, Color.White);
            }

            rect.X = rect.X + 200;
            graphics.DrawBorder(DrawBatch, rect, Color.Green, 2);

            if (abilities[2])
            {
                DrawBatch.Draw(abilityTwo, rect, Color.White);
            }
            else if (abilities[3])
            {
                DrawBatch.Draw(abilityTwoB, rect, Color.White);
            }
            else
            {
                DrawBatch.Draw(locked, rect, Color.White);
            }

            rect.X = rect.X + 200;
            graphics.DrawBorder(DrawBatch, rect, Color.Green, 2);

            if (abilities[4])
            {
                DrawBatch.Draw(abilityThree, rect, Color.White);
            }
            else if (abilities[5])
            {
                DrawBatch.Draw(abilityThreeB, rect, Color.White);
            }
            else
            {
                DrawBatch.Draw(locked, rect, Color.White);
            }

            rect.X = rect.X + 200;
            graphics.DrawBorder(DrawBatch, rect, Color.Green, 2);
            
            if (abilities[6])
            {
                DrawBatch.Draw(abilityFour, rect, Color.White);
            }
            else if (abilities[7])
            {
                DrawBatch.Draw(abilityFourB, rect, Color.White);
            }
            else
            {
                DrawBatch.Draw(locked, rect, Color.White);
            }

            // The text columns start at (-300, -180). The value -300 is the first icon's center
            // relative to screen center (-330 + 30), so each title sits under its icon as X steps
            // by 200.
            descrip.X = descrip.X - 300;
            descrip.Y = descrip.Y + 120;

            if (abilities[0])
            {
                DrawCenteredString(DrawBatch, "Stab", m_DescriptionText, Color.White, descrip); 
                // The body text is pushed down according to its line count (70 for four lines, 85
                // for five, 110 for seven) and then restored, so every title stays on the same
                // row.
                descrip.Y = descrip.Y + 70;
                DrawCenteredString(DrawBatch, "Stab outwards\ndealing 25 damage\nto all enemies\naround the player", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 70;
            }
            else if (abilities[1])
            {
                DrawCenteredString(DrawBatch, "Laser", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y + 70;
                DrawCenteredString(DrawBatch, "Shoot a laser\nthat deals damage\nto all enemies\nthat it hits", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 70;
            }

            // X advances even when a slot has no description, which keeps each column aligned with
            // its icon.
            descrip.X = descrip.X + 200;

            if (abilities[2])
            {
                DrawCenteredString(DrawBatch, "Poison Cloud", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y + 110;
                DrawCenteredString(DrawBatch, "Spray a cloud\nof poison that\ndeals 10 damage\nper second for\nenemies inside\nthe cloud and\npoisons enemies", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 110;
            }
            else if (abilities[3])
            {
                DrawCenteredString(DrawBatch, "Stun Wave", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y + 70;
                DrawCenteredString(DrawBatch, "Send a wave\nthat stuns\nenemies for\n2 seconds", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 70;
            }

            descrip.X = descrip.X + 200;

            if (abilities[4])
            {
                DrawCenteredString(DrawBatch, "Health Drain", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y + 85;
                DrawCenteredString(DrawBatch, "Gain lifesteal\nfor 5 seconds\nreturning 25% of\ndamage dealt\nas health", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 85;
            }
            else if (abilities[5])
            {
                DrawCenteredString(DrawBatch, "Bomb", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y + 70;
                DrawCenteredString(DrawBatch, "Drop a bomb\nwhich explodes\ndealing damage to\nall nearby enemies", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 70;
            }

            descrip.X = descrip.X + 200;

            if (abilities[6])
            {
                DrawCenteredString(DrawBatch, "Magic Missile", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y + 70;
                DrawCenteredString(DrawBatch, "Shoot a missile\nthat does 75\ndamage to the\nfirst enemy hit", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 70;
            }
            else if (abilities[7])
            {
                DrawCenteredString(DrawBatch, "Infect", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y + 70;
                DrawCenteredString(DrawBatch, "Take over an\nenemy that then\nfights for you\nfor 6 seconds", m_DescriptionText, Color.White, descrip);
                descrip.Y = descrip.Y - 70;
            }

            // X is set outright here while Y becomes -180 + 285 = 105, so health and mana sit 200
            // either side of center.
            descrip.X = -200;
            descrip.Y = descrip.Y + 285;

            DrawCenteredString(DrawBatch, "Health: " + Singleton<GameState>.Get().Player.Health.ToString() + "/" + Singleton<GameState>.Get().Player.maxHealth.ToString(), m_ValueFont, Color.Red, descrip);
            descrip.X = descrip.X + 400;
            DrawCenteredString(DrawBatch, "Mana: " + Singleton<GameState>.Get().Player.Mana.ToString() + "/" + Singleton<GameState>.Get().Player.maxMana.ToString(), m_ValueFont, Color.Blue, descrip);

            // Called last, so anything the base screen draws appears on top of the panel and
            // icons.
            base.Draw(fDeltaTime, DrawBatch);
        }

        public void Resume()
        {
            // Unpausing is left to OnExit rather than done here.
            Singleton<GameState>.Get().PopUI();
        }
        public override void OnExit()
        {
            // Clears GameState's paused flag when this screen exits.
            Singleton<GameState>.Get().IsPaused = false;
        }

        /// <summary>
        /// Swaps which entry of pair 0/1 is set. If the slot is locked (neither set), nothing
        /// changes. If both are set, only entry 1 is left set.
        /// </summary>
        public void AbilityOneSwitch()
        {
            if (Singleton<GameState>.Get().abilities[0])
            {
                Singleton<GameState>.Get().abilities[0] = false;
                Singleton<GameState>.Get().abilities[1] = true;
            }

            else if (Singleton<GameState>.Get().abilities[1])
            {
                Singleton<GameState>.Get().abilities[1] = false;
                Singleton<GameState>.Get().abilities[0] = true;
            }
        }

        /// <summary>
        /// Same swap for pair 2/3.
        /// </summary>
        public void AbilityTwoSwitch()
        {
            if (Singleton<GameState>.Get().abilities[2])
            {
                Singleton<GameState>.Get().abilities[2] = false;
                Singleton<GameState>.Get().abilities[3] = true;
            }
            else if (Singleton<GameState>.Get().abilities[3])
            {
                Singleton<GameState>.Get().abilities[3] = false;
                Singleton<GameState>.Get().abilities[2] = true;
            }
        }

        /// <summary>
        /// Same swap for pair 4/5.
        /// </summary>
        public void AbilityThreeSwitch()
        {
            if (Singleton<GameState>.Get().abilities[4])
            {
                Singleton<GameState>.Get().abilities[4] = false;
                Singleton<GameState>.Get().abilities[5] = true;
            }

            else if (Singleton<GameState>.Get().abilities[5])
            {
                Singleton<GameState>.Get().abilities[5] = false;
                Singleton<GameState>.Get().abilities[4] = true;
            }
        }

        /// <summary>
        /// Same swap for pair 6/7.
        /// </summary>
        public void AbilityFourSwitch()
        {
            if (Singleton<GameState>.Get().abilities[6])
            {
                Singleton<GameState>.Get().abilities[6] = false;
                Singleton<GameState>.Get().abilities[7] = true;
            }

            else if (Singleton<GameState>.Get().abilities[7])
            {
                Singleton<GameState>.Get().abilities[7] = false;
                Singleton<GameState>.Get().abilities[6] = true;
            }
        }
    }
}
