using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro.Patterns;

namespace quaroro.UI
{
    /// <summary>
    /// A line of text that shows its hover colour under the mouse and runs its action on a left
    /// click. The point is the text's vertical centre; the alignment says which part of the text
    /// sits on its X.
    /// </summary>
    public class Button
    {
        private Point m_Point;
        private string m_Text;
        private SpriteFont m_Font;
        private Color m_NormalColor;
        private Color m_HoverColor;
        private Action m_OnClick;
        private eButtonAlign m_Align;
        private bool m_bHover;

        public Button(Point point, string text, SpriteFont font, Color normal, Color hover, Action onClick, eButtonAlign align)
        {
            m_Point = point;
            m_Text = text;
            m_Font = font;
            m_NormalColor = normal;
            m_HoverColor = hover;
            m_OnClick = onClick;
            m_Align = align;
        }

        public Rectangle Bounds
        {
            get
            {
                Vector2 size = m_Font.MeasureString(m_Text);
                int x = m_Point.X;
                if (m_Align == eButtonAlign.Center)
                {
                    x -= (int)(size.X / 2);
                }
                else if (m_Align == eButtonAlign.Right)
                {
                    x -= (int)size.X;
                }
                return new Rectangle(x, m_Point.Y - (int)(size.Y / 2), (int)size.X, (int)size.Y);
            }
        }

        /// <summary>
        /// Returns true when the button was clicked and its action ran.
        /// </summary>
        public bool Update()
        {
            InputManager input = Singleton<InputManager>.Get();
            m_bHover = Bounds.Contains(input.MousePosition);
            if (m_bHover && input.LeftClicked)
            {
                m_OnClick();
                return true;
            }
            return false;
        }

        public void Draw(SpriteBatch DrawBatch)
        {
            Rectangle bounds = Bounds;
            DrawBatch.DrawString(m_Font, m_Text, new Vector2(bounds.X, bounds.Y), m_bHover ? m_HoverColor : m_NormalColor);
        }
    }
}
