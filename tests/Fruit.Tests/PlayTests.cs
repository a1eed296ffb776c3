using System;
using Fruit;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Fruit.Tests.GameHarness;

namespace Fruit.Tests
{
    /// <summary>
    /// Play itself, through a one-player Player and its FruitGrid as OnePlayerGameplayScreen joins
    /// them, a frame at a time.
    /// </summary>
    public class PlayTests
    {
        private const FruitTypes A = FruitTypes.Apple;
        private const FruitTypes O = FruitTypes.Orange;
        private static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60));

        /// <summary>
        /// A player whose grid has been drawn once and has finished raising its ceiling.
        /// </summary>
        private static Player StartPlayer()
        {
            if (UserManager.MainUser == null)
                StartAtMainMenu();

            Player player = new Player(UserManager.MainUser, 1, 1, true);
            player.Initialize();
            ColumnManager.NumPlayers = 1;
            ColumnManager.Initialize(player, null);

            SpriteBatch spriteBatch = Screens.SpriteBatch;
            spriteBatch.Begin();
            player.Grid.DrawGrid(spriteBatch);
            spriteBatch.End();

            Step(player, () => player.Grid.State == GridState.Falling);
            return player;
        }

        private static void Step(Player player, Func<bool> until, int limit = 1000)
        {
            for (int i = 0; i < limit && !until(); i++)
                player.Update(frame);

            Assert.True(until(), "not reached in " + limit + " updates");
        }

        /// <summary>
        /// Runs until the grid has cleared and settled back into Falling.
        /// </summary>
        private static void Settle(Player player)
        {
            player.Update(frame);
            Assert.Equal(GridState.Clearing, player.Grid.State);
            Step(player, () => player.Grid.State == GridState.Falling);
        }

        [Theory]
        [InlineData(12, 0, 0, 1)]   // row
        [InlineData(10, 0, 1, 0)]   // column
        [InlineData(10, 0, 1, 1)]   // diagonal down and right
        [InlineData(10, 5, 1, -1)]  // diagonal down and left
        public void ThreeInALineClearAndScore(int y, int x, int dy, int dx)
        {
            Run(() =>
            {
                Player player = StartPlayer();
                for (int i = 0; i < 3; i++)
                    player.Grid[y + i * dy, x + i * dx] = A;

                Settle(player);

                for (int i = 0; i < 3; i++)
                    Assert.Equal(FruitTypes.Empty, player.Grid[y + i * dy, x + i * dx]);
                // 10 a fruit, times level 1 and combo 1
                Assert.Equal(30, player.Score);
                Assert.Equal(1, player.HorizontalMatches + player.VerticalMatches + player.DiagonalMatches);
            });
        }

        [Fact]
        public void GravityDropsWhatStoodAboveAndAChainRaisesTheCombo()
        {
            Run(() =>
            {
                Player player = StartPlayer();
                FruitGrid grid = player.Grid;
                grid[12, 0] = A; grid[12, 1] = A; grid[12, 2] = A; grid[12, 3] = O; grid[12, 4] = O;
                grid[11, 2] = O;

                Settle(player);

                // the orange fell into the gap and matched the two beside it at combo 2
                for (int x = 0; x < FruitGrid.GridWidth; x++)
                    Assert.Equal(FruitTypes.Empty, grid[12, x]);
                Assert.Equal(FruitTypes.Empty, grid[11, 2]);
                Assert.Equal(30 + 60, player.Score);
                Assert.Equal(2, player.HighestComboMultiplier);
                Assert.Equal(3, player.GetCollectedFruit(O));
            });
        }

        [Fact]
        public void AFruitInTheCeilingRowEndsTheGame()
        {
            Run(() =>
            {
                Player player = StartPlayer();
                player.Grid[0, 3] = A;

                player.Update(frame);

                Assert.True(player.HasGameEnded());
                Assert.False(player.HasWon);
            });
        }

        [Fact]
        public void AnAnimatedSpriteShowsEveryFrame()
        {
            Run(() =>
            {
                GraphicsDevice device = GameHarness.Game.GraphicsDevice;
                SpriteBatch spriteBatch = Screens.SpriteBatch;
                RenderTarget2D target = new RenderTarget2D(device, 1, 1);
                Color[] pixel = new Color[1];
                // a sheet of two 1x1 frames
                Texture2D sheet = new Texture2D(device, 2, 1);
                sheet.SetData(new[] { Color.Red, Color.Blue });

                // one with no sequence, and one looping through a sequence of both frames, as the
                // computer's picture does
                AnimatedSprite looping = new AnimatedSprite(sheet, 1, 1, 100, true);
                looping.AddSequence("Both", new[] { 0, 1 });
                foreach (AnimatedSprite sprite in new[] { new AnimatedSprite(sheet, 1, 1), looping })
                {
                    Color[] shown = new Color[4];
                    for (int i = 0; i < shown.Length; i++)
                    {
                        sprite.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(100)));
                        device.SetRenderTarget(target);
                        spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp);
                        sprite.Draw(spriteBatch, Vector2.Zero, Color.White);
                        spriteBatch.End();
                        device.SetRenderTarget(null);
                        target.GetData(pixel);
                        shown[i] = pixel[0];
                    }
                    Assert.Equal(new[] { Color.Blue, Color.Red, Color.Blue, Color.Red }, shown);
                }
            });
        }

        [Fact]
        public void ColumnMovesCyclesLandsSitsAndLocksIntoTheGrid()
        {
            Run(() =>
            {
                Player player = StartPlayer();
                Step(player, () => player.ControlColumn != null);
                Column column = player.ControlColumn;
                FruitTypes[] fruits = (FruitTypes[])column.Fruits.Clone();

                // the keyboard plays for player one: Up cycles the top fruit to the bottom
                Hold(Keys.Up);
                player.Update(frame);
                Hold();
                player.Update(frame);
                Assert.Equal(new[] { fruits[1], fruits[2], fruits[0] }, column.Fruits);

                // taps of a few updates each move it one cell, however many there are; it spawns
                // in a random column, so the first tap goes toward the middle
                int first = column.Position.X < player.Grid.Position.X + 120
                    ? FruitGrid.FruitWidth : -FruitGrid.FruitWidth;
                for (int tap = 0; tap < 3; tap++)
                {
                    float x = column.Position.X;
                    int step = tap % 2 == 0 ? first : -first;
                    Hold(step > 0 ? Keys.Right : Keys.Left);
                    for (int i = 0; i < 8; i++)
                    {
                        player.Update(frame);
                    }
                    Hold();
                    player.Update(frame);
                    Assert.Equal(x + step, column.Position.X);
                }

                // move it to the left wall, where it can go no further
                for (int i = 0; i < FruitGrid.GridWidth; i++)
                {
                    Hold(Keys.Left);
                    player.Update(frame);
                    Hold();
                    player.Update(frame);
                }
                Assert.Equal(player.Grid.Position.X, column.Position.X);

                // a fruit on the floor beside it blocks it once it sits
                player.Grid[12, 1] = O;

                // Down drops it; it lands on the floor and sits before it locks
                Hold(Keys.Down);
                Step(player, () => column.Sitting);
                Hold();
                player.Update(frame);
                Assert.Equal(ColumnCollisionType.Floor, column.CollisionType);
                Assert.Equal(FruitTypes.Empty, player.Grid[12, 0]);

                Hold(Keys.Right);
                player.Update(frame);
                Hold();
                Assert.Equal(player.Grid.Position.X, column.Position.X);

                Step(player, () => player.Grid[12, 0] != FruitTypes.Empty, 60);
                Assert.Equal(fruits[1], player.Grid[10, 0]);
                Assert.Equal(fruits[2], player.Grid[11, 0]);
                Assert.Equal(fruits[0], player.Grid[12, 0]);
            });
        }
    }
}
