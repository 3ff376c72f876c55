/*
 * Static holder for sound effects and music. Initialize must be called first: it stores the game's
 * content manager and loads three effects, and LoadSound and PlayMusic depend on that manager. All
 * effects play at one shared volume. Music goes through MediaPlayer, which keeps its own volume.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;

namespace TerTD
{
    public static class SoundManager
    {
        static Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();

        private static Song currentSong;
        private static float soundVolume = 0.1f;

        private static ContentManager content;

        /// <summary>
        /// Initialize the content manager and load basic assets.
        /// </summary>
        public static void Initialize(Game game)
        {
            content = game.Content;
            LoadSound("build");
            LoadSound("completed");
            LoadSound("spring");
        }

        /// <summary>
        /// Play a sound file.
        /// </summary>
        public static void PlaySound(string name)
        {
            SoundEffect effect;
            // Names never loaded are ignored silently.
            if (sounds.TryGetValue(name, out effect))
                effect.Play(soundVolume, 0, 0);
        }

        /// <summary>
        /// Play a music file through the media player.
        /// </summary>
        public static void PlayMusic(string name)
        {
            currentSong = null;

            // If loading fails, the exception is thrown on, so MediaPlayer.Play is reached only
            // with a loaded song.
            try
            {
                currentSong = content.Load<Song>(name);
            }
            catch (Exception ex)
            {
                if (currentSong == null)
                    throw ex;
            }

            MediaPlayer.Play(currentSong);
        }

        /// <summary>
        /// Load a sound file from Content/sounds/
        /// </summary>
        public static void LoadSound(string assetName)
        {
            // Dictionary.Add throws on a name already present, so each asset can be loaded only
            // once.
            sounds.Add(assetName, content.Load<SoundEffect>("sounds/" + assetName));
        }

        public static void StopMusic()
        {
            MediaPlayer.Stop();
        }

        public static void SetSoundFXVolume(float volume)
        {
            // Affects only effects played after this call.
            soundVolume = volume;
        }

        public static void SetMusicVolume(float volume)
        {
            MediaPlayer.Volume = volume;
        }
    }
}
