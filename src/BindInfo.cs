/*
 * Pairs a keyboard key with a bind type, both held in public fields that the constructor sets.
 */
using System;
using Microsoft.Xna.Framework.Input;

namespace quaroro
{
    public class BindInfo
    {
        public Keys m_Key;
        public eBindType m_Type;

        public BindInfo(Keys Key, eBindType Type)
        {
            m_Key = Key;
            m_Type = Type;
        }
    }
}
