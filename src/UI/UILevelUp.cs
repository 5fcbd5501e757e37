/*
 * Shows a level-up panel for the level given to the constructor, and lets the player leave it
 * through on-screen buttons. The constructor loads fonts and ability icons, then uses that level
 * to build either a single Resume button (level 8 or below) or two stat-boost buttons (above 8).
 * Each Draw call paints a framed panel and the title lines. For levels 2 to 8 it then adds that
 * level's ability card, reading the mana cost from the player's manaCost array. The base screen's
 * Draw is called last. Every button callback ends with GameState.PopUI, and OnExit clears
 * GameState.IsPaused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using quaroro.Patterns;

namespace quaroro.UI
{
	/// <summary>
	/// A UIScreen whose content is fixed at construction, because PlayerLevel never changes after
	/// the constructor sets it.
	/// </summary>
	class UILevelUp : UIScreen
	{
		private SpriteFont m_FixedSmall;
		private SpriteFont m_StatusFont;
		private SpriteFont m_ButtonFont;
		private Texture2D border;
		/// <summary>
		/// One icon per unlockable level, in order from level 2 (abilityTwo) to level 8
		/// (abilityEight); Draw shows only the one whose level equals PlayerLevel.
		/// </summary>
		private Texture2D abilityTwo;
		private Texture2D abilityThree;
		private Texture2D abilityFour;
		private Texture2D abilityFive;
		private Texture2D abilitySix;
		private Texture2D abilitySeven;
		private Texture2D abilityEight;

		/// <summary>
		/// Chooses both the button set built in the constructor and the switch branch taken in
		/// Draw.
		/// </summary>
		private int PlayerLevel;

		public UILevelUp( ContentManager Content, int newLevel ) : base( Content )
		{
			PlayerLevel = newLevel;
			m_bCanExit = true;

			m_FixedSmall = Content.Load<SpriteFont>( "Fonts/DescriptionText" );
			m_StatusFont = Content.Load<SpriteFont>( "Fonts/MainMenuButton" );
			m_ButtonFont = m_Content.Load<SpriteFont>( "Fonts/FixedButton" );
			border = Content.Load<Texture2D>( "Sprites/LargeBorder" );

			abilityTwo = Content.Load<Texture2D>( "Sprites/poison_cloud" );
			abilityThree = Content.Load<Texture2D>( "Sprites/health_drain" );
			abilityFour = Content.Load<Texture2D>( "Sprites/fireball" );
			abilityFive = Content.Load<Texture2D>( "Sprites/laser" );
			abilitySix = Content.Load<Texture2D>("Sprites/stun" );
			abilitySeven = Content.Load<Texture2D>( "Sprites/bomb" );
			abilityEight = Content.Load<Texture2D>( "Sprites/infect" );

			// The base position is horizontally centred and 150 pixels below the vertical centre;
			// on a 1280x720 screen it is (640, 510), which is where the lone Resume button sits.
			Point buttonPos = new Point();
			buttonPos.X = (int)(Singleton<GraphicsManager>.Get().Width / 2.0f);
			buttonPos.Y = (int)(Singleton<GraphicsManager>.Get().Height / 2.0f + 150f);

			// Above level 8 no ability is unlocked, so two buttons replace Resume. The first moves
			// to 200 left of centre at the vertical centre, e.g. (440, 360) on 1280x720.
			if (PlayerLevel > 8) {
				buttonPos.X -= 200;
				buttonPos.Y -= 150;
				m_Buttons.AddLast( new Button( buttonPos, "Health +10", m_StatusFont, Color.DarkRed, Color.White,
					UpHealth, eButtonAlign.Center ) );
				
				// Mirrors the first button to 200 right of centre, e.g. (840, 360), keeping the
				// pair symmetric about the screen's midline.
				buttonPos.X += 400;
				m_Buttons.AddLast( new Button( buttonPos, "Mana +10", m_StatusFont, Color.DarkBlue, Color.White,
					UpMana, eButtonAlign.Center ) );
			}
			else {
				m_Buttons.AddLast( new Button( buttonPos, "Resume", m_StatusFont, Color.Green, Color.White,
					Resume, eButtonAlign.Center ) );
			}

			
		}

		public override void Draw( float fDeltaTime, SpriteBatch DrawBatch )
		{
			GraphicsManager GraphicsManager = Singleton<GraphicsManager>.Get();

			// The panel is 800x500 with its top 300 above centre, so it reaches only 200 below
			// centre; on 1280x720 it is (240, 60, 800, 500).
			Rectangle borderRect = new Rectangle(GraphicsManager.Width / 2 - 400, GraphicsManager.Height / 2 - 300, 800, 500);
			GraphicsManager.DrawFilled(DrawBatch, borderRect, Color.Black, 4.0f, Color.Green);

			// Grows the rectangle for the border texture so it overlaps the filled panel. On
			// 1280x720 it becomes (218, 46, 838, 536), which extends 22 pixels left, 16 right, 14
			// above and 22 below the panel.
			borderRect.X -= 22 ;
			borderRect.Y -= 14 ;
			borderRect.Width += 38;
			borderRect.Height += 36 ;
			DrawBatch.Draw( border, borderRect, Color.White );

			// Offsets are handed to DrawCenteredString for each line; the title uses Y -250, the
			// level line -200, and the ability heading -130.
			Vector2 offset = new Vector2( 0f, -250f );
			DrawCenteredString( DrawBatch, "Level Up", m_StatusFont, Color.Green, offset );

			offset.Y += 50f;
			DrawCenteredString( DrawBatch, "Now Level " + PlayerLevel, m_StatusFont, Color.Green, offset );
			offset.Y += 70f;

			// Each ability case uses the same layout, traced from offset (0, -130). The slot label
			// goes at (-95, 20), the two description lines at (0, -80) and (0, -50), mana cost at
			// (-200, 90) and cooldown at (200, 90). The manaCost index is the slot number minus
			// one, so slot 2 reads [1] and the laser's slot 1 reads [0]. Cooldowns are literal
			// text, not read from game state.
			switch( PlayerLevel )
			{
				case 2:
					DrawCenteredString( DrawBatch, "Unlocked Poison Cloud", m_StatusFont, Color.White, offset );

					offset.Y += 150f;
					offset.X -= 95f;
					DrawCenteredString( DrawBatch, "Ability Slot 2", m_StatusFont, Color.Red, offset );
					offset.Y -= 100f;
					offset.X += 95f;
					DrawCenteredString( DrawBatch, "Spray a cloud of poison that deals 10 damage per second to", m_FixedSmall, Color.White, offset );

					offset.Y += 30f;
					DrawCenteredString(DrawBatch, "enemies inside the cloud and poisons enemies", m_FixedSmall, Color.White, offset);

					offset.Y += 140f;
					offset.X -= 200f;
					DrawCenteredString(DrawBatch, "Mana Cost: " + Singleton<GameState>.Get().Player.manaCost[1], m_StatusFont, Color.Blue, offset);
					offset.X += 400f;
					DrawCenteredString(DrawBatch, "Cooldown: " + 5, m_StatusFont, Color.Gray, offset);

					// borderRect is reused as the icon rectangle: 60x60, spanning 120 to 180 right
					// of centre and 20 above to 40 below centre, beside the slot label.
					borderRect.X = GraphicsManager.Width / 2 + 120;
					borderRect.Y = GraphicsManager.Height / 2 - 20;
					borderRect.Width = 60;
					borderRect.Height = 60;

					// The green outline is drawn first and the icon fills the same rectangle
					// afterwards.
					GraphicsManager.DrawBorder(DrawBatch, borderRect, Color.Green, 2.0f);
					DrawBatch.Draw( abilityTwo, borderRect, Color.White );

					break;
				case 3:
					DrawCenteredString(DrawBatch, "Unlocked Health Drain", m_StatusFont, Color.White, offset);

					offset.Y += 150f;
					offset.X -= 95f;
					DrawCenteredString(DrawBatch, "Ability Slot 3", m_StatusFont, Color.Red, offset);
					offset.Y -= 100f;
					offset.X += 95f;
					DrawCenteredString(DrawBatch, "Gain lifesteal for 5 seconds returning", m_FixedSmall, Color.White, offset);

					offset.Y += 30f;
					DrawCenteredString(DrawBatch, "25% of damage dealt as health", m_FixedSmall, Color.White, offset );

					offset.Y += 140f;
					offset.X -= 200f;
					DrawCenteredString(DrawBatch, "Mana Cost: " + Singleton<GameState>.Get().Player.manaCost[2], m_StatusFont, Color.Blue, offset);
					offset.X += 400f;
					DrawCenteredString(DrawBatch, "Cooldown: " + 10, m_StatusFont, Color.Gray, offset);

					borderRect.X = GraphicsManager.Width / 2 + 120;
					borderRect.Y = GraphicsManager.Height / 2 - 20;
					borderRect.Width = 60;
					borderRect.Height = 60;

					GraphicsManager.DrawBorder(DrawBatch, borderRect, Color.Green, 2.0f);
					DrawBatch.Draw(abilityThree, borderRect, Color.White);

					break;
				case 4:
					DrawCenteredString(DrawBatch, "Unlocked Fireball", m_StatusFont, Color.White, offset);

					offset.Y += 150f;
					offset.X -= 95f;
					DrawCenteredString( DrawBatch, "Ability Slot 4", m_StatusFont, Color.Red, offset );
					offset.Y -= 100f;
					offset.X += 95f;
					DrawCenteredString( DrawBatch, "Shoot a missile that does 75", m_FixedSmall, Color.White, offset );

					offset.Y += 30f;
					DrawCenteredString( DrawBatch, "damage to the first enemy hit", m_FixedSmall, Color.White, offset );

					offset.Y += 140f;
					offset.X -= 200f;
					DrawCenteredString(DrawBatch, "Mana Cost: " + Singleton<GameState>.Get().Player.manaCost[3], m_StatusFont, Color.Blue, offset);
					offset.X += 400f;
					DrawCenteredString(DrawBatch, "Cooldown: " + 7, m_StatusFont, Color.Gray, offset);

					borderRect.X = GraphicsManager.Width / 2 + 120;
					borderRect.Y = GraphicsManager.Height / 2 - 20;
					borderRect.Width = 60;
					borderRect.Height = 60;

					GraphicsManager.DrawBorder(DrawBatch, borderRect, Color.Green, 2.0f);
					DrawBatch.Draw(abilityFour, borderRect, Color.White);

					break;
				case 5:
					DrawCenteredString(DrawBatch, "Unlocked Laser", m_StatusFont, Color.White, offset);

					offset.Y += 150f;
					offset.X -= 95f;
					DrawCenteredString(DrawBatch, "Ability Slot 1", m_StatusFont, Color.Red, offset);
					offset.Y -= 100f;
					offset.X += 95f;
					DrawCenteredString(DrawBatch, "Shoot a laser that deals damage", m_FixedSmall, Color.White, offset);

					offset.Y += 30f;
					DrawCenteredString(DrawBatch, "to all enemies that it hits", m_FixedSmall, Color.White, offset);

					offset.Y += 140f;
					offset.X -= 200f;
					// Level 5 goes into slot 1, so it reads manaCost[0], unlike the other levels,
					// whose slots start at 2.
					DrawCenteredString(DrawBatch, "Mana Cost: " + Singleton<GameState>.Get().Player.manaCost[0], m_StatusFont, Color.Blue, offset);
					offset.X += 400f;
					// This cooldown is a fixed string rather than a concatenated number, because
					// the value is fractional.
					DrawCenteredString(DrawBatch, "Cooldown: .25", m_StatusFont, Color.Gray, offset);

					borderRect.X = GraphicsManager.Width / 2 + 120;
					borderRect.Y = GraphicsManager.Height / 2 - 20;
					borderRect.Width = 60;
					borderRect.Height = 60;

					GraphicsManager.DrawBorder(DrawBatch, borderRect, Color.Green, 2.0f);
					DrawBatch.Draw(abilityFive, borderRect, Color.White);

					break;
				case 6:
					DrawCenteredString(DrawBatch, "Unlocked Stun Wave", m_StatusFont, Color.White, offset);

					offset.Y += 150f;
					offset.X -= 95f;
					DrawCenteredString( DrawBatch, "Ability Slot 2", m_StatusFont, Color.Red, offset );
					offset.Y -= 100f;
					offset.X += 95f;
					DrawCenteredString( DrawBatch, "Send a wave that stuns", m_FixedSmall, Color.White, offset );

					offset.Y += 30f;
					DrawCenteredString( DrawBatch, "enemies for 2 seconds", m_FixedSmall, Color.White, offset );

					offset.Y += 140f;
					offset.X -= 200f;
					DrawCenteredString(DrawBatch, "Mana Cost: " + Singleton<GameState>.Get().Player.manaCost[1], m_StatusFont, Color.Blue, offset);
					offset.X += 400f;
					DrawCenteredString(DrawBatch, "Cooldown: " + 5, m_StatusFont, Color.Gray, offset);

					borderRect.X = GraphicsManager.Width / 2 + 120;
					borderRect.Y = GraphicsManager.Height / 2 - 20;
					borderRect.Width = 60;
					borderRect.Height = 60;

					GraphicsManager.DrawBorder(DrawBatch, borderRect, Color.Green, 2.0f);
					DrawBatch.Draw(abilitySix, borderRect, Color.White);

					break;
				case 7:
					DrawCenteredString(DrawBatch, "Unlocked Bomb", m_StatusFont, Color.White, offset);

					offset.Y += 150f;
					offset.X -= 95f;
					DrawCenteredString( DrawBatch, "Ability Slot 3", m_StatusFont, Color.Red, offset );
					offset.Y -= 100f;
					offset.X += 95f;
					DrawCenteredString( DrawBatch, "Drop a bomb which explodes dealing", m_FixedSmall, Color.White, offset );

					offset.Y += 30f;
					DrawCenteredString(DrawBatch, "damage to all nearby enemies", m_FixedSmall, Color.White, offset);

					offset.Y += 140f;
					offset.X -= 200f;
					DrawCenteredString(DrawBatch, "Mana Cost: " + Singleton<GameState>.Get().Player.manaCost[2], m_StatusFont, Color.Blue, offset);
					offset.X += 400f;
					DrawCenteredString(DrawBatch, "Cooldown: " + 10, m_StatusFont, Color.Gray, offset);

					borderRect.X = GraphicsManager.Width / 2 + 120;
					borderRect.Y = GraphicsManager.Height / 2 - 20;
					borderRect.Width = 60;
					borderRect.Height = 60;

					GraphicsManager.DrawBorder(DrawBatch, borderRect, Color.Green, 2.0f);
					DrawBatch.Draw(abilitySeven, borderRect, Color.White);

					break;
				case 8:
					DrawCenteredString(DrawBatch, "Unlocked Infect", m_StatusFont, Color.White, offset);

					offset.Y += 150f;
					offset.X -= 95f;
					DrawCenteredString( DrawBatch, "Ability Slot 4", m_StatusFont, Color.Red, offset );
					offset.Y -= 100f;
					offset.X += 95f;
					DrawCenteredString( DrawBatch, "Take over an enemy that then fights", m_FixedSmall, Color.White, offset );

					offset.Y += 30f;
					DrawCenteredString( DrawBatch, "for you for 6 seconds", m_FixedSmall, Color.White, offset );

					offset.Y += 140f;
					offset.X -= 200f;
					DrawCenteredString(DrawBatch, "Mana Cost: " + Singleton<GameState>.Get().Player.manaCost[3], m_StatusFont, Color.Blue, offset);
					offset.X += 400f;
					DrawCenteredString(DrawBatch, "Cooldown: " + 7, m_StatusFont, Color.Gray, offset);

					
					borderRect.X = GraphicsManager.Width / 2 + 120;
					borderRect.Y = GraphicsManager.Height / 2 - 20;
					borderRect.Width = 60;
					borderRect.Height = 60;

					GraphicsManager.DrawBorder(DrawBatch, borderRect, Color.Green, 2.0f);
					DrawBatch.Draw(abilityEight, borderRect, Color.White);
					break;
				// Reached for any level outside 2 to 8. Above 8 this text sits over the Health and
				// Mana buttons built in the constructor.
				default:
					DrawCenteredString(DrawBatch, "Choose One to Continue", m_StatusFont, Color.White, offset);
					break;
			}

			// Called after all panel drawing, so whatever the base screen paints comes after the
			// panel in the batch.
			base.Draw( fDeltaTime, DrawBatch );
		}

		/// <summary>
		/// Callback for the Resume button; it closes the screen without changing any player stat.
		/// </summary>
		public void Resume ()
		{
			Singleton<GameState>.Get().PopUI();
		}

		/// <summary>
		/// Raises only maxHealth by 10 and leaves the player's current health untouched, then pops
		/// this screen so the choice is applied exactly once per click.
		/// </summary>
		public void UpHealth ()
		{
			Singleton<GameState>.Get().Player.maxHealth += 10;
			Singleton<GameState>.Get().PopUI();
		}

		/// <summary>
		/// Same pattern as UpHealth: adds 10 to maxMana only, then pops the screen.
		/// </summary>
		public void UpMana ()
		{
			Singleton<GameState>.Get().Player.maxMana += 10;
			Singleton<GameState>.Get().PopUI();
		}

		/// <summary>
		/// None of the button callbacks touch IsPaused, so the game unpauses only through this
		/// override when the screen is exited.
		/// </summary>
		public override void OnExit()
		{
			Singleton<GameState>.Get().IsPaused = false;
		}
	}
}
