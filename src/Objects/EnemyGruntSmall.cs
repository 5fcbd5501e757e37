/*
 * A smaller grunt that pulses its scale and, once within one unit of the player, latches on. While
 * latched it follows the player's position, slows the player and drains 1 health at each pulse
 * peak. CheckState sets the latched state and HandleState acts on it. Update runs the base logic
 * and then Pulse, but only while the grunt is not stunned. The slowdown is taken off the player in
 * CheckState once health reaches zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using quaroro;
using quaroro.Patterns;

namespace quaroro.Objects
{
    class EnemyGruntSmall : EnemyGrunt
    {
        // Pulsing
        private int scaleStepCount;
        /// <summary>
        /// Number of Pulse calls between scale steps: 5 while roaming, 2 once latched, so the pulse
        /// runs faster on the player.
        /// </summary>
        private int scaleStepLimit;
        private int baseScaleStepLimit = 5;
        private float fGrowAmount = 0.01f;
        private bool bGrowing = true;

        /// <summary>
        /// Damage dealt per pulse peak while latched; this replaces the zero contact damage set in
        /// Initialize.
        /// </summary>
        private int leechDamage = 1;

        protected class EnemyGruntSmallState : EnemyGrunt.EnemyGruntState
        {
            private const string latched = "latched";

            public string Latched { get { return latched; } }
        }

        EnemyGruntSmallState state = new EnemyGruntSmallState();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">Game Class</param>
        public EnemyGruntSmall(Game game)
            : base(game)
        {
            Initialize();
        }


        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="game">Game Class</param>
        /// <param name="spawnPos">Position of the spawn</param>
        public EnemyGruntSmall(Game game, Vector3 spawnPos)
            : base(game)
        {
            Initialize();
            m_vPos = spawnPos;
        }


        /// <summary>
        /// Initializes specific state of this Grunt
        /// </summary>
        private void Initialize()
        {
            // Set specific traits
            m_ModelName = "Models/Enemy_Grunt_Small";
            // Reads as "set this type to the small-grunt tag" on the shared type object.
            type.Type = type.GruntSmall;
            Scale = .25f;
            scaleStepLimit = baseScaleStepLimit;
            damage = 0; // No damage, leech logic

            SEPARATION = 0.5f;
            // Stored squared, so 0.5 becomes 0.25.
            SEPARATION *= SEPARATION;
            STRIKE_DISTANCE = 4f;

            // Depends on player being set before Initialize runs.
            m_fSpeed = player.BaseSpeed * .7f;

            baseHealth = 150;
            health = baseHealth;

            expValue = 30;
        }


        /// <summary>
        /// Update the Small Grunt's Logic every Update Call
        /// </summary>
        /// <param name="fDeltaTime">Time elapsed since the last update</param>
        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);

            if (!stunned)
            {
                Pulse();
            }

        }

        /// <summary>
        /// Determines what state to change to
        /// </summary>
        protected override void CheckState()
        {
            if (health <= 0)
            {
                // Runs before the base checks so a dying grunt always releases its slowdown on the
                // player.
                player.RemoveSlowDown(this);
            }

            // Base Checks
            base.CheckState();

            if (!stunned)
            {
                // The state check lets the latch happen only once, so the step reset and health
                // cap are not repeated each frame.
                if (fDistanceFromPlayer < 1f && health > 0 && state.State != state.Latched)
                {
                    state.State = state.Latched;
                    scaleStepCount = 0;
                    // Latching caps health at 50, so a grunt at 150 becomes easier to kill once
                    // attached.
                    if (health > 50)
                        health = 50;
                }
            }
        }


        /// <summary>
        /// Executes the state
        /// </summary>
        protected override void HandleState()
        {
            base.HandleState();
            if(state.State == state.Latched && health > 0)
            {
                // Lerping is turned off so MoveTo keeps the grunt on the player each frame.
                bShouldLerpToDestination = false;
                MoveTo(player.Position);
                scaleStepLimit = 2;
                player.AddSlowDown(this);
            }
            else if(state.State == state.Hunting)
            {
                // Back to hunting restores the base speed.
                m_fSpeed = fBaseSpeed;
            }

        }

        #region Visual Effects

        /// <summary>
        /// Pulses the grunt's scale and leeches the player while latched
        /// </summary>
        protected void Pulse()
        {
            scaleStepCount++;
            if (scaleStepCount >= scaleStepLimit)
            {
                if (bGrowing)
                {
                    Scale += fGrowAmount;
                }
                else if (!bGrowing)
                {
                    Scale -= fGrowAmount;
                }
                scaleStepCount = 0;
            }
            // The scale bounces between 0.3 and 0.4 in 0.01 steps; starting at 0.25 it grows until
            // it passes 0.4, then shrinks.
            if (m_fScale < 0.3f)
            {
                bGrowing = true;
            }
            else if (m_fScale > 0.4f)
            {
                bGrowing = false;
                // A step counter of zero means a step happened on this call, so damage lands only
                // on steps taken above 0.4.
                if (state.State == state.Latched && scaleStepCount == 0)
                {
                    player.tookDamage(leechDamage);
                }

            }
        }

        #endregion Visual Effects
    }
}
