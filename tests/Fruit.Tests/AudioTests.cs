/*
 * Tests the game's audio on the shared harness game: every named cue plays, the win music stops on
 * its own within a bounded time, and the volume setters reach the XACT Music and Default
 * categories, read back through reflection.
 */
using System.Reflection;
using System.Threading;
using Fruit;
using Microsoft.Xna.Framework.Audio;
using Xunit;
using static Fruit.Tests.GameHarness;

namespace Fruit.Tests
{
    public class AudioTests
    {
        /// <summary>
        /// The volume an XACT category plays at, which MonoGame keeps to itself.
        /// </summary>
        public static float CategoryVolume(string name)
        {
            // Reads AudioManager's private static engine field by name, so renaming that field
            // breaks this helper.
            AudioEngine engine = (AudioEngine)typeof(AudioManager)
                .GetField("audioEngine", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            object category = engine.GetCategory(name);
            // Reads the first element of MonoGame's private per-category volume array.
            return ((float[])category.GetType().GetField("_volume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(category))[0];
        }

        [Fact]
        public void EveryCuePlaysFromTheShippedBanksAndEnds()
        {
            Run(() =>
            {
                // Every public field of AudioCues is taken as a cue name, so each must hold a
                // string.
                foreach (FieldInfo field in typeof(AudioCues).GetFields())
                    AudioManager.PlayCue((string)field.GetValue(null));

                // the end-of-game screens wait for the end music to stop
                Cue cue = AudioManager.GetCue(AudioCues.WinMusic);
                cue.Play();
                Assert.True(cue.IsPlaying);
                // Allows at most 300 frames, each after a 10 ms sleep, about three seconds, for
                // the music to end.
                for (int i = 0; i < 300 && cue.IsPlaying; i++)
                {
                    Thread.Sleep(10);
                    Frames(1);
                }
                Assert.False(cue.IsPlaying);
            });
        }

        [Fact]
        public void VolumeSettersActOnTheMusicAndDefaultCategories()
        {
            Run(() =>
            {
                AudioManager.SetMusicVolume(0.25f);
                AudioManager.SetSoundEffectsVolume(0.5f);

                Assert.Equal(0.25f, CategoryVolume("Music"));
                Assert.Equal(0.5f, CategoryVolume("Default"));

                // The game is shared across tests, so both volumes go back to full.
                AudioManager.SetMusicVolume(1f);
                AudioManager.SetSoundEffectsVolume(1f);
            });
        }
    }
}
