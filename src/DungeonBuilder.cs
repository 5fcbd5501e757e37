using System;
using System.Linq;
using quaroro.Objects;
using quaroro.Patterns;

namespace quaroro
{
    /// <summary>
    /// Builds a square grid of m_Rooms by m_Rooms nodes and carves a path from a start room on row
    /// 0 to a boss room on row m_Rooms - 1. The grid grows by m_RoomsPerLevel after each build:
    /// 5x5, then 7x7, then 9x9.
    /// </summary>
    public class DungeonBuilder
    {
        private GameState m_GameState;
        public int m_Level;

        private int m_Rooms;            // Number of rooms in total in a level
        private int m_RoomsPerLevel;    // The number of rooms that'll be added when the player enters a new level
        private string[] m_RoomNames;   // The names of the 5 room types
        private Node[,] m_Dungeon;      // Holds all the room nodes

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gameState">The global gamestate</param>
        public DungeonBuilder(GameState gameState)
        {
            m_GameState         = gameState;
            m_Level             = 1;
            m_Rooms             = 5;
            m_RoomsPerLevel     = 2;
            m_RoomNames         = new string[5];
            m_RoomNames[0]      = "Room/Start_Room";
            m_RoomNames[1]      = "Room/I_Room";
            m_RoomNames[2]      = "Room/L_Room";
            m_RoomNames[3]      = "Room/T_Room";
            m_RoomNames[4]      = "Room/Boss_Room";
        }

        /// <summary>
        /// Generates a new dungeon level and spawns the rooms along its path
        /// </summary>
        public void BuildLevel()
        {
            // Initialize the dungeon array based on the level count
            m_Dungeon = new Node[m_Rooms, m_Rooms];

            // Initialize every node in the dungeon
            for (int i = 0; i < m_Rooms; i++)
            {
                for (int j = 0; j < m_Rooms; j++)
                {
                    m_Dungeon[i, j] = new Node(i, j);
                }
            }

            // Add adjacent nodes to all the 2D array
            for (int i = 0; i < m_Rooms; i++)
            {
                for (int j = 0; j < m_Rooms; j++)
                {
                    // Check if there's a top neighbor
                    if (i - 1 >= 0)
                    {
                        m_Dungeon[i, j].AddAdjacent(m_Dungeon[i - 1, j]);
                    }
                    // Check if there's a lower neighbor
                    if (i + 1 < m_Rooms)
                    {
                        m_Dungeon[i, j].AddAdjacent(m_Dungeon[i + 1, j]);                        
                    }
                    // Check if there's a left neighbor
                    if (j - 1 >= 0)
                    {
                        m_Dungeon[i, j].AddAdjacent(m_Dungeon[i, j - 1]);                        
                    }
                    // Check if there's a right neighbor
                    if (j + 1 < m_Rooms)
                    {
                        m_Dungeon[i, j].AddAdjacent(m_Dungeon[i, j + 1]);                        
                    }
                }
            }

            // Initialize random components for start and end room
            Random rand       = new Random();
            // Next(1, m_Rooms - 1) returns 1 to m_Rooms - 2, so randYStart - 1 and randYStart + 1
            // are always valid columns below. With m_Rooms 5 the range is 1 to 3.
            int randYStart    = rand.Next(1, m_Rooms - 1);
            int randYFinish   = rand.Next(1, m_Rooms - 1);
            // This value picks which two of the start room's links are cut, so only one side stays
            // open as the way in.
            int randBlocks    = rand.Next(3);

            // Set the start of room and block off the side that will be the entry
            switch (randBlocks)
            {
                // Block the right side entrance
                case 0:
                    // Each link is removed from both nodes. Adjacency is stored per node, so
                    // cutting only one side would leave a one-way link that FindPath could still
                    // follow from the other node.
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart + 1]);
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[1, randYStart]);
                    m_Dungeon[0, randYStart + 1].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    m_Dungeon[1, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    break;
                // Block the left side entrance
                case 1:
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart - 1]);
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[1, randYStart]);
                    m_Dungeon[0, randYStart - 1].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    m_Dungeon[1, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    break;
                // Block the top side entrance
                case 2:
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart + 1]);
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart - 1]);
                    m_Dungeon[0, randYStart + 1].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    m_Dungeon[0, randYStart - 1].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    break;
                // Block the bottom side entrance
                default:
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart + 1]);
                    m_Dungeon[0, randYStart].RemoveAdjacent(m_Dungeon[0, randYStart - 1]);
                    m_Dungeon[0, randYStart + 1].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    m_Dungeon[0, randYStart - 1].RemoveAdjacent(m_Dungeon[0, randYStart]);
                    break;
            }

            // Set the end of room and block off the side that will be the exit
            randBlocks    = rand.Next(3);
            // Same as the start room, mirrored onto the last row. Row m_Rooms - 2 is the inner
            // neighbour.
            switch (randBlocks)
            {
                // Block the right side entrance
                case 0:
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish + 1]);
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 2, randYFinish]);
                    m_Dungeon[m_Rooms - 1, randYFinish + 1].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    m_Dungeon[m_Rooms - 2, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    break;
                // Block the left side entrance
                case 1:
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish - 1]);
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 2, randYFinish]);
                    m_Dungeon[m_Rooms - 1, randYFinish - 1].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    m_Dungeon[m_Rooms - 2, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    break;
                // Block the top side entrance
                case 2:
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish + 1]);
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish - 1]);
                    m_Dungeon[m_Rooms - 1, randYFinish + 1].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    m_Dungeon[m_Rooms - 1, randYFinish - 1].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    break;
                // Block the bottom side entrance
                default:
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish + 1]);
                    m_Dungeon[m_Rooms - 1, randYFinish].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish - 1]);
                    m_Dungeon[m_Rooms - 1, randYFinish + 1].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    m_Dungeon[m_Rooms - 1, randYFinish - 1].RemoveAdjacent(m_Dungeon[m_Rooms - 1, randYFinish]);
                    break;
            }

            // Create a list of doors that should be removed so the dungeon is not too rigid
            System.Collections.Generic.List<Node> removeableDoors = new System.Collections.Generic.List<Node>();
            // Tunes the layout until the path from start to finish is between m_Rooms * 2 and
            // m_Rooms * 3 rooms long, inclusive. With m_Rooms 5 that is 10 to 15 rooms. Every pass
            // reruns FindPath, so Parent pointers always match the latest grid.
            while (true)
            {
                // A short path gets one more room cut off. A long path or no path gets one cut
                // room restored.
                if (FindPath(randYStart, randYFinish))
                {
                    // Get path length
                    int pathLength = GetPathLength(randYStart);

                    // Break walls to make more easy
                    if (pathLength < m_Rooms * 2)
                    {
                        // Get a random node and delete
                        int randomX = rand.Next(m_Rooms);
                        int randomY = rand.Next(m_Rooms);
                        // The chosen node is recorded so it can be reconnected later. The same
                        // node can be picked and recorded more than once.
                        m_Dungeon[randomX, randomY].RemoveAllAdjacent();
                        removeableDoors.Add(m_Dungeon[randomX, randomY]);
                    }
                        // Path too long, restore a removed room
                    else if (pathLength > m_Rooms * 3)
                    {
                        // Get a random node from the removeable walls list
                        Node node = removeableDoors[rand.Next(removeableDoors.Count)];
                        // Coordinate holds floats, so it is cast to int for indexing. A node is
                        // only relinked to in-bounds neighbours that are Passable.
                        if (node.Coordinate.X + 1 < m_Rooms && m_Dungeon[(int)node.Coordinate.X + 1, (int)node.Coordinate.Y].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X + 1, (int)node.Coordinate.Y]);
                        if (node.Coordinate.X - 1 >= 0 && m_Dungeon[(int)node.Coordinate.X - 1, (int)node.Coordinate.Y].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X - 1, (int)node.Coordinate.Y]);
                        if (node.Coordinate.Y + 1 < m_Rooms && m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y + 1].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y + 1]);
                        if (node.Coordinate.Y - 1 >= 0 && m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y - 1].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y - 1]);
                        node.AddAllAdjacent();
                        removeableDoors.Remove(node);
                    }
                        // Curation level reached
                    else
                        break;
                }
                else
                {
                    // Get a random node from the removeable walls list
                    Node node = removeableDoors[rand.Next(removeableDoors.Count)];
                    // No route exists, so a cut room is reconnected and the search runs again on
                    // the next pass.
                    if (node.Coordinate.X + 1 < m_Rooms && m_Dungeon[(int)node.Coordinate.X + 1, (int)node.Coordinate.Y].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X + 1, (int)node.Coordinate.Y]);
                    if (node.Coordinate.X - 1 >= 0 && m_Dungeon[(int)node.Coordinate.X - 1, (int)node.Coordinate.Y].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X - 1, (int)node.Coordinate.Y]);
                    if (node.Coordinate.Y + 1 < m_Rooms && m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y + 1].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y + 1]);
                    if (node.Coordinate.Y - 1 >= 0 && m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y - 1].Passable) node.AddAdjacent(m_Dungeon[(int)node.Coordinate.X, (int)node.Coordinate.Y - 1]);
                    node.AddAllAdjacent();
                    removeableDoors.Remove(node);
                }
            }

            // Finally, extract the path from the dungeon
            Node current = m_Dungeon[0, randYStart];
            System.Collections.Generic.List<Node> path = new System.Collections.Generic.List<Node>();
            do
            {
                path.Add(current);
                current.AddAllAdjacent();
                current = current.Parent;
            }
            while (current != null);

            // Get rid of the nodes that aren't in the path and its adjacent
            foreach (Node node in m_Dungeon)
            {
                // After this pass, the room shapes below depend only on what each path node's
                // Adjacent list holds.
                if (!path.Contains(node))
                {
                    node.RemoveAllAdjacent();
                }
            }

            // Remove duplicates
            foreach (Node node in m_Dungeon)
            {
                // Restored nodes can end up with the same neighbour twice. The Count() switch
                // below would then pick the wrong room type.
                node.RemoveDuplicates();
            }

            // Load the rooms in the world instance
            current = m_Dungeon[0, randYStart];
            do
            {
                System.Collections.Generic.List<Node> adjacent = current.Adjacent;

                // Check for openings
                bool topOpen = false;
                bool bottomOpen = false;
                bool rightOpen = false;
                bool leftOpen = false;

                // A flag is set when a neighbouring room lies in that direction. X is the first
                // grid index and Y is the second.
                foreach (Node node in adjacent)
                {
                    if (node.Coordinate.X < current.Coordinate.X) leftOpen = true;
                    if (node.Coordinate.X > current.Coordinate.X) rightOpen = true;
                    if (node.Coordinate.Y < current.Coordinate.Y) bottomOpen = true;
                    if (node.Coordinate.Y > current.Coordinate.Y) topOpen = true;
                }

                // Determine what type of room to load based on the amount of adjacent rooms
                switch (current.Adjacent.Count())
                {
                    // On the path, only the finish node has no Parent. So a single-link node with
                    // a Parent is the start room. Rotation by open side: top 0, bottom PI, right
                    // -PI/2, left PI/2.
                    case 1:
                        // For the first node, spawn an entrance
                        if (current.Parent != null)
                        {
                            if (topOpen)
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[0], 0, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                            else if (bottomOpen)
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[0], (float)Math.PI, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                            else if (rightOpen)
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[0], -(float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                            else
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[0], (float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                        }
                        // For the last room, spawn the boss room
                        else
                        {
                            if (topOpen)
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[4], 0, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                            else if (bottomOpen)
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[4], (float)Math.PI, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                            else if (rightOpen)
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[4], -(float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                            else
                                Singleton<GameState>.Get().SpawnRoom(m_RoomNames[4], (float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                        }
                        break;

                    // If no pair of flags matches, no room is spawned for this node.
                    case 2:
                        // Vertical corridor
                        if (topOpen && bottomOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[1], 0, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Right corner
                        else if (topOpen && rightOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[2], (float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Left corner
                        else if (topOpen && leftOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[2], (float)Math.PI, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Right corner
                        else if (rightOpen && bottomOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[2], 0, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Horizontal corridor
                        else if (rightOpen && leftOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[1], (float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Facing bottomwall
                        else if (leftOpen && bottomOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[2], -(float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                        break;

                    case 3:
                        // Facing top
                        if (topOpen && bottomOpen && leftOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[3], 0, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Facing left
                        else if (topOpen && bottomOpen && rightOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[3], (float)Math.PI, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Facing right
                        else if (topOpen && leftOpen && rightOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[3], -(float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);

                        // Facing bottom
                        else if (bottomOpen && leftOpen && rightOpen)
                            Singleton<GameState>.Get().SpawnRoom(m_RoomNames[3], (float)Math.PI / 2, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                        break;

                    case 4:
                        Singleton<GameState>.Get().SpawnRoom(m_RoomNames[3], 0, (int)current.Coordinate.X, (int)current.Coordinate.Y, randYStart);
                        break;
                }
                // Walks the same chain as above, from the start room to the boss room.
                current = current.Parent;
            } while (current != null);

            // Increment goodies
            ++m_Level;
            // Bigger grid for the next level. The accepted path length grows with it: 14 to 21
            // rooms at m_Rooms 7.
            m_Rooms += m_RoomsPerLevel;
        }

        /// <summary>
        /// Counts the rooms on the path from the start room
        /// </summary>
        /// <param name="yStart">Column of the start room</param>
        /// <returns>Number of rooms on the path</returns>
        public int GetPathLength(int yStart)
        {
            // The count includes the start room itself. For start -> A -> finish the result is 3.
            // It relies on the Parent chain left by the last FindPath call.
            int pathCount = 1;
            Node current = m_Dungeon[0, yStart];

            // Path counter
            while (current.Parent != null)
            {
                current = current.Parent;
                ++pathCount;
            }
            return pathCount;
        }

        /// <summary>
        /// Searches a path from the finish room back to the start room
        /// </summary>
        /// <param name="yStart">Column of the start room</param>
        /// <param name="yFinish">Column of the finish room</param>
        /// <returns>True if the start room was reached</returns>
        public bool FindPath(int yStart, int yFinish)
        {           
            // Clear out the parent pointers (avoid circular referencing)
            foreach (Node node in m_Dungeon)
            {
                // Stale parents from an earlier run could form a loop. GetPathLength and the path
                // walk in BuildLevel would then never end.
                node.Parent = null;
            }

            // Declare open and closed lists for A* Pathfinding
            System.Collections.Generic.List<Node> closed = new System.Collections.Generic.List<Node>();
            System.Collections.Generic.List<Node> open = new System.Collections.Generic.List<Node>();
            // The search begins at the finish so that the start node ends up at the head of the
            // Parent chain.
            Node current = m_Dungeon[m_Rooms - 1, yFinish];

            closed.Add(current);

            // A* Pathfinding
            // Basically, my closed list requires a parent pointer to backtrack through the tiles that it went through
            // to the start tile
            do
            {
                foreach (Node adjacent in current.Adjacent)
                {
                    // Check if we're on the closed list
                    if (!closed.Contains(adjacent))
                    {
                        // Check if already in open
                        if (open.Contains(adjacent))
                        {
                            // Compute the new G
                            float newG = current.G + 1;

                            // If the new G is better, then repopulate the child node
                            if (adjacent.G == 0 || newG < adjacent.G)
                            {
                                adjacent.G = newG;
                                adjacent.Parent = current;

                                // Since there's a new G, the new F should be computed
                                adjacent.F = adjacent.G + adjacent.H;
                            }
                            else
                                if (adjacent.G > current.G + 1)
                                {
                                    adjacent.G = current.G + 1;
                                    adjacent.Parent = current;
                                }
                        }

                        // Not on open list, continue as normal
                        else
                        {
                            // Ensures there's a route, but we don't want walls
                            if (adjacent.Passable)
                            {
                                // Populate node
                                adjacent.Parent = current;
                                // This is the Manhattan distance to the start node at row 0,
                                // column yStart. For node (3, 2) and yStart 1, H = 3 + 1 = 4.
                                adjacent.H = Math.Abs(adjacent.Coordinate.X) + Math.Abs(yStart - adjacent.Coordinate.Y);
                                adjacent.G = current.G + 1;

                                // Calculate F
                                adjacent.F = adjacent.G + adjacent.H;
                                open.Add(adjacent);
                            }
                        }
                    }
                }

                // If there's no neighbors anymore, move on.
                if (open.Count == 0)
                    break;

                // Sort open list by F and transfer to closed, and work with the next one.
                current = open[0];

                // Linear scan for the lowest F. On a tie, the node that came earliest in the open
                // list wins.
                foreach (Node node in open)
                {
                    if (node.F < current.F)
                        current = node;
                }
                open.Remove(current);
                closed.Add(current);
            }
            while (current != m_Dungeon[0, yStart]);
            
            // The loop also exits through the break when the open list empties. In that case the
            // start node was never reached.
            if (current == m_Dungeon[0, yStart])
            {
                return true;
            }
            return false;
        }
    }
}
