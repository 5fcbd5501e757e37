/*
 * Represents one cell of a path-search graph. It holds the F, G and H cost values, a parent link
 * for walking a found path back, a grid coordinate and a list of neighbouring nodes.
 * RemoveAllAdjacent and AddAllAdjacent change links on both sides at once and switch Passable to
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using quaroro.Objects;

namespace quaroro
{
    public class Node
    {
        public List<Node> Adjacent { get { return adjacent; } }
        /// <summary>
        /// RemoveDuplicates replaces this list with a new one, so a list taken earlier through
        /// Adjacent no longer tracks later changes.
        /// </summary>
        List<Node> adjacent = new List<Node>();
        private float fx;
        private float gx;
        private float hx;
        private bool passable;
        private Node parent;
        private Vector2 coordinate;

        public float F { get { return fx; } set { fx = value; } }
        public float G { get { return gx; } set { gx = value; } }
        public float H { get { return hx; } set { hx = value; } }
        public bool Passable { get { return passable; } set { passable = value; } }
        public Node Parent { get { return parent; } set { parent = value; } }
        public Vector2 Coordinate { get { return coordinate; } set { coordinate = value; } }

        /// <summary>
        /// A new node is passable and has no neighbours until AddAdjacent is called.
        /// </summary>
        public Node(int x, int y)
        {
            coordinate = new Vector2(x, y);
            passable = true;
        }

        public void AddAdjacent(Node n)
        {
            adjacent.Add(n);
        }

        public void RemoveAdjacent(Node n)
        {
            adjacent.Remove(n);
        }

        /// <summary>
        /// Takes this node out of each neighbour's list, then empties its own list and marks it
        /// impassable. If a neighbour is listed twice, it is asked to remove this node twice.
        /// </summary>
        public void RemoveAllAdjacent()
        {
            foreach (Node n in adjacent)
            {
                n.RemoveAdjacent(this);
            }
            adjacent.Clear();
            Passable = false;
        }

        /// <summary>
        /// Adds this node back to the list of each node still in its own list and marks it
        /// passable; its own list is left as it is.
        /// </summary>
        public void AddAllAdjacent()
        {
            foreach (Node n in adjacent)
            {
                n.AddAdjacent(this);
            }
            Passable = true;
        }

        /// <summary>
        /// Keeps the first occurrence of each neighbour, in the original order. Contains scans the
        /// list, so the cost grows with the square of the list length.
        /// </summary>
        public void RemoveDuplicates()
        {
            List<Node> unique = new List<Node>();
            foreach (Node n in adjacent)
            {
                if (!unique.Contains(n))
                {
                    unique.Add(n);
                }
            }
            adjacent = unique;
        }
    }
}
