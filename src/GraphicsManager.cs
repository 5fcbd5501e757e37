/*
 * Sets up the graphics device from GlobalDefines, and once the device exists, builds the
 * SpriteBatch, a one-pixel texture and the perspective projection that GameObject.Draw and
 * GameState.PointToVector3 read. Each frame it clears to black and, during gameplay, draws world
 * objects in three passes by draw order. Then, in a single batch, it draws the HUD bars and every
 * UI screen. Start must run before LoadContent, which needs the device.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Objects;
using quaroro.Patterns;
using quaroro.UI;

namespace quaroro
{
    /// <summary>
    /// Owns the graphics device, the projection and the SpriteBatch, and draws each frame: the
    /// world in draw order during gameplay, then the HUD and the open UI screens.
    /// </summary>
    public class GraphicsManager
    {
        private GraphicsDeviceManager m_Graphics;
        private SpriteBatch m_Batch;
        private Texture2D m_Pixel;
        private Matrix m_Projection;

        /// <summary>
        /// Start only sets preferences. The framework creates the device itself later, so
        /// GraphicsDevice cannot be used until then.
        /// </summary>
        public void Start(Game game)
        {
            m_Graphics = new GraphicsDeviceManager(game);
            m_Graphics.PreferredBackBufferWidth = GlobalDefines.WindowedWidth;
            m_Graphics.PreferredBackBufferHeight = GlobalDefines.WindowHeight;
            m_Graphics.IsFullScreen = GlobalDefines.bFullScreen;
            m_Graphics.SynchronizeWithVerticalRetrace = GlobalDefines.bVSync;
        }

        public void LoadContent()
        {
            m_Batch = new SpriteBatch(GraphicsDevice);
            // One white pixel, stretched and tinted by DrawFilled and DrawBorder.
            m_Pixel = new Texture2D(GraphicsDevice, 1, 1);
            m_Pixel.SetData(new Color[] { Color.White });
            // The aspect ratio is read from the viewport at load time. Near 0.1 and far 1000 bound
            // what is visible, and they are also where PointToVector3 maps depths 0 and 1.
            m_Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, GraphicsDevice.Viewport.AspectRatio, 0.1f, 1000.0f);
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return m_Graphics.GraphicsDevice; }
        }

        public Matrix Projection
        {
            get { return m_Projection; }
        }

        public SpriteBatch Batch
        {
            get { return m_Batch; }
        }

        public int Width
        {
            get { return GraphicsDevice.Viewport.Width; }
        }

        public int Height
        {
            get { return GraphicsDevice.Viewport.Height; }
        }

        public void Draw(float fDeltaTime)
        {
            GameState gameState = Singleton<GameState>.Get();
            GraphicsDevice.Clear(Color.Black);

            if (gameState.State == eGameState.Gameplay)
            {
                // Objects draw themselves and may use the batch on their own, so the UI batch
                // begins only after them.
                foreach (eDrawOrder order in new eDrawOrder[] { eDrawOrder.Background, eDrawOrder.Default, eDrawOrder.Foreground })
                {
                    // WorldObjects is walked once per order, so each object draws in exactly one
                    // pass, with rooms before the others within that pass.
                    foreach (GameObject obj in gameState.WorldObjects)
                    {
                        if (obj.m_DrawOrder == order)
                        {
                            obj.Draw(fDeltaTime);
                        }
                    }
                }
            }

            m_Batch.Begin();
            if (gameState.State == eGameState.Gameplay)
            {
                DrawHUD(gameState.Player);
            }
            // Screens draw first to last, so the top screen, which is last in the list, ends up
            // over the ones beneath it.
            foreach (UIScreen screen in gameState.UIScreens)
            {
                screen.Draw(fDeltaTime, m_Batch);
            }
            m_Batch.End();
        }

        /// <summary>
        /// Health (red), mana (blue) and XP (green) bars in the top left corner.
        /// </summary>
        private void DrawHUD(Player player)
        {
            DrawBar(new Rectangle(20, 20, 300, 20), Color.Red, player.Health, player.maxHealth);
            DrawBar(new Rectangle(20, 50, 300, 20), Color.Blue, player.Mana, player.maxMana);
            DrawBar(new Rectangle(20, 80, 300, 12), Color.Green, player.XP, player.normalizedXPCap);
        }

        private void DrawBar(Rectangle rect, Color color, int value, int max)
        {
            // The whole frame is drawn in black first and the filled part over it, so the empty
            // share of the bar stays black.
            DrawFilled(m_Batch, rect, Color.Black, 2.0f, Color.White);
            // Multiplying before the integer division keeps precision: value 50 of max 200 gives
            // 300 * 50 / 200 = 75 pixels, where 50 / 200 first would give 0. Clamping keeps the
            // fill inside its frame for values above max or below zero.
            rect.Width = rect.Width * MathHelper.Clamp(value, 0, max) / max;
            DrawFilled(m_Batch, rect, color, 2.0f, Color.White);
        }

        public void DrawFilled(SpriteBatch DrawBatch, Rectangle rect, Color fill, float fBorderWidth, Color border)
        {
            // The border goes on after the fill so it stays visible over it.
            DrawBatch.Draw(m_Pixel, rect, fill);
            DrawBorder(DrawBatch, rect, border, fBorderWidth);
        }

        public void DrawBorder(SpriteBatch DrawBatch, Rectangle rect, Color color, float fWidth)
        {
            // The width is truncated, so 2.5 gives 2-pixel strips. All four strips lie inside
            // rect, so the border never grows the rectangle's outer size.
            int width = (int)fWidth;
            DrawBatch.Draw(m_Pixel, new Rectangle(rect.X, rect.Y, rect.Width, width), color);
            DrawBatch.Draw(m_Pixel, new Rectangle(rect.X, rect.Bottom - width, rect.Width, width), color);
            DrawBatch.Draw(m_Pixel, new Rectangle(rect.X, rect.Y, width, rect.Height), color);
            DrawBatch.Draw(m_Pixel, new Rectangle(rect.Right - width, rect.Y, width, rect.Height), color);
        }
    }
}
