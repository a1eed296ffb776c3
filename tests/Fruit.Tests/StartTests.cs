/*
 * Starts the game through the title to the main menu, then checks that the main user is the gamer
 * signed in on pad one, that their save data has loaded, and that the stack holds the background
 * with the main menu above it.
 */
using System.IO;
using System.Linq;
using Fruit;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Fruit.Tests.GameHarness;

namespace Fruit.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleStartsTheMainUserWithTheirSaveThenShowsTheMainMenu()
        {
            Run(() =>
            {
                StartAtMainMenu();

                Assert.Equal(Gamer.SignedInGamers[PlayerIndex.One].Gamertag, UserManager.MainUser.Gamertag);
                Assert.True(FruitGame.GameLoaded);
                GameScreen[] screens = Screens.GetScreens();
                Assert.IsType<BackgroundScreen>(screens[0]);
                Assert.IsType<MainMenuScreen>(screens[1]);
            });
        }
    }
}
