using System.Linq;
using Fruit;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Fruit.Tests.GameHarness;

namespace Fruit.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Presses the keys in turn, each followed by time for the screens to move.
        /// </summary>
        private static void Keys(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Press(key);
                Frames(40);
            }
        }

        [Fact]
        public void InputStateReportsNewPressesOfTheKeys()
        {
            Run(() =>
            {
                InputState input = new InputState();

                Hold(Microsoft.Xna.Framework.Input.Keys.Enter);
                input.Update();
                Assert.True(input.MenuSelect);
                Assert.True(input.IsNewButtonPress(Buttons.A));
                Assert.True(input.IsMenuSelect(PlayerIndex.One));
                Assert.False(input.IsMenuSelect(PlayerIndex.Two));

                // held down, it is no new press
                input.Update();
                Assert.False(input.MenuSelect);

                Hold(Microsoft.Xna.Framework.Input.Keys.Escape);
                input.Update();
                Assert.True(input.MenuCancel);
                Assert.True(input.PauseGame);
                Assert.True(input.IsNewButtonPress(Buttons.B));
                Assert.False(input.MenuSelect);

                Hold(Microsoft.Xna.Framework.Input.Keys.Up, Microsoft.Xna.Framework.Input.Keys.PageDown);
                input.Update();
                Assert.True(input.MenuUp);
                Assert.True(input.IsNewButtonPress(Buttons.RightShoulder));
                Assert.False(input.MenuDown);

                Hold();
            });
        }

        [Fact]
        public void TrialMainMenuOffersTheUnlockAndNagsInsteadOfTwoPlayersOrLeaving()
        {
            Run(() =>
            {
                StartAtMainMenu();
                Assert.True(FruitGame.IsTrialMode);

                // Unlock Full Game: the offer is shown, nothing is sold
                Keys(Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Down,
                     Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Enter);
                Assert.True(FruitGame.IsTrialMode);
                Assert.IsType<MainMenuScreen>(Top());

                // Return to Xbox Dashboard: the nag screen; B continues the trial
                Keys(Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Enter);
                Assert.IsType<NagScreen>(Top());
                Keys(Microsoft.Xna.Framework.Input.Keys.B);
                Assert.IsType<MainMenuScreen>(Top());

                // 2 Players: the nag screen too
                Keys(Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Down,
                     Microsoft.Xna.Framework.Input.Keys.Enter);
                Assert.IsType<NagScreen>(Top());
                Keys(Microsoft.Xna.Framework.Input.Keys.Escape);
            });
        }

        [Fact]
        public void SignOutDropsTheUserAndReturnsToTheTitle()
        {
            Run(() =>
            {
                StartAtMainMenu();

                Gamer.SignedInGamers.SignOut(PlayerIndex.One);
                FramesUntil(() => Top() is BackgroundScreen);

                Assert.Null(UserManager.MainUser);
                Assert.Single(Screens.GetScreens());
            });
        }

        [Fact]
        public void SettingsChangeTheVolumesAndYRestoresThem()
        {
            Run(() =>
            {
                StartAtMainMenu();
                FruitGame.SaveData.MusicVolume = 1f;
                FruitGame.SaveData.EffectsVolume = 1f;

                // Help & Options, then Settings
                Keys(Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Down,
                     Microsoft.Xna.Framework.Input.Keys.Enter);
                Assert.IsType<InformationScreen>(Top());
                Keys(Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Down,
                     Microsoft.Xna.Framework.Input.Keys.Enter);
                Assert.IsType<SettingsMenuScreen>(Top());

                Keys(Microsoft.Xna.Framework.Input.Keys.Left);
                Assert.Equal(0.95f, FruitGame.SaveData.MusicVolume);
                Assert.Equal(0.95f, AudioTests.CategoryVolume("Music"));

                Keys(Microsoft.Xna.Framework.Input.Keys.Y);
                Assert.Equal(1f, FruitGame.SaveData.MusicVolume);
                Assert.Equal(1f, AudioTests.CategoryVolume("Music"));
            });
        }

        [Fact]
        public void PauseResumesAndQuitsBackToTheMenus()
        {
            Run(() =>
            {
                StartAtMainMenu();
                // 1 Player, Marathon, start
                Keys(Microsoft.Xna.Framework.Input.Keys.Enter, Microsoft.Xna.Framework.Input.Keys.Enter,
                     Microsoft.Xna.Framework.Input.Keys.Enter);
                FramesUntil(() => Top() is OnePlayerGameplayScreen);
                Frames(40);

                Keys(Microsoft.Xna.Framework.Input.Keys.Escape);
                Assert.IsType<PauseMenuScreen>(Top());
                Keys(Microsoft.Xna.Framework.Input.Keys.Escape);
                Assert.IsType<OnePlayerGameplayScreen>(Top());

                // Resume, Help & Options, Unlock Full Game (trial), Quit Game
                Keys(Microsoft.Xna.Framework.Input.Keys.Escape, Microsoft.Xna.Framework.Input.Keys.Down,
                     Microsoft.Xna.Framework.Input.Keys.Down, Microsoft.Xna.Framework.Input.Keys.Down,
                     Microsoft.Xna.Framework.Input.Keys.Enter);
                FramesUntil(() => Top() is NagScreen);

                Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen), typeof(OnePlayerMenuScreen), typeof(NagScreen) },
                             Screens.GetScreens().Select(s => s.GetType()));
            });
        }
    }
}
