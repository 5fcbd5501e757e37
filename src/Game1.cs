using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using quaroro.Patterns;

namespace quaroro
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public Game1()
        {
            // A variable timestep passes real elapsed time to Update, which is why Update caps it.
            IsFixedTimeStep = false;
            // Started in the constructor, ahead of Initialize and LoadContent.
            Singleton<GraphicsManager>.Get().Start(this);

            if ( DebugDefines.bShowWindowsMouseCursor )
            {
                IsMouseVisible = true;
            }else
            {
                IsMouseVisible = false;
            }

            Window.Title = "MonoVirus";

            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            Singleton<GameState>.Get().Start(this);
            Singleton<GameState>.Get().SetState(eGameState.MainMenu);
            Singleton<InputManager>.Get().Start();
            Singleton<PhysicsManager>.Get().Start(this);
            // base.Initialize runs last and in turn calls LoadContent, so every manager is started
            // before content loads.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            Singleton<GraphicsManager>.Get().LoadContent();
            Singleton<SoundManager>.Get().LoadContent(Content);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Cap the delta time at 1/10th of a second
		    float timeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // A stalled frame would otherwise move everything too far in one step. A 0.5 s frame
            // is simulated as 0.1 s, so the game slows down instead of jumping.
            if (timeDelta > 0.1f)
            {
                timeDelta = 0.1f;
            }

		    // Input and game state pause while the window lacks focus. base.Update still runs.
		    if (true == IsActive)
		    {
			    Singleton<InputManager>.Get().Update(timeDelta);
			    Singleton<GameState>.Get().Update(timeDelta);
		    }
		
		    base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Drawing receives the uncapped elapsed time.
            Singleton<GraphicsManager>.Get().Draw((float)gameTime.ElapsedGameTime.TotalSeconds);
            base.Draw(gameTime);
        }
    }
}
