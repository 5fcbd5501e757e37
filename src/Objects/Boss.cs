/*
 * Drives a boss enemy whose health and damage scale with the builder's level and whose string
 * states cycle through chasing, melee, shooting and idle. CheckState turns a close chase into one
 * headbutt and schedules SwitchState, which randomly picks shooting, chasing or a tail whip
 * followed by idling. HandleState sets the destination or fires for the current state. Update
 * moves or turns the boss itself, and below half health makes it permanently faster and
 * harder-hitting.
 */
using System;
using Microsoft.Xna.Framework;
using quaroro.Patterns;

namespace quaroro.Objects
{
    public class Boss : Enemy
    {
        /// <summary>
        /// Set once the half-health change in Update has run, so the damage doubling happens only
        /// once.
        /// </summary>
        bool angry = false;
        BossEnemyState state = new BossEnemyState();
        int BASE_DAMAGE;
        /// <summary>
        /// Distance below which a chase becomes a headbutt; SwitchState uses 15 times it, 30, as
        /// the minimum distance for shooting.
        /// </summary>
        int MELEE_RANGE = 2;
        int MAX_HEALTH;
        protected class BossEnemyState : Enemy.EnemyState
        {
            const string shooting = "shooting";
            const string chasing = "chasing";
            const string melee = "melee";
            public string Shooting { get { return shooting; } }
            public string Chasing { get { return chasing; } }
            public string Melee { get { return melee; } }
        }

        bool canShoot = true;
        public Boss(Game game)
            : base(game)
        {
            Singleton<SoundManager>.Get().EndBackgroundMusic();
            Singleton<SoundManager>.Get().PlaySoundCue("BossMusic");
            type.Type = type.Boss;
            m_ModelName = "Models/Bacteria";
            int difficulty = Singleton<GameState>.Get().m_Builder.m_Level;
            // Level 3 gives 500 health and 10 base damage; level 1 gives zero for both.
            this.health = 250 * (difficulty - 1);
            MAX_HEALTH = 250 * (difficulty - 1);
            BASE_DAMAGE = 5 * (difficulty - 1);
            // The boss's own attacks below use BASE_DAMAGE rather than this field.
            this.damage = 0;
            m_fScale = 0.75f;
            m_fSpeed = player.BaseSpeed * 0.75f;
            fBaseSpeed = m_fSpeed;
            // The boss moves itself in Update, so the base class does not move it too.
            bShouldLerpToDestination = false;
            state.State = state.Chasing;
        }


        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
            // MAX_HEALTH / 2 is integer division: with 501 the threshold is 250.
            if (Health < MAX_HEALTH / 2 && (angry == false))
            {
                this.BASE_DAMAGE *= 2;
                m_ModelName = "Models/Bacteria_Angry";
                LoadLater();
                m_fSpeed = player.BaseSpeed * 1.5f;
                fBaseSpeed = m_fSpeed;
                angry = true;
            }
                // Melee and Idle match neither branch, so the boss neither moves nor turns in
                // them.
                if (state.State == state.Chasing && !stunned)
                {
                    LerpToDestination(fDeltaTime);
                    FaceDestination();

                }
                else if (state.State == state.Shooting)
                {
                    FaceTarget();
                }
        }

        // Boss will check whether it is in melee range to player or move to player each tick
        protected override void CheckState()
        {
            base.CheckState();
            if (state.State == state.Chasing)
            {
                // Entering Melee stops this branch from running again, so each close approach
                // gives one headbutt until SwitchState fires a second later.
                if (fDistanceFromPlayer < MELEE_RANGE)
                {
                    this.Destination = Position;
                    this.offset = Vector3.Zero;
                    state.State = state.Melee;
                    Headbutt();
                    m_Timer.AddTimer("switch state", 1.0f, SwitchState, false);
                }
                else
                {
                    state.State = state.Chasing;
                }
            }
        }

        // Boss' logic
        protected override void HandleState()
        {
            if (state.State == state.Idle)
            {
                this.Destination = Position;
                this.offset = Vector3.Zero;
            }
            else if (state.State == state.Chasing)
            {
                MoveToPlayer();
            }
            else if (state.State == state.Shooting)
            {
                this.Destination = Position;
                this.offset = Vector3.Zero;
                FireBullets();
            }
        }

        // Set the boss' destination to the player
        private void MoveToPlayer()
        {
            this.Destination = Singleton<GameState>.Get().Player.Position;
        }

        // Shoot bullets
        private void FireBullets()
        {
            if (canShoot)
            {
                canShoot = false;
                // The 0.25 second cooldown allows at most four shots per second while shooting.
                m_Timer.AddTimer("can Shoot", 0.25f, AllowShoot, false);
                Singleton<GameState>.Get().SpawnBossProjectile(m_vPos, BASE_DAMAGE);
            }

        }

        // Headbutt the player for a nice amount of damage
        private void Headbutt()
        {
            Singleton<GameState>.Get().Player.tookDamage(BASE_DAMAGE);

        }
        private void TailWhip()
        {
            // The vector points from the player to the boss; FaceTarget restores facing after 0.25
            // seconds.
            Vector3 diff = m_vPos - Singleton<GameState>.Get().Player.Position;
            CalcRotation(diff);
            m_Timer.AddTimer("turn back", 0.25f, FaceTarget, false);
            Singleton<GameState>.Get().Player.tookDamage(BASE_DAMAGE * 2);

        }

        private void AllowShoot()
        {
            canShoot = true;
        }

        private void MeleeTime()
        {
            state.State = state.Chasing;
        }

        // Decide a random action for boss to take
        private void SwitchState()
        {
            Random rand = new Random();
            // Next(0, 2) returns 0 or 1; a 0 within 30 units of the player falls through to the
            // tail whip branch.
            int randAction = rand.Next(0, 2);
            if (randAction == 0 && fDistanceFromPlayer > MELEE_RANGE * 15)
            {
                state.State = state.Shooting;
                // Next(2, 4) gives 2 or 3 seconds of shooting before MeleeTime returns to chasing.
                int meleeTime = rand.Next(2, 4);
                m_Timer.AddTimer("melee time", meleeTime, MeleeTime, false);
            }
            else if (randAction == 1)
            {
                state.State = state.Chasing;
            }
            else
            {
                TailWhip();
                state.State = state.Idle;
                // Idle reschedules SwitchState each second until a roll leaves it; the random
                // suffix varies the timer name between calls.
                m_Timer.AddTimer("normal ops" + rand.Next(0, 400), 1.0f, SwitchState, false);

            }

        }
    }
}
