using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro.UI
{
    /// <summary>
    /// Base of every screen on GameState's UI stack. The top screen gets the input; Escape closes
    /// it only when m_bCanExit is set.
    /// </summary>
    public class UIScreen
    {
        protected ContentManager m_Content;
        protected LinkedList<Button> m_Buttons = new LinkedList<Button>();
        public bool m_bCanExit;

        public UIScreen(ContentManager Content)
        {
            m_Content = Content;
        }

        /// <summary>
        /// A click runs at most one button. The buttons are walked on a copy, since an action may
        /// rebuild m_Buttons.
        /// </summary>
        public virtual void Update(float fDeltaTime)
        {
            foreach (Button button in m_Buttons.ToList())
            {
                if (button.Update())
                {
                    break;
                }
            }
        }

        public virtual void Draw(float fDeltaTime, SpriteBatch DrawBatch)
        {
            foreach (Button button in m_Buttons)
            {
                button.Draw(DrawBatch);
            }
        }

        /// <summary>
        /// Runs when the screen is popped off the UI stack.
        /// </summary>
        public virtual void OnExit()
        {
        }

        /// <summary>
        /// Draws the text centred on the screen's centre moved by the offset.
        /// </summary>
        public void DrawCenteredString(SpriteBatch DrawBatch, string text, SpriteFont font, Color color, Vector2 offset)
        {
            Vector2 size = font.MeasureString(text);
            Vector2 centre = new Vector2(Singleton<GraphicsManager>.Get().Width / 2.0f, Singleton<GraphicsManager>.Get().Height / 2.0f);
            DrawBatch.DrawString(font, text, centre + offset - size / 2.0f, color);
        }
    }
}
