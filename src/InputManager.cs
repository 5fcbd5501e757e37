using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace quaroro
{
    /// <summary>
    /// Reads keyboard and mouse once a frame and tells which bindings fired and what the mouse
    /// did.
    /// </summary>
    public class InputManager
    {
        private BindInfo[] m_Bindings;
        private bool[] m_bTriggered;
        private KeyboardState m_Keys;
        private KeyboardState m_PrevKeys;
        private MouseState m_Mouse;
        private MouseState m_PrevMouse;

        public void Start()
        {
            m_Bindings = new BindInfo[(int)eBindings.NUM_BINDINGS];
            m_bTriggered = new bool[(int)eBindings.NUM_BINDINGS];

            m_Bindings[(int)eBindings.UI_Exit] = new BindInfo(Keys.Escape, eBindType.JustPressed);
            m_Bindings[(int)eBindings.UI_Skill] = new BindInfo(Keys.S, eBindType.JustPressed);
            // Holding 1 keeps attacking as fast as the slot's cooldown allows.
            m_Bindings[(int)eBindings.Ability_1] = new BindInfo(Keys.D1, eBindType.Held);
            m_Bindings[(int)eBindings.Ability_2] = new BindInfo(Keys.D2, eBindType.JustPressed);
            m_Bindings[(int)eBindings.Ability_3] = new BindInfo(Keys.D3, eBindType.JustPressed);
            m_Bindings[(int)eBindings.Ability_4] = new BindInfo(Keys.D4, eBindType.JustPressed);
            m_Bindings[(int)eBindings.UI_LevelUp] = new BindInfo(Keys.L, eBindType.JustPressed);
            m_Bindings[(int)eBindings.DEV_SpawnEnemyShooter] = new BindInfo(Keys.F1, eBindType.JustPressed);
            m_Bindings[(int)eBindings.DEV_SpawnEnemyGrunt] = new BindInfo(Keys.F2, eBindType.JustPressed);
            // The next level is built when the key comes back up.
            m_Bindings[(int)eBindings.DEV_NextLevel] = new BindInfo(Keys.F3, eBindType.JustReleased);
        }

        public void Update(float fDeltaTime)
        {
            UpdateStates(Keyboard.GetState(), Mouse.GetState());
        }

        /// <summary>
        /// Takes this frame's keyboard and mouse and works out the bindings against the last frame.
        /// </summary>
        public void UpdateStates(KeyboardState keys, MouseState mouse)
        {
            m_PrevKeys = m_Keys;
            m_Keys = keys;
            m_PrevMouse = m_Mouse;
            m_Mouse = mouse;

            for (int i = 0; i < m_Bindings.Length; i++)
            {
                Keys key = m_Bindings[i].m_Key;
                switch (m_Bindings[i].m_Type)
                {
                    case eBindType.JustPressed:
                        m_bTriggered[i] = m_Keys.IsKeyDown(key) && m_PrevKeys.IsKeyUp(key);
                        break;
                    case eBindType.JustReleased:
                        m_bTriggered[i] = m_Keys.IsKeyUp(key) && m_PrevKeys.IsKeyDown(key);
                        break;
                    case eBindType.Held:
                        m_bTriggered[i] = m_Keys.IsKeyDown(key);
                        break;
                }
            }
        }

        public bool IsTriggered(eBindings binding)
        {
            return m_bTriggered[(int)binding];
        }

        public Point MousePosition
        {
            get { return new Point(m_Mouse.X, m_Mouse.Y); }
        }

        /// <summary>
        /// The left button came up this frame after being down.
        /// </summary>
        public bool LeftClicked
        {
            get { return m_Mouse.LeftButton == ButtonState.Released && m_PrevMouse.LeftButton == ButtonState.Pressed; }
        }

        public bool LeftHeld
        {
            get { return m_Mouse.LeftButton == ButtonState.Pressed; }
        }
    }
}
