/*
 * Builds one map room: it places the room's model on a grid from cell coordinates, turns it about
 * the Z axis, and derives the room's collision walls and floor rectangles from the model name and
 * angle. The constructor sets Position first and then calls BuildWalls, which reads Position to
 * place every wall, so that order matters. Each wall is a flat axis-aligned box from z -100 to
 * 100, handed to a Wall together with three of its corner points. Each floor rectangle is an
 * integer 2D footprint in the same X/Y units. For the boss room, one gate wall's box is kept in
 * m_Event. HandleEvent matches against it to remove that wall, set every remaining wall active and
 * spawn the boss through the GameState singleton.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace quaroro.Objects
{
    /// <summary>
    /// A background-layer GameObject whose Bounds and Rects lists are filled once, during
    /// construction; within this class, only HandleEvent changes them afterwards, by removing the
    /// boss gate.
    /// </summary>
    public class Room : GameObject
    {
        /// <summary>
        /// The model's draw scale and also the unit for every wall coordinate and for the grid
        /// spacing, so changing it resizes grid, walls and model together. At 5, one grid column is
        /// 20 units wide and one row is 15 units tall.
        /// </summary>
        private int m_Scale = 5;
        /// <summary>
        /// The angle in radians, kept exactly as passed; BuildWalls picks its layout by comparing
        /// this same value for exact float equality with 0, PI/2, -PI/2 or PI.
        /// </summary>
        private float fAngleRotate;
        public int MScale { get { return m_Scale; } }
        public float AngleRotate { get { return fAngleRotate; } }
        /// <summary>
        /// Collision walls, appended by BuildWalls in a fixed order per model; the Bounds property
        /// returns this same list object, so walls added or removed through it are the ones
        /// HandleEvent later sees.
        /// </summary>
        private List<Wall> m_Bounds = new List<Wall>();
        /// <summary>
        /// Floor footprints as integer rectangles: one each for I, start and boss rooms and two for
        /// L rooms, one per arm; the int casts truncate toward zero.
        /// </summary>
        private List<Rectangle> m_Rects = new List<Rectangle>();
        /// <summary>
        /// Assigned only for the boss room, to the box of its gate wall; other rooms leave it at
        /// its default, which is why HandleEvent also checks the model name before acting.
        /// </summary>
        private BoundingBox m_Event;
        public List<Wall> Bounds { get { return m_Bounds; } }
        public List<Rectangle> Rects { get { return m_Rects; } }
        public BoundingBox EventBox { get { return m_Event; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">Pointer to Game</param>
        /// <param name="Model">Model type</param>
        /// <param name="angleRotate">What angle to rotate the model</param>
        /// <param name="x">X position relative to the starter room of the map</param>
        /// <param name="y">Y position relative to the starter room of the map</param>
        /// <param name="startY">StartY of the Start Room (Same as StartX)</param>
        public Room(Game game, String Model, float angleRotate, int x, int y, int startY)
            : base(game)
        {
            // The model name also drives BuildWalls, which compares it against four fixed content
            // paths; any other name yields a room with no walls and no rectangles.
            m_ModelName = Model;
            m_DrawOrder = eDrawOrder.Background;

            // The model is drawn at the same factor that spaces the grid and sizes the walls, so
            // drawn size and wall coordinates grow together.
            Scale = m_Scale;
            fAngleRotate = angleRotate;
            Vector3 Axis = new Vector3(0, 0, 1);
            // The quaternion turns the model about +Z; BuildWalls does not read it but lays out
            // each angle's walls by hand, and each branch there matches its angle-0 shape turned
            // by the same angle. An angle equal to none of the tested values gets the last
            // branch's layout.
            Rotation = Quaternion.CreateFromAxisAngle(Axis, angleRotate);
            // Columns step by 4 * m_Scale = 20 units and rows by 3 * m_Scale = 15 units, with rows
            // counted from startY and columns not offset. Example: x = 2, y = 3, startY = 1 gives
            // Position (40, 30, 0).
            Position = new Vector3(
                x * 4 * m_Scale,
                (y - startY) * 3 * m_Scale,
                0);
            // BuildWalls computes every wall and rectangle from Position, so it has to run after
            // Position is assigned; called earlier, it would use whatever Position held before.
            BuildWalls(Model, angleRotate, x, y);
        }

        /// <summary>
        /// Method to handle boss room event
        /// </summary>
        public void HandleEvent(Wall wall)
        {
            // BoundingBox equality compares Min and Max by value, so a wall matches when its box
            // has exactly the corners stored in m_Event, as the gate wall built in BuildWalls
            // does. The model-name check keeps rooms that never set m_Event from matching.
            if(wall.Bounds == m_Event 
                && ModelName == "Room/Boss_Room")
            {
                // The gate leaves this room's list before the loop runs, so the loop cannot switch
                // it on again. Each matching call repeats all three steps; Remove simply returns
                // false once the gate is gone.
                m_Bounds.Remove(wall);
                // Every wall still in the list becomes active, including the corridor cap that was
                // built with a trailing false argument. After this, the cap across the corridor's
                // outer end stands while the doorway gate is gone.
                foreach (Wall current in m_Bounds)
                    current.Active = true;
                // The boss is spawned through the shared GameState instance only after the walls
                // have been changed.
                Patterns.Singleton<GameState>.Get().SpawnEnemy(GlobalDefines.BOSS);
            }
        }

        /// <summary>
        /// Build walls for each room
        /// </summary>
        private void BuildWalls(String Model, float angleRotate, int x, int y)
        {
            // Every wall here is four points: both ends of a segment in the X/Y plane, each at z
            // -100 and z 100. CreateFromPoints turns them into a box with zero thickness across
            // the wall. In every list, the first two points share X and Y and the third does not,
            // so the three points passed to Wall are never collinear.
            if (Model == "Room/I_Room")
            {
                List<Vector3> Line1 = new List<Vector3>();
                List<Vector3> Line2 = new List<Vector3>();

                Rectangle rect;
                // At angle 0, the walls run along Y at x = ±m_Scale and span ±1.5 * m_Scale, a
                // length of 15 that equals one grid row. With Position (40, 30), the walls sit at
                // x 35 and 45, from y 22.5 to 37.5.
                if (angleRotate == 0)
                {
                    float xPos = Position.X + m_Scale;
                    float xNeg = Position.X - m_Scale;
                    float yPos = Position.Y + 1.5f * m_Scale;
                    float yNeg = Position.Y - 1.5f * m_Scale;
                    Line1.Add(new Vector3(xPos, yNeg, -100));
                    Line1.Add(new Vector3(xPos, yNeg, 100));
                    Line1.Add(new Vector3(xPos, yPos, -100));
                    Line1.Add(new Vector3(xPos, yPos, 100));
                    Line2.Add(new Vector3(xNeg, yNeg, -100));
                    Line2.Add(new Vector3(xNeg, yNeg, 100));
                    Line2.Add(new Vector3(xNeg, yPos, -100));
                    Line2.Add(new Vector3(xNeg, yPos, 100));
                    // The int casts truncate, so with Position (40, 30) the rectangle is X 35, Y
                    // 22, width 10, height 15, and the half unit at 22.5 is dropped. For negative
                    // coordinates, truncation moves toward zero, so -22.5 becomes -22.
                    rect = new Rectangle((int)xNeg, (int)(yNeg),
                        (int)(xPos - xNeg), (int)(yPos - yNeg));
                }
                else
                {
                    // Any non-zero angle lands here: the walls run along X at y = ±m_Scale over ±2
                    // * m_Scale, a length of 20 that equals one grid column, and the rectangle is
                    // 20 by 10.
                    float xPos = Position.X + 2 * m_Scale;
                    float xNeg = Position.X - 2 * m_Scale;
                    float yPos = Position.Y + m_Scale;
                    float yNeg = Position.Y - m_Scale;
                    Line1.Add(new Vector3(xPos, yPos, -100));
                    Line1.Add(new Vector3(xPos, yPos, 100));
                    Line1.Add(new Vector3(xNeg, yPos, -100));
                    Line1.Add(new Vector3(xNeg, yPos, 100));
                    Line2.Add(new Vector3(xPos, yNeg, -100));
                    Line2.Add(new Vector3(xPos, yNeg, 100));
                    Line2.Add(new Vector3(xNeg, yNeg, -100));
                    Line2.Add(new Vector3(xNeg, yNeg, 100));
                    rect = new Rectangle((int)xNeg, (int)yNeg,
                        (int)(xPos - xNeg), (int)(yPos - yNeg));
                }
                BoundingBox BB1, BB2;
                BB1 = BoundingBox.CreateFromPoints(Line1);
                BB2 = BoundingBox.CreateFromPoints(Line2);
                // Wall receives the box and three corners; the order of these Add calls is the
                // order callers see in Bounds.
                Bounds.Add(new Wall(m_Game, BB1, Line1[0], Line1[1], Line1[2]));
                Bounds.Add(new Wall(m_Game, BB2, Line2[0], Line2[1], Line2[2]));
                Rects.Add(rect);
            }
            else if (Model == "Room/L_Room")
            {
                // L room: four walls form a bend with two arms, each 2 * m_Scale wide. There is
                // one rectangle per arm, and in every branch the two rectangles overlap on the 10
                // by 10 corner square centred on Position.
                List<Vector3> Line1 = new List<Vector3>();
                List<Vector3> Line2 = new List<Vector3>();
                List<Vector3> Line3 = new List<Vector3>();
                List<Vector3> Line4 = new List<Vector3>();

                Rectangle rect1, rect2;

                // Angle 0 opens toward -Y and +X. Line1 and Line3 meet at the inner corner (X+5,
                // Y-5); Line2 and Line4 meet at the outer corner (X-5, Y+5) and run out to Y-10
                // and X+10.
                if (angleRotate == 0)
                {
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, -100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, 100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, 100));

                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 2 * m_Scale, 100));

                    Line3.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, -100));
                    Line3.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, 100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y - m_Scale, -100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y - m_Scale, 100));

                    Line4.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));
                    Line4.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y + m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y + m_Scale, 100));

                    // rect1 covers the +X arm, X-5 to X+10 by Y-5 to Y+5; rect2 covers the -Y arm,
                    // X-5 to X+5 by Y-10 to Y+5.
                    rect1 = new Rectangle((int)(Position.X - m_Scale),
                        (int)(Position.Y - m_Scale), 3 * m_Scale, 2 * m_Scale);
                    rect2 = new Rectangle((int)(Position.X - m_Scale),
                        (int)(Position.Y - 2 * m_Scale), 2 * m_Scale, 3 * m_Scale);

                }

                else if (angleRotate == (float)(Math.PI / 2))
                {
                    // The quarter turn counter-clockwise opens toward +X and +Y, with the inner
                    // corner at (X+5, Y+5) and the outer corner at (X-5, Y-5). Only exactly
                    // (float)(Math.PI / 2) selects this branch.
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, -100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, 100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + 2 * m_Scale, 100));

                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, 100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 2 * m_Scale, 100));

                    Line3.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, -100));
                    Line3.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, 100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y + m_Scale, -100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y + m_Scale, 100));

                    Line4.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));
                    Line4.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y - m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y - m_Scale, 100));

                    // rect1 covers the +X arm, X-5 to X+10; rect2 covers the +Y arm, Y-5 to Y+10,
                    // both starting from the outer corner (X-5, Y-5).
                    rect1 = new Rectangle((int)(Position.X - m_Scale),
                        (int)(Position.Y - m_Scale), 3 * m_Scale, 2 * m_Scale);
                    rect2 = new Rectangle((int)(Position.X - m_Scale),
                        (int)(Position.Y - m_Scale), 2 * m_Scale, 3 * m_Scale);

                }
                else if (angleRotate == (float)(Math.PI))
                {
                    // Half turn: opens toward +Y and -X, with the inner corner at (X-5, Y+5) and
                    // the outer corner at (X+5, Y-5).
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 2 * m_Scale, 100));

                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, -100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, 100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + 2 * m_Scale, 100));

                    Line3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));
                    Line3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, -100));
                    Line3.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, 100));

                    Line4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, 100));
                    Line4.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y - m_Scale, -100));
                    Line4.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y - m_Scale, 100));

                    // rect1 covers the +Y arm, Y-5 to Y+10; rect2 covers the -X arm, X-10 to X+5.
                    rect1 = new Rectangle((int)(Position.X - m_Scale),
                        (int)(Position.Y - m_Scale), 2 * m_Scale, 3 * m_Scale);
                    rect2 = new Rectangle((int)(Position.X - 2 * m_Scale),
                        (int)(Position.Y - m_Scale), 3 * m_Scale, 2 * m_Scale);
                }
                else
                {
                    // Every other angle, including -PI/2, takes this layout: it opens toward -Y
                    // and -X, with the inner corner at (X-5, Y-5) and the outer corner at (X+5,
                    // Y+5).
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, 100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 2 * m_Scale, 100));

                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, -100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, 100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, 100));

                    Line3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));
                    Line3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y - m_Scale, -100));
                    Line3.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y - m_Scale, 100));

                    Line4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, 100));
                    Line4.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, -100));
                    Line4.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, 100));

                    // rect1 covers the -Y arm from Y-10 up to Y+5; rect2 covers the -X arm from
                    // X-10 to X+5.
                    rect1 = new Rectangle((int)(Position.X - m_Scale),
                        (int)(Position.Y - 2 * m_Scale), 2 * m_Scale, 3 * m_Scale);
                    rect2 = new Rectangle((int)(Position.X - 2 * m_Scale),
                        (int)(Position.Y - m_Scale), 3 * m_Scale, 2 * m_Scale);
                }
                // Four walls go into Bounds in Line1 to Line4 order, followed by the two arm
                // rectangles.
                BoundingBox BB1, BB2, BB3, BB4;
                BB1 = BoundingBox.CreateFromPoints(Line1);
                BB2 = BoundingBox.CreateFromPoints(Line2);
                BB3 = BoundingBox.CreateFromPoints(Line3);
                BB4 = BoundingBox.CreateFromPoints(Line4);
                Bounds.Add(new Wall(m_Game, BB1, Line1[0], Line1[1], Line1[2]));
                Bounds.Add(new Wall(m_Game, BB2, Line2[0], Line2[1], Line2[2]));
                Bounds.Add(new Wall(m_Game, BB3, Line3[0], Line3[1], Line3[2]));
                Bounds.Add(new Wall(m_Game, BB4, Line4[0], Line4[1], Line4[2]));
                Rects.Add(rect1);
                Rects.Add(rect2);
            }
            else if (Model == "Room/Boss_Room")
            {
                // Boss room: Line1 to Line5 enclose the chamber, leaving a doorway 2 * m_Scale
                // wide between the stubs Line1 and Line2. The four NoLine walls form a short entry
                // corridor outside that doorway: two sides, a cap at its outer end, and a gate
                // across the doorway itself.
                List<Vector3> Line1 = new List<Vector3>();
                List<Vector3> Line2 = new List<Vector3>();
                List<Vector3> Line3 = new List<Vector3>();
                List<Vector3> Line4 = new List<Vector3>();
                List<Vector3> Line5 = new List<Vector3>();
                List<Vector3> NoLine1 = new List<Vector3>();
                List<Vector3> NoLine2 = new List<Vector3>();
                List<Vector3> NoLine3 = new List<Vector3>();
                List<Vector3> NoLine4 = new List<Vector3>();

                // Angle 0, corridor toward +Y: the chamber spans x ±7.5 and y from Y-10 (Line5) to
                // Y+5. Line1 and Line2 are 2.5-unit stubs beside the doorway at x ±5.
                if (angleRotate == 0)
                {
                    Line1.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y + m_Scale, 100));
                     Line1.Add(new Vector3(Position.X - 1.5f * m_Scale,
                        Position.Y + m_Scale, -100));
                     Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                     Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));

                     Line2.Add(new Vector3(Position.X + m_Scale, 
                        Position.Y + m_Scale, 100));
                     Line2.Add(new Vector3(Position.X + m_Scale, 
                        Position.Y + m_Scale, -100));
                     Line2.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y + m_Scale, 100));
                     Line2.Add(new Vector3(Position.X + 1.5f * m_Scale, 
                        Position.Y + m_Scale, 100));

                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale,
                        Position.Y + m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale,
                        Position.Y + m_Scale, -100));
                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, -100));

                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y + m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y + m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, -100));

                    Line5.Add(new Vector3(Position.X - 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X - 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    Line5.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y - 2 * m_Scale, -100));

                    // NoLine1 caps the corridor at Y+10, NoLine2 is the gate across the doorway at
                    // Y+5 whose box becomes m_Event, and NoLine3 and NoLine4 are the corridor
                    // sides from Y+5 to Y+10.
                    NoLine1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 2  * m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    NoLine1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + 2 * m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + 2 * m_Scale, -100));

                    NoLine2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X - m_Scale, 
                        Position.Y + m_Scale, -100));
                    NoLine2.Add(new Vector3(Position.X + m_Scale, 
                        Position.Y + m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X + m_Scale, 
                        Position.Y + m_Scale, -100));

                    NoLine3.Add(new Vector3(Position.X - m_Scale, 
                        Position.Y + 2 * m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));

                    NoLine4.Add(new Vector3(Position.X + m_Scale, 
                        Position.Y + 2 * m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y + m_Scale, -100));
                }

                else if (angleRotate == -(float)(Math.PI / 2))
                {
                    // -PI/2, corridor toward +X: the chamber runs from the back wall Line5 at X-10
                    // to the doorway at X+5, over y ±7.5. Line3 and Line4 continue to X+10, past
                    // the doorway.
                    Line1.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + 1.5f * m_Scale, 100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + 1.5f * m_Scale, -100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + m_Scale, 100));
                    Line1.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + m_Scale, -100));

                    Line2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - 1.5f * m_Scale, 100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - 1.5f * m_Scale, -100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, 100));
                    Line2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, -100));

                    Line3.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - 1.5f * m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - 1.5f * m_Scale, -100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y - 1.5f * m_Scale, 100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y - 1.5f * m_Scale, -100));

                    Line4.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y + 1.5f * m_Scale, 100));
                    Line4.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y + 1.5f * m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y + 1.5f * m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y + 1.5f * m_Scale, -100));

                    Line5.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - 1.5f * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - 1.5f * m_Scale, -100));
                    Line5.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y + 1.5f * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y + 1.5f * m_Scale, -100));

                    // NoLine1 caps the corridor at X+10, NoLine2 is the gate at X+5 across y ±5,
                    // and NoLine3 and NoLine4 are the sides at y = ±5 between X+5 and X+10.
                    NoLine1.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y - m_Scale, -100));
                    NoLine1.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y + m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y + m_Scale, -100));

                    NoLine2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, -100));
                    NoLine2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + m_Scale, -100));

                    NoLine3.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X + m_Scale,
                       Position.Y + m_Scale, -100));
                    NoLine3.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y + m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y + m_Scale, -100));

                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, -100));
                    NoLine4.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y - m_Scale, -100));
                }

                else if (angleRotate == (float)(Math.PI / 2))
                {
                    // PI/2, corridor toward -X: the back wall Line5 is at X+10 and the doorway at
                    // X-5. Line3 and Line4 span X-5 to X+10 at y ±7.5.
                    Line1.Add(new Vector3(Position.X - m_Scale,
                      Position.Y + 1.5f * m_Scale, 100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 1.5f * m_Scale, -100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));

                    Line2.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - 1.5f * m_Scale, 100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 1.5f * m_Scale, -100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - m_Scale, 100));
                    Line2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));

                    Line3.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - 1.5f * m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 1.5f * m_Scale, -100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y - 1.5f * m_Scale, 100));
                    Line3.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y - 1.5f * m_Scale, -100));

                    Line4.Add(new Vector3(Position.X - m_Scale,
                       Position.Y + 1.5f * m_Scale, 100));
                    Line4.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + 1.5f * m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                       Position.Y + 1.5f * m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y + 1.5f * m_Scale, -100));

                    Line5.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y - 1.5f * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y - 1.5f * m_Scale, -100));
                    Line5.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y + 1.5f * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X + 2 * m_Scale,
                        Position.Y + 1.5f * m_Scale, -100));

                    // NoLine1 caps the corridor at X-10, NoLine2 is the gate at X-5, and NoLine3
                    // and NoLine4 are the sides at y = ±5 between X-10 and X-5.
                    NoLine1.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, -100));
                    NoLine1.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - m_Scale, -100));

                    NoLine2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));
                    NoLine2.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - m_Scale, -100));

                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y + m_Scale, -100));
                    NoLine3.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X - 2 * m_Scale,
                        Position.Y + m_Scale, -100));

                    NoLine4.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));
                    NoLine4.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X - 2 * m_Scale,
                       Position.Y - m_Scale, -100));
                }

                else
                {
                    // Any other angle, such as PI, puts the corridor toward -Y, with the doorway
                    // at Y-5 between the stubs. The sides Line3 and Line4 reach Y+10, while the
                    // back wall Line5 sits at Y+7.5.
                    Line1.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y - m_Scale, 100));
                    Line1.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y - m_Scale, -100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, 100));
                    Line1.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));

                    Line2.Add(new Vector3(Position.X + m_Scale, 
                        Position.Y - m_Scale, 100));
                    Line2.Add(new Vector3(Position.X + m_Scale, 
                        Position.Y - m_Scale, -100));
                    Line2.Add(new Vector3(Position.X + 1.5f * m_Scale, 
                        Position.Y - m_Scale, 100));
                    Line2.Add(new Vector3(Position.X + 1.5f * m_Scale, 
                        Position.Y - m_Scale, 100));

                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y + 2 * m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y + 2 * m_Scale, -100));
                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y - m_Scale, 100));
                    Line3.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y - m_Scale, -100));

                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale, 
                        Position.Y + 2 * m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y + 2 * m_Scale, -100));
                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y - m_Scale, 100));
                    Line4.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y - m_Scale, -100));

                    Line5.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y + 1.5f * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X - 1.5f * m_Scale, 
                        Position.Y + 1.5f * m_Scale, -100));
                    Line5.Add(new Vector3(Position.X + 1.5f * m_Scale, 
                        Position.Y + 1.5f * m_Scale, 100));
                    Line5.Add(new Vector3(Position.X + 1.5f * m_Scale,
                        Position.Y + 1.5f * m_Scale, -100));

                    // NoLine1 caps the corridor at Y-10, NoLine2 is the gate at Y-5, and NoLine3
                    // and NoLine4 are the sides at x = ±5.
                    NoLine1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    NoLine1.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - 2 * m_Scale, 100));
                    NoLine1.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - 2 * m_Scale, -100));

                    NoLine2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X + m_Scale,
                       Position.Y - m_Scale, -100));
                    NoLine2.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - m_Scale, 100));
                    NoLine2.Add(new Vector3(Position.X - m_Scale,
                       Position.Y - m_Scale, -100));

                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 2 * m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, 100));
                    NoLine3.Add(new Vector3(Position.X - m_Scale,
                        Position.Y - m_Scale, -100));

                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - 2 * m_Scale, -100));
                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, 100));
                    NoLine4.Add(new Vector3(Position.X + m_Scale,
                        Position.Y - m_Scale, -100));
                }
                 // m_Event takes the gate's box directly, and that same value goes into the gate's
                 // Wall, which is what lets HandleEvent recognise the wall by equality.
                 BoundingBox BB1, BB2, BB3, BB4, BB5, BB6;
                 BoundingBox BB8, BB9;
                BB1 = BoundingBox.CreateFromPoints(Line1);
                BB2 = BoundingBox.CreateFromPoints(Line2);
                BB3 = BoundingBox.CreateFromPoints(Line3);
                BB4 = BoundingBox.CreateFromPoints(Line4);
                BB5 = BoundingBox.CreateFromPoints(Line5);
                BB6 = BoundingBox.CreateFromPoints(NoLine1);
                BB8 = BoundingBox.CreateFromPoints(NoLine3);
                BB9 = BoundingBox.CreateFromPoints(NoLine4);
                m_Event = BoundingBox.CreateFromPoints(NoLine2);
                Bounds.Add(new Wall(m_Game, BB1, Line1[0], Line1[1], Line1[2]));
                Bounds.Add(new Wall(m_Game, BB2, Line2[0], Line2[1], Line2[2]));
                Bounds.Add(new Wall(m_Game, BB3, Line3[0], Line3[1], Line3[2]));
                Bounds.Add(new Wall(m_Game, BB4, Line4[0], Line4[1], Line4[2]));
                Bounds.Add(new Wall(m_Game, BB5, Line5[0], Line5[1], Line5[2]));
                // The cap and the gate are the only walls built with a trailing false; all others
                // use the shorter constructor. Bounds ends up in this order: five chamber walls,
                // cap, gate, two corridor sides.
                Bounds.Add(new Wall(m_Game, BB6, NoLine1[0], NoLine1[1], NoLine1[2], false));
                Bounds.Add(new Wall(m_Game, m_Event, NoLine2[0], NoLine2[1], NoLine2[2], false));
                Bounds.Add(new Wall(m_Game, BB8, NoLine3[0], NoLine3[1], NoLine3[2]));
                Bounds.Add(new Wall(m_Game, BB9, NoLine4[0], NoLine4[1], NoLine4[2]));

                // One 4 * m_Scale square centred on Position, 20 by 20 from X-10, Y-10, contains
                // the chamber and the corridor in all four layouts.
                Rectangle rect = new Rectangle((int)(Position.X - 2 * m_Scale), (int)(Position.Y - 2 * m_Scale), 
                    4 * m_Scale, 4 * m_Scale);
                Rects.Add(rect);
            }

            else if (Model == "Room/Start_Room")
            {
                // Start room: two side walls and one end wall, built with the regular constructor
                // unlike the boss room's cap and gate. The far end stays open.
                List<Vector3> Line1 = new List<Vector3>();
                List<Vector3> Line2 = new List<Vector3>();
                List<Vector3> NoLine = new List<Vector3>();

                Rectangle rect;
                // Angle 0 leaves the +Y end open; the floor rectangle spans the full 10 by 20 even
                // though the end wall is inset.
                if (angleRotate == 0)
                {
                    float xPos = Position.X + m_Scale;
                    float xNeg = Position.X - m_Scale;
                    float yPos = Position.Y + 2 * m_Scale;
                    float yNeg = Position.Y - 2 * m_Scale;
                    // At angle 0, the side walls start at yB, half a scale unit in from yNeg,
                    // and the end wall sits at yB too, so the corners are closed. The floor
                    // rectangle still covers the full 4 * m_Scale.
                    float yB = Position.Y - 1.5f * m_Scale;
                    Line1.Add(new Vector3(xPos, yB, -100));
                    Line1.Add(new Vector3(xPos, yB, 100));
                    Line1.Add(new Vector3(xPos, yPos, -100));
                    Line1.Add(new Vector3(xPos, yPos, 100));
                    Line2.Add(new Vector3(xNeg, yB, -100));
                    Line2.Add(new Vector3(xNeg, yB, 100));
                    Line2.Add(new Vector3(xNeg, yPos, -100));
                    Line2.Add(new Vector3(xNeg, yPos, 100));
                    NoLine.Add(new Vector3(xNeg, yB, 100));
                    NoLine.Add(new Vector3(xNeg, yB, -100));
                    NoLine.Add(new Vector3(xPos, yB, 100));
                    NoLine.Add(new Vector3(xPos, yB, -100));
                    rect = new Rectangle((int)xNeg, (int)(yNeg),
                        (int)(xPos - xNeg), (int)(yPos - yNeg));
                }
                else if (angleRotate == -(float)(Math.PI / 2))
                {
                    // -PI/2: the side walls run along X at y ±5 from X-10 to X+10, and the end
                    // wall sits at xNeg = X-10 with no inset, leaving the +X end open.
                    float xPos = Position.X + 2 * m_Scale;
                    float xNeg = Position.X - 2 * m_Scale;
                    float yPos = Position.Y + m_Scale;
                    float yNeg = Position.Y - m_Scale;
                    Line1.Add(new Vector3(xPos, yPos, -100));
                    Line1.Add(new Vector3(xPos, yPos, 100));
                    Line1.Add(new Vector3(xNeg, yPos, -100));
                    Line1.Add(new Vector3(xNeg, yPos, 100));
                    Line2.Add(new Vector3(xPos, yNeg, -100));
                    Line2.Add(new Vector3(xPos, yNeg, 100));
                    Line2.Add(new Vector3(xNeg, yNeg, -100));
                    Line2.Add(new Vector3(xNeg, yNeg, 100));
                    NoLine.Add(new Vector3(xNeg, yPos, 100));
                    NoLine.Add(new Vector3(xNeg, yPos, -100));
                    NoLine.Add(new Vector3(xNeg, yNeg, 100));
                    NoLine.Add(new Vector3(xNeg, yNeg, -100));
                    // The size is written as 2 * m_Scale * 2 by m_Scale * 2, which equals the 20
                    // by 10 that xPos - xNeg and yPos - yNeg give in the other branches.
                    rect = new Rectangle((int)(xNeg), (int)(yNeg),
                        2 * m_Scale * 2, m_Scale * 2);
                }
                else if (angleRotate == (float)(Math.PI / 2))
                {
                    // PI/2: the same side walls as -PI/2, but the end wall is at xPos = X+10,
                    // leaving the -X end open.
                    float xPos = Position.X + 2 * m_Scale;
                    float xNeg = Position.X - 2 * m_Scale;
                    float yPos = Position.Y + m_Scale;
                    float yNeg = Position.Y - m_Scale;
                    Line1.Add(new Vector3(xPos, yPos, -100));
                    Line1.Add(new Vector3(xPos, yPos, 100));
                    Line1.Add(new Vector3(xNeg, yPos, -100));
                    Line1.Add(new Vector3(xNeg, yPos, 100));
                    Line2.Add(new Vector3(xPos, yNeg, -100));
                    Line2.Add(new Vector3(xPos, yNeg, 100));
                    Line2.Add(new Vector3(xNeg, yNeg, -100));
                    Line2.Add(new Vector3(xNeg, yNeg, 100));
                    NoLine.Add(new Vector3(xPos, yPos, 100));
                    NoLine.Add(new Vector3(xPos, yPos, -100));
                    NoLine.Add(new Vector3(xPos, yNeg, 100));
                    NoLine.Add(new Vector3(xPos, yNeg, -100));
                    rect = new Rectangle((int)(xNeg), (int)(yNeg),
                       (int)(xPos - xNeg), (int)(yPos - yNeg));
                }
                else
                {
                    // Any other angle, such as PI: the side walls run from yNeg to yPos - 0.5 *
                    // m_Scale = Y+7.5 and the end wall sits there, leaving -Y open. The half-unit
                    // inset mirrors yB at angle 0.
                    float xPos = Position.X + m_Scale;
                    float xNeg = Position.X - m_Scale;
                    float yPos = Position.Y + 2 * m_Scale;
                    float yNeg = Position.Y - 2 * m_Scale;
                    Line1.Add(new Vector3(xPos, yNeg, -100));
                    Line1.Add(new Vector3(xPos, yNeg, 100));
                    Line1.Add(new Vector3(xPos, yPos - .5f * m_Scale, -100));
                    Line1.Add(new Vector3(xPos, yPos - .5f * m_Scale, 100));
                    Line2.Add(new Vector3(xNeg, yNeg, -100));
                    Line2.Add(new Vector3(xNeg, yNeg, 100));
                    Line2.Add(new Vector3(xNeg, yPos - .5f * m_Scale, -100));
                    Line2.Add(new Vector3(xNeg, yPos - .5f * m_Scale, 100));
                    NoLine.Add(new Vector3(xNeg, yPos - .5f * m_Scale, 100));
                    NoLine.Add(new Vector3(xNeg, yPos - .5f * m_Scale, -100));
                    NoLine.Add(new Vector3(xPos, yPos - .5f * m_Scale, 100));
                    NoLine.Add(new Vector3(xPos, yPos - .5f * m_Scale, -100));
                    rect = new Rectangle((int)xNeg, (int)(yNeg),
                        (int)(xPos - xNeg), (int)(yPos - yNeg));
                }
                // Three walls go into Bounds in order: both sides, then the end wall, followed by
                // the single floor rectangle.
                BoundingBox BB1, BB2, BB3;
                BB1 = BoundingBox.CreateFromPoints(Line1);
                BB2 = BoundingBox.CreateFromPoints(Line2);
                BB3 = BoundingBox.CreateFromPoints(NoLine);
                Bounds.Add(new Wall(m_Game, BB1, Line1[0], Line1[1], Line1[2]));
                Bounds.Add(new Wall(m_Game, BB2, Line2[0], Line2[1], Line2[2]));
                Bounds.Add(new Wall(m_Game, BB3, NoLine[0], NoLine[1], NoLine[2]));
                Rects.Add(rect);
            }
        }		
    }
}
