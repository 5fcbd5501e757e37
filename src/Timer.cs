using System;
using System.Collections.Generic;
using System.Linq;

namespace quaroro
{
    /// <summary>
    /// Named countdowns that call back when they run out. A name that is still pending is left as
    /// it is, so adding it again every frame does not restart it.
    /// </summary>
    public class Timer
    {
        private class TimerInfo
        {
            public float fTime;
            public float fRemaining;
            public Action Callback;
            public bool bRepeat;
        }

        private Dictionary<string, TimerInfo> m_Timers = new Dictionary<string, TimerInfo>();

        public void AddTimer(string name, float fSeconds, Action callback, bool bRepeat)
        {
            if (!m_Timers.ContainsKey(name))
            {
                TimerInfo info = new TimerInfo();
                info.fTime = fSeconds;
                info.fRemaining = fSeconds;
                info.Callback = callback;
                info.bRepeat = bRepeat;
                m_Timers.Add(name, info);
            }
        }

        public void RemoveTimer(string name)
        {
            m_Timers.Remove(name);
        }

        /// <summary>
        /// Counts every timer down and fires the ones that ran out. Callbacks may add and remove
        /// timers: a timer added now starts counting on the next update, and one removed before its
        /// turn does not fire.
        /// </summary>
        public void Update(float fDeltaTime)
        {
            foreach (string name in m_Timers.Keys.ToList())
            {
                TimerInfo info;
                if (!m_Timers.TryGetValue(name, out info))
                {
                    continue;
                }

                info.fRemaining -= fDeltaTime;
                if (info.fRemaining <= 0)
                {
                    // A one-shot timer is gone before its callback runs, so the callback may add
                    // the same name again.
                    if (info.bRepeat)
                    {
                        info.fRemaining += info.fTime;
                    }
                    else
                    {
                        m_Timers.Remove(name);
                    }
                    info.Callback();
                }
            }
        }
    }
}
