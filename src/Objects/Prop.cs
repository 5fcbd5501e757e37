/*
 * A static scenery object that uses the asteroid model and is shifted by minus 3 on both X and Y
 * when it is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using quaroro;

namespace quaroro.Objects
{
    class Prop : GameObject
    {
        public Prop(Game game)
            : base(game)
        {
            m_ModelName = "Models/Asteroid";

            MoveBy(-3, -3, 0);
        }
    }
}
