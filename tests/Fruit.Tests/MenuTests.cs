/*
 * Checks the menus by feeding keyboard keys through the shared harness and reading back input
 * flags, the screen on top of the stack, or saved settings. The first test drives InputState by
 * hand, with one Update per change of keys. The rest start at the main menu in trial mode and
 * reach an entry by counting Down presses from where the cursor was left, so each expected screen
 * depends on the menu's order.
 */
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
        [Fact]
        public void InputStateReportsNewPressesOfTheKeys()
        {
            Run(() =>
            {
                InputState input = new InputState();

                Hold(Keys.Enter);
                // Enter is expected to stand for the A button and for player one's pad alone, so
                // the keyboard plays as PlayerIndex.One.
                input.Update();
                Assert.True(input.MenuSelect);
                Assert.True(input.IsNewButtonPress(Buttons.A));
                Assert.True(input.IsMenuSelect(PlayerIndex.One));
                Assert.False(input.IsMenuSelect(PlayerIndex.Two));

                // held down, it is no new press
                input.Update();
                Assert.False(input.MenuSelect);

                Hold(Keys.Escape);
                input.Update();
                Assert.True(input.MenuCancel);
                Assert.True(input.PauseGame);
                Assert.True(input.IsNewButtonPress(Buttons.B));
                // Enter is no longer held, so select reads false, while Escape raises cancel,
                // pause and B together.
                Assert.False(input.MenuSelect);

                Hold(Keys.Up, Keys.PageDown);
                input.Update();
                Assert.True(input.MenuUp);
                // PageDown stands for the right shoulder button, and Up alone must not set
                // MenuDown.
                Assert.True(input.IsNewButtonPress(Buttons.RightShoulder));
                Assert.False(input.MenuDown);

                // Releases every key so nothing stays held after the test.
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
                Navigate(Keys.Down, Keys.Down,
                     Keys.Down, Keys.Enter);
                // Three Downs from the first entry reach the fourth, Unlock Full Game; the game
                // stays in trial and the main menu stays on top.
                Assert.True(FruitGame.IsTrialMode);
                Assert.IsType<MainMenuScreen>(Top());

                // Return to Xbox Dashboard: the nag screen; B continues the trial
                Navigate(Keys.Down, Keys.Enter);
                // The cursor was left on the fourth entry, so one more Down reaches the fifth.
                Assert.IsType<NagScreen>(Top());
                Navigate(Keys.B);
                Assert.IsType<MainMenuScreen>(Top());

                // 2 Players: the nag screen too
                Navigate(Keys.Down, Keys.Down,
                     Keys.Enter);
                // From the fifth entry, two Downs wrap past the first entry to the second, 2
                // Players.
                Assert.IsType<NagScreen>(Top());
                Navigate(Keys.Escape);
            });
        }

        [Fact]
        public void SignOutDropsTheUserAndReturnsToTheTitle()
        {
            Run(() =>
            {
                StartAtMainMenu();

                Gamer.SignedInGamers.SignOut(PlayerIndex.One);
                // Signing out pad one sends the game back to the title; frames run until the
                // background is the top screen.
                FramesUntil(() => Top() is BackgroundScreen);

                Assert.Null(UserManager.MainUser);
                // Only the background is left on the stack.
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
                Navigate(Keys.Down, Keys.Down,
                     Keys.Enter);
                Assert.IsType<InformationScreen>(Top());
                Navigate(Keys.Down, Keys.Down,
                     Keys.Enter);
                // Two Downs from the first entry of Help & Options reach Settings.
                Assert.IsType<SettingsMenuScreen>(Top());

                Navigate(Keys.Left);
                // One Left lowers music by 0.05, from 1 to 0.95, both in the save data and in the
                // audio engine's Music category.
                Assert.Equal(0.95f, FruitGame.SaveData.MusicVolume);
                Assert.Equal(0.95f, AudioTests.CategoryVolume("Music"));

                Navigate(Keys.Y);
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
                // below level 10, where the trial would end the game at once
                FruitGame.SaveData.MaxMarathonLevel = 1;
                // 1 Player, Marathon, start
                Navigate(Keys.Enter, Keys.Enter, Keys.Enter);
                Play<OnePlayerGameplayScreen>();

                Navigate(Keys.Escape);
                Assert.IsType<PauseMenuScreen>(Top());
                // A second Escape closes the pause menu, and play goes on.
                Navigate(Keys.Escape);
                Assert.IsType<OnePlayerGameplayScreen>(Top());

                // Resume, Help & Options, Unlock Full Game (trial), Quit Game
                Navigate(Keys.Escape, Keys.Down,
                     Keys.Down, Keys.Down,
                     Keys.Enter);
                // From Resume, three Downs reach the fourth entry, Quit Game; in trial, quitting
                // ends on the nag screen.
                FramesUntil(() => Top() is NagScreen);

                // The stack from bottom to top: the gameplay and pause screens are gone, and the
                // nag screen sits on the one-player menu.
                Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen), typeof(OnePlayerMenuScreen), typeof(NagScreen) },
                             Screens.GetScreens().Select(s => s.GetType()));
            });
        }
    }
}
