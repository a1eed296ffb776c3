using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Fruit
{
    /// <summary>
    /// Plays the XACT cues of AudioCues. Music plays one cue at a time in the Music category; the
    /// sound effects are in Default.
    /// </summary>
    public static class AudioManager
    {
        private static AudioEngine audioEngine;
        private static WaveBank waveBank;
        private static SoundBank soundBank;
        private static Cue musicCue;

        /// <summary>
        /// Loads the banks and has the game update the engine every frame.
        /// </summary>
        public static void Initialize(Game game, string settingsFile, string waveBankFile, string soundBankFile)
        {
            audioEngine = new AudioEngine(settingsFile);
            waveBank = new WaveBank(audioEngine, waveBankFile);
            soundBank = new SoundBank(audioEngine, soundBankFile);

            game.Components.Add(new AudioEngineUpdater(game));
        }

        public static void PlayCue(string name)
        {
            soundBank.PlayCue(name);
        }

        public static Cue GetCue(string name)
        {
            return soundBank.GetCue(name);
        }

        /// <summary>
        /// Replaces the music that is playing with the named cue.
        /// </summary>
        public static void PushMusic(string name)
        {
            StopMusic();
            musicCue = soundBank.GetCue(name);
            musicCue.Play();
        }

        public static void StopMusic()
        {
            if (musicCue != null)
            {
                musicCue.Stop(AudioStopOptions.Immediate);
                musicCue = null;
            }
        }

        public static void SetMusicVolume(float volume)
        {
            audioEngine.GetCategory("Music").SetVolume(volume);
        }

        public static void SetSoundEffectsVolume(float volume)
        {
            audioEngine.GetCategory("Default").SetVolume(volume);
        }

        private class AudioEngineUpdater : GameComponent
        {
            public AudioEngineUpdater(Game game)
                : base(game)
            {
            }

            public override void Update(GameTime gameTime)
            {
                audioEngine.Update();
            }
        }
    }
}
