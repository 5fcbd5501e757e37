/*
 * Loads every music and effect cue from "Sounds/" plus its name into one dictionary, so
 * LoadContent must run before any cue is played. PlaySoundCue decides from the music list how to
 * play a name: music stops the current track and starts a looping instance that is kept so it can
 * be stopped later, while an effect plays once and is not kept. A name that was never loaded
 * throws from the dictionary lookup.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace quaroro
{
    /// <summary>
    /// Plays the game's sound cues by name. The music cues loop in the background until
    /// EndBackgroundMusic; only one plays at a time.
    /// </summary>
    public class SoundManager
    {
        private static string[] m_MusicCues = { "MenuMusic", "GameMusic", "BossMusic" };
        private static string[] m_EffectCues = { "MenuClick", "MagicMissile", "Laser", "Bomb" };

        private Dictionary<string, SoundEffect> m_Sounds = new Dictionary<string, SoundEffect>();
        private SoundEffectInstance m_BackgroundMusic;

        public void LoadContent(ContentManager Content)
        {
            foreach (string cue in m_MusicCues)
            {
                m_Sounds[cue] = Content.Load<SoundEffect>("Sounds/" + cue);
            }
            foreach (string cue in m_EffectCues)
            {
                m_Sounds[cue] = Content.Load<SoundEffect>("Sounds/" + cue);
            }
        }

        public void PlaySoundCue(string cue)
        {
            // Array.IndexOf returns -1 for a name that is not in the music list.
            if (System.Array.IndexOf(m_MusicCues, cue) >= 0)
            {
                EndBackgroundMusic();
                m_BackgroundMusic = m_Sounds[cue].CreateInstance();
                m_BackgroundMusic.IsLooped = true;
                m_BackgroundMusic.Play();
            }
            else
            {
                m_Sounds[cue].Play();
            }
        }

        public void EndBackgroundMusic()
        {
            if (m_BackgroundMusic != null)
            {
                m_BackgroundMusic.Stop();
                // Setting this to null means no music is playing, so a second call does nothing.
                m_BackgroundMusic = null;
            }
        }
    }
}
