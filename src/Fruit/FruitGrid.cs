using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit {
    // This is the size of the game board in terms of fruit size. A 6x13 board
    // can therefore contain 6 fruit and 13 fruit of height, respectively.
    public class FruitGrid {
        // rules of the game
        public const int GridWidth = 6;
        /// <summary>
        /// Row indices run 0 (top) to 12 (bottom); every grid array here is indexed [y, x] with
        /// this height first.
        /// </summary>
        public const int GridHeight = 13;
        public const int FruitWidth = 40;
        public const int FruitHeight = 40;

        // things that might change
        private Player player;
        
        // grid that holds the static fruit.
        // A fruit grid cell can contain a kind of fruit, or none at all.
        // It is initialized with FruitTypes.Empty for every cell.
        private FruitTypes[,] grid = new FruitTypes[GridHeight, GridWidth];

        // this contains cells that need to be cleared.
        private bool[,] removeGrid = new bool[GridHeight, GridWidth];

        // this contains cells that need to have gravity applied to them
        private bool[,] gravityGrid = new bool[GridHeight, GridWidth];

        // the falling column. This is the column that we're using the
        // game controller to guide.
        private Column fallingColumn;

        // this is the grid's location in X Y coordinates.
        // since the grid is the same size for all screen sizes, we
        // only calculate the position once as the upper left point.
        private Vector2 position;

        // this is the grid's position when it's not shaking.
        // used to make shaking less destructive (and thus never
        // move the grid permanently off center)
        private Vector2 originalPosition;

        // this is the bottom y coordinate of the grid in screen pixels
        // it is here so the falling column can tell when it's hit bottom
        private float bottomY;

        private ExplosionManager explManager = new ExplosionManager();

        private OverlayManager overlayManager = new OverlayManager();

        private FruitPieceManager pieceManager = new FruitPieceManager();

        /// <summary>
        /// Flow: Starting, then Falling, then Clearing, Exploding, ApplyingGravity and CheckCombo,
        /// then back to Falling; Ending leads to GameOver.
        /// </summary>
        private GridState gridState = GridState.Starting;

        // is the grid shaking from a combo/attack?
        private bool shaking;

        // how long the grid has been shaking
        private int shakeCount;

        // how many frames have passed since the column has
        // hit bottom and the new one was added
        private int recoveryTime;

        // how long since the grid got into combo state
        private int clearingCount;

        // track whether or not we have started the explosions
        private bool explosionsLoaded;

        // the current combo state
        private int combo = 1;

        /// <summary>
        /// Row index of the ceiling. Fruit that reaches this row ends the game, so larger values
        /// squeeze the board; kept in the range 0 to GridHeight.
        /// </summary>
        private int ceilingPosition;
        /// <summary>
        /// Screen position of the ceiling sprite; it slides toward the pixel position of
        /// ceilingPosition at ceilingVelocity each frame.
        /// </summary>
        private Vector2 ceilingDrawPosition;
        private Vector2 ceilingVelocity;

        /// <summary>
        /// Columns dropped by gravity after a clear; they are updated and drawn only until they
        /// lock back into the grid.
        /// </summary>
        private List<Column> movingColumns = new List<Column>();

        private bool startInitialized;
        private bool endInitialized;

        /// <summary>
        /// Created on the first DrawGrid call, so Update must not reach smoke.Update before the
        /// grid has been drawn once.
        /// </summary>
        private SmokePlumeParticleSystem smoke;

        public FruitGrid(Player player) {
            
            this.player = player;

            // center in screen
            
            // in this configuration, when in single player mode,
            // the grids take up the center of the screen
            if ((player.TotalPlayers == 1) &&
                (player.TotalHumanPlayers == 1)) {
                // 240 and 520 are the board's pixel size: 6 columns by 40 and 13 rows by 40, so
                // this centres the board in the viewport.
                position = new Vector2(
                    (FruitGame.Device.Viewport.Width - 240) / 2,
                    (FruitGame.Device.Viewport.Height - 520) / 2);
            }
            // when in 2 player mode and we're the first player, we are on the
            // left
            else if ((player.TotalPlayers == 2) &&
                (player.IsFirstPlayer)) {
                // The first of two players sits 200 pixels left of centre, and the other player
                // 200 pixels right, so the boards don't overlap.
                position = new Vector2(
                    (FruitGame.Device.Viewport.Width - 240) / 2 - 200,
                    (FruitGame.Device.Viewport.Height - 520) / 2);
            }
            // otherwise we're on the right
            else {
                position = new Vector2(
                    200 + (FruitGame.Device.Viewport.Width - 240) / 2,
                    (FruitGame.Device.Viewport.Height - 520) / 2);
            }

            // The floor line is 520 pixels (13 rows of 40) below the top edge; a column whose
            // bottom reaches it locks onto the last row.
            bottomY = position.Y + 520;

            InitializeGrid();
        }     

        /// <summary>
        /// Raw cell access by [row, column] with no bounds check beyond the array's own.
        /// </summary>
        public FruitTypes this[int y, int x]
        {
            get
            {
                return grid[y, x];
            }

            set
            {
                grid[y, x] = value;
            }
        }

        /// <summary>
        /// Clears all three cell arrays and puts the ceiling at GridHeight, which is fully lowered.
        /// Update then raises it during Starting.
        /// </summary>
        public void InitializeGrid()
        {
            for (int y = 0; y < FruitGrid.GridHeight; ++y)
            {
                for (int x = 0; x < FruitGrid.GridWidth; ++x)
                {
                    grid[y, x] = FruitTypes.Empty;
                    removeGrid[y, x] = false;
                    gravityGrid[y, x] = false;
                }
            }

            movingColumns.Clear();

            // The shake resets position back to this value, so it must be taken before any shake
            // begins.
            originalPosition = position;
            ceilingPosition = GridHeight;
            ceilingDrawPosition = new Vector2(position.X, position.Y);
        }

        /// <summary>
        /// Runs once per frame. Frame counts drive the timing: 30 frames of shake, 30 frames before
        /// a new column, 24 frames of blinking before the explosions.
        /// </summary>
        public void Update(GameTime dt)
        {
            if (gridState == GridState.Starting)
            {
                if (!startInitialized)
                {
                    // The first Starting frame only starts the ceiling moving; later frames wait
                    // until its draw position reaches the top exactly.
                    MoveCeilingToTop();
                    startInitialized = true;
                }
                else
                {
                    // if the ceiling has reached its designated position
                    // we are no longer starting.
                    if (CeilingIsAtTop())
                    {
                        gridState = GridState.Falling;
                        startInitialized = false;
                    }
                }
            }

            if (gridState == GridState.Ending)
            {
                if (!endInitialized)
                {
                    // Mirrors the start sequence, lowering the ceiling to the floor before
                    // GameOver is set.
                    MoveCeilingToBottom();
                    endInitialized = true;
                }
                else
                {
                    if (CeilingIsAtBottom())
                    {
                        AudioManager.PlayCue(AudioCues.Impact);
                        gridState = GridState.GameOver;
                        endInitialized = false;
                    }
                }
            }

            // check for shake finished
            if (shaking)
            {
                if (++shakeCount >= 30)
                {
                    shakeCount = 0;
                    shaking = false;
                    position = originalPosition;
                }
            }

            // update the ceiling, if it's moving
            if (ceilingVelocity != Vector2.Zero)
            {
                // move the position
                ceilingDrawPosition += ceilingVelocity;

                // find out where our destination is (based on grid position)
                float destinationY = position.Y - FruitHeight * FruitGrid.GridHeight + FruitHeight * ceilingPosition;

                // if the grid is moving up
                if (ceilingVelocity.Y < 0)
                {
                    // we are at our destination, stop.
                    if (ceilingDrawPosition.Y <= destinationY)
                    {
                        // Snapping to the exact destination is needed because CeilingIsAtTop and
                        // CeilingIsAtBottom compare floats with ==.
                        ceilingDrawPosition = new Vector2(position.X, destinationY);
                        ceilingVelocity = Vector2.Zero;
                    }
                }
                // otherwise we're moving down
                else
                {
                    // we are at our destination, stop
                    if (ceilingDrawPosition.Y >= destinationY)
                    {
                        ceilingDrawPosition = new Vector2(position.X, destinationY);
                        ceilingVelocity = Vector2.Zero;
                    }
                }
            }

            // The states handled below run only during play, never during the ceiling intro, the
            // ending or the game-over screen.
            if (gridState != GridState.GameOver &&
                gridState != GridState.Starting && 
                gridState != GridState.Ending) {
                // grab a new controlled fruit column
                if (fallingColumn == null && gridState == GridState.Falling)
                {
                    if (++recoveryTime >= 30)
                    {
                        fallingColumn = ColumnManager.GetFallingColumn(player.PlayerIndex);
                        player.ControlColumn = fallingColumn;

                        // random numbers
                        Random random = new Random();
                        // The spawn column is uniform over 0 to 5; Next's upper bound is
                        // exclusive.
                        int randomX = random.Next(0, FruitGrid.GridWidth);

                        // It spawns 150 pixels above the ceiling line, so a lowered ceiling spawns
                        // columns lower on the board.
                        fallingColumn.Position = new Vector2(position.X + randomX * FruitGrid.FruitWidth,
                                                              position.Y - 150 + ceilingPosition * FruitGrid.FruitHeight);
                        // Fall speed grows by 0.05 pixels per frame for each level. For example,
                        // level 10 gives 1.0, and the cap of 6 is reached at level 110.
                        float velocity = 0.5f + 0.05f * player.Level;

                        // limit it to six
                        if (velocity > 6)
                        {
                            velocity = 6;
                        }

                        fallingColumn.Velocity = new Vector2(0, velocity);

                        recoveryTime = 0;
                    }
                }

                explManager.Update(dt);
                overlayManager.Update(dt);
                pieceManager.Update(dt);

                // automation and removal of dead columns
                UpdateColumns(dt);

                // only check for matches when we're not shaking
                if (!shaking)
                    CheckMatches();

                // handle combo states
                if (gridState == GridState.Clearing)
                {
                    // Marked cells blink for 24 frames (see DrawGrid), then explode and are
                    // cleared in the same step.
                    if (++clearingCount >= 24)
                    {
                        StartExplosions();
                        ClearMatches();
                        gridState = GridState.Exploding;
                        clearingCount = 0;
                    }
                }

                if (gridState == GridState.Exploding)
                {
                    // if we're completed exploding
                    if (explManager.AreAllDead())
                    {
                        gridState = GridState.ApplyingGravity;
                    }
                }

                if (gridState == GridState.ApplyingGravity)
                {
                    ApplyGravity();
                }

                if (gridState == GridState.Falling)
                {
                    CheckForGameOver();
                }

                smoke.Update(dt);
            }
        }

        /// <summary>
        /// Moves the player's column while Falling, or the gravity columns while ApplyingGravity.
        /// When the last gravity column lands, the state moves to CheckCombo.
        /// </summary>
        private void UpdateColumns(GameTime dt)
        {
            // if we're shaking don't do this
            if (shaking)
            {
                return;
            }

            // only update the falling column when we're falling
            if (gridState == GridState.Falling)
            {
                if (fallingColumn != null)
                {
                    fallingColumn.Update(dt);

                    // A column first collides and snaps (Sitting), and is written into the grid
                    // only once it reports ReadyForRemoval. This leaves time for its landing.
                    if (!fallingColumn.Sitting)
                    {
                        // in the case where we've hit bottom, we'll snap
                        // the column to grid coordinates and copy the column
                        // data to the grid.
                        if (CollideColumn(fallingColumn))
                        {
                            fallingColumn.Sitting = true;
                        }
                    }
                    // the column has stopped moving, so we should
                    // copy the column contents to the grid, and
                    // then free this column
                    else if (fallingColumn.ReadyForRemoval)
                    {
                        if (fallingColumn.CollisionType == ColumnCollisionType.Floor)
                        {
                            SetColumnFromFloorCollision(fallingColumn);
                        }
                        else
                        {
                            int cellX, cellY;
                            // The bottom edge of a column resting on fruit lies inside the cell it
                            // hit, which SetColumnFromFruitCollision expects as its cellY.
                            GetGridCoordinatesFromScreenCoordinates(fallingColumn.Position.X,
                                                                    fallingColumn.BottomY,
                                                                    out cellX,
                                                                    out cellY);
                            SetColumnFromFruitCollision(fallingColumn, cellX, cellY);
                        }

                        fallingColumn = null;
                    }
                }
            }
            // update all the falling columns that need it
            else if (gridState == GridState.ApplyingGravity)
            {
                // update all the moving columns
                for (int i = movingColumns.Count - 1; i >= 0; --i)
                {
                    Column movingColumn = movingColumns[i];

                    movingColumn.Update(dt);

                    if (CollideColumn(movingColumn))
                    {
                        movingColumns.RemoveAt(i);
                    }
                }
            }

            // if we're applying gravity and have no more moving columns,
            // we've completed gravity
            if ((movingColumns.Count == 0) &&
                gridState == GridState.ApplyingGravity)
            {
                gridState = GridState.CheckCombo;
            }
        }

        /// <summary>
        /// Snaps a column that has landed. Gravity columns are written into the grid at once, while
        /// the player's column only plays a sound and is written later in UpdateColumns.
        /// </summary>
        private bool CollideColumn(Column column)
        {
            if (CollideColumnAgainstFloor(column))
            {
                if (column != fallingColumn)
                {
                    SetColumnFromFloorCollision(column);
                }
                else
                {
                    AudioManager.PlayCue(AudioCues.Impact);
                }

                return true;
            }

            // columns that can't fall any further must check to see
            // if they collided against static fruit.
            int cellX, cellY;
            if (CollideColumnAgainstFruit(column, out cellX, out cellY))
            {
                if (column != fallingColumn)
                {
                    SetColumnFromFruitCollision(column, cellX, cellY);
                }
                else
                {
                    AudioManager.PlayCue(AudioCues.Impact);
                }

                return true;
            }

            // if we got here, the column did not collide with anything.
            return false;
        }

        private bool CollideColumnAgainstFloor(Column column)
        {
            // columns that have hit the bottom need to lock into the grid.
            if (column.BottomY >= bottomY)
            {
                // record the collision type for later
                column.CollisionType = ColumnCollisionType.Floor;

                // calculate its location and use the grid height to
                // set its proper position.
                int cellX = (int)(column.Position.X - position.X) / FruitWidth;
                int cellY = GridHeight - column.Size;

                column.Position = new Vector2(position.X + cellX * FruitWidth,
                                               position.Y + cellY * FruitHeight);

                return true;
            }

            return false;
        }

        private void SetColumnFromFloorCollision(Column column)
        {
            // determine our position and work out each fruit to the grid
            int cellX, cellY;
            GetGridCoordinatesFromScreenCoordinates(column.Position.X,
                                                    column.Position.Y,
                                                    out cellX, out cellY);

            // The fruit are written top to bottom from the snapped cell; the Floor snap guarantees
            // cellY + Size equals GridHeight.
            for (int i = 0; i < column.Fruits.Length; ++i)
            {
                grid[cellY + i, cellX] = column.Fruits[i];
            }
        }

        // this is a very useful method, it takes a falling column and tests
        // to see if it has collided with the current grid. if it's related
        // to the currently falling column, then we know that it's stopped
        // moving. however, if this function is being called on behalf of
        // a falling column enabled by gravity, it may be that it has simply
        // collided with previously dropped fruits.
        private bool CollideColumnAgainstFruit(Column column, out int cellX, out int cellY)
        {
            // initialize these as failure values.
            cellX = -1;
            cellY = -1;

            // first, we need to proceed only if the column has entered the grid
            // (and then we also need to determine what position in the grid
            // it's going to "lock" into. for that, we calculate the grid
            // position of the actual column based on its bottom, rather than its top.
            if (column.BottomY >= position.Y)
            {
                // get the grid coordinates of the column bottom
                GetGridCoordinatesFromScreenCoordinates(column.Position.X, column.BottomY, out cellX, out cellY);

                // if this cell isn't open, we have a collision, and we can
                // then do the necessary intersection calcuations to lock
                // this into a grid position.
                if (grid[cellY, cellX] != FruitTypes.Empty)
                {
                    // indicate that we've collided against fruit
                    column.CollisionType = ColumnCollisionType.Fruit;

                    // calculate the position of the column based on the grid height,
                    // which is the number of fruit in the column minus the previous grid y position.
                    int calculatedCellY = cellY - column.Size;

                    // finally, make the column lock into the grid.
                    column.Position = new Vector2(position.X + cellX * FruitWidth,
                                                   position.Y + calculatedCellY * FruitHeight);

                    // we locked into something
                    return true;
                }
            }

            // if we got here we didn't collide.
            return false;
        }

        // we need a special version of this, because a column that stops moving
        // can be occupying several cells in the grid, and we need to update them
        // all.
        private void SetColumnFromFruitCollision(Column column, int cellX, int cellY)
        {
            // adjust the current cellY to point to the cell that the column is occuping
            --cellY;

            // set the proper grid cells from the collided column contents
            for (int i = 0; i <= column.Fruits.Length - 1; ++i)
            {
                int calculatedCellY = cellY - i;

                // do not write to the grid if we're out of the range [0, cellY)
                if (calculatedCellY >= 0)
                {
                    grid[calculatedCellY, cellX] = column.Fruits[column.Fruits.Length - 1 - i];
                }
            }
        }

        /// <summary>
        /// Also creates the explosion and smoke resources on first use, which Update depends on.
        /// </summary>
        public void DrawGrid(SpriteBatch spriteBatch)
        {
            if (!explosionsLoaded)
            {
                explManager.Initialize();
                explosionsLoaded = true;

                smoke = new SmokePlumeParticleSystem(9);
                smoke.Initialize();
            }

            Color colSquare = Color.White;

            if (gridState == GridState.GameOver)
            {
                colSquare = Color.Gray;
            }

            Color colGroup = Color.FromNonPremultiplied(255, 255, 255, 192);

            // draw the squares
            for (int y = 0; y < GridHeight; ++y)
            {
                for (int x = 0; x < GridWidth; ++x)
                {
                    Vector2 square = new Vector2(position.X + x * FruitWidth,
                                                 position.Y + y * FruitHeight);

                    int fruit = (int)grid[y, x];
                    spriteBatch.Draw(Textures.FruitTextures[0], square, colGroup);

                    // Cell value 0 is taken as no fruit, and texture 0 is the empty cell
                    // background drawn under every cell.
                    if (fruit != 0)
                    {
                        // blink
                        if ((gridState != GridState.Clearing) ||
                            ((clearingCount % 8 != 0) || !removeGrid[y, x]))
                        {
                            spriteBatch.Draw(Textures.FruitTextures[fruit], square, colSquare);
                        }

                    }
                }
            }

            spriteBatch.Draw(Textures.GridBackgroundTexture,
                             new Vector2(position.X - 30, position.Y - 15),
                             player.IsUnderAttack ? Color.Red : Color.White);

            explManager.Draw(spriteBatch);

            pieceManager.Draw(spriteBatch);

            overlayManager.Draw(spriteBatch);

            // draw the falling column
            if (fallingColumn != null)
            {
                fallingColumn.Draw(spriteBatch);

                // draw the selection highlight over it
                spriteBatch.Draw(Textures.SelectedColumnBackgroundTexture, fallingColumn.Position, Color.FromNonPremultiplied(255, 255, 255, 175));
            }

            foreach(Column movingColumn in movingColumns) {
                movingColumn.Draw(spriteBatch);
            }

            // where the next fruit appears
            Vector2 nextBackgroundPosition;

            // if we're the first player, show it the position
            if (player.IsFirstPlayer)
            {
                nextBackgroundPosition = new Vector2(position.X + (FruitWidth * GridWidth) + 10, position.Y);
            }
            // otherwise, we're drawing the next column on the left hand side
            else
            {
                nextBackgroundPosition = new Vector2(position.X - 50, position.Y);
            }
            
            spriteBatch.Draw(Textures.NextBackgroundTexture, nextBackgroundPosition, Color.White);

            // draw the next column preview.
            Column nextColumn = ColumnManager.GetNextColumn(player.PlayerIndex);
            // The next-column preview sits on the right of the first player's board and on the
            // left of the other, so it stays on the outer side.
            nextColumn.Draw(spriteBatch, nextBackgroundPosition.X, nextBackgroundPosition.Y + FruitHeight - 2);

            // draw the ceiling sprite
            spriteBatch.Draw(Textures.CeilingTexture, ceilingDrawPosition, Color.White);

            if (player.HasGameEnded())
            {
                Vector2 resultPosition = new Vector2(position.X, position.Y + 220);
                Texture2D resultTexture;

                if ( player.HasWon )
                {
                    resultTexture = Textures.WinTexture;
                }
                else
                {
                    resultTexture = Textures.LoseTexture;
                }

                spriteBatch.Draw( resultTexture, resultPosition, Color.White );
            }

            // draw combo smoke, if any
            smoke.Draw(spriteBatch);
        }

        /// <summary>
        /// This only sets the flag; the 30-frame timer in Update clears it and restores the
        /// original position.
        /// </summary>
        public void Shake()
        {
            shaking = true;
        }

        // functions for grid updating
        public void CheckMatches()
        {
            // no matches allowed when we're moving
            if (gridState != GridState.Falling && gridState != GridState.CheckCombo)
                return;

            // This runs in Falling and CheckCombo, but not while the player's column is landing.
            if (fallingColumn != null && fallingColumn.Sitting)
                return;

            bool exploded = false;

            // three-in-a-row horizontal
            for (int y = 0; y < GridHeight; ++y)
            {
                FruitTypes first = FruitTypes.Empty;
                int start = 0, count = 0;
                // iterate over all columns
                for (int x = 0; x < GridWidth; ++x)
                {
                    // get the fruit type for this column
                    FruitTypes type = grid[y, x];

                    // if it differs from the last type
                    if (type != first)
                    {
                        // if we have three repeats horizontally
                        if (count >= 3)
                        {
                            RemoveHorizontalMatch(y, start, count);
                            exploded = true;
                        }

                        // update type
                        first = type;

                        count = 1;

                        // update column start index
                        start = x;
                    }
                    // otherwise we've added a type
                    else
                    {
                        // ignore none type matches
                        if (first != FruitTypes.Empty)
                        {
                            ++count;
                        }
                    }
                }

                // update count for remaining fruit column(s)
                if (count >= 3)
                {
                    RemoveHorizontalMatch(y, start, count);
                    exploded = true;
                }
            }

            // three-in-a-row vertical
            for (int x = 0; x < GridWidth; ++x)
            {
                FruitTypes first = FruitTypes.Empty;
                int start = 0, count = 0;
                // iterate over all rows
                for (int y = 0; y < GridHeight; ++y)
                {
                    // get the fruit type for this row
                    FruitTypes type = grid[y, x];

                    // if it differs from the last type
                    if (type != first)
                    {
                        // if we have at least three repeats vertically
                        if (count >= 3)
                        {
                            RemoveVerticalMatch(x, start, count);
                            exploded = true;
                        }

                        // update type
                        first = type;
                        count = 1;

                        // update column start index
                        start = y;
                    }
                    // otherwise we've added a type
                    else
                    {
                        // ignore none type matches
                        if (first != FruitTypes.Empty)
                        {
                            ++count;
                        }
                    }
                }

                // update count for remaining fruit column(s)
                if (count >= 3)
                {
                    RemoveVerticalMatch(x, start, count);
                    exploded = true;
                }
            }

            // 3-in-a-row diagonal
            // scan for 2 diagonals (one going down and to
            // the right, and another one down and to the left
            // can solve with +1, -1 x, respectively
            for (int y = 0; y < GridHeight; ++y)
            {
                for (int x = 0; x < GridWidth; ++x)
                {
                    FruitTypes first = grid[y, x];

                    // ignore empty fruits
                    if (first == FruitTypes.Empty)
                        continue;

                    // down n right
                    int lastX = x, lastY = y, length = 1;
                    while (++lastX < GridWidth && ++lastY < GridHeight)
                    {
                        FruitTypes type = grid[lastY, lastX];

                        // if types don't match
                        if (type != first)
                        {
                            if (length >= 3)
                            {
                                RemoveDiagonalMatch(x, y, length, 1);
                                exploded = true;
                                // counted once: the check after the loop is for runs that
                                // reach the edge
                                length = 0;
                            }

                            break;
                        }
                        else
                        {
                            ++length;
                        }
                    }

                    // check if we have a diagonal still extending to the bottom
                    if (length >= 3)
                    {
                        RemoveDiagonalMatch(x, y, length, 1);
                        exploded = true;
                    }

                    // down n left
                    lastX = x;
                    lastY = y;
                    length = 1;
                    while (--lastX >= 0 && ++lastY < GridHeight)
                    {
                        FruitTypes type = grid[lastY, lastX];

                        // if types don't match
                        if (type != first)
                        {
                            if (length >= 3)
                            {
                                RemoveDiagonalMatch(x, y, length, -1);
                                exploded = true;
                                length = 0;
                            }

                            break;
                        }
                        else
                        {
                            ++length;
                        }
                    }

                    // check for match culminated at bottom of grid
                    if (length >= 3)
                    {
                        RemoveDiagonalMatch(x, y, length, -1);
                        exploded = true;
                    }
                }
            }

            // reset the combo state if we are in combo state but not matched
            if (!exploded && gridState == GridState.CheckCombo)
            {
                gridState = GridState.Falling;
                combo = 1;
            }
        }

        public FruitTypes GetFruitTypeAtPoint(float x, float y)
        {
            int vX, vY;
            GetGridCoordinatesFromScreenCoordinates(x, y, out vX, out vY);

            // the AI sometimes passes values that are outside the range of the game grid.
            if (vY >= GridHeight || vX >= GridWidth || vX < 0 || vY < 0)
            {
                return FruitTypes.Empty;
            }

            return grid[vY, vX];
        }

        // does exactly what it says
        public Vector2 GetScreenCoordinatesFromGridCoordinates(int cellX, int cellY)
        {
            return new Vector2(position.X + cellX * FruitWidth,
                               position.Y + cellY * FruitHeight);
        }

        // does exactly what it says
        public void GetGridCoordinatesFromScreenCoordinates(float x, float y,
                                                            out int cellX, out int cellY)
        {
            // The cast applies before the division, so it truncates toward zero. For example,
            // pixel offsets from -39 to 39 all map to cell 0.
            cellX = (int)(x - position.X) / FruitWidth;
            cellY = (int)(y - position.Y) / FruitHeight;
        }

        // helper function to remove/mark fruit for deletion correctly as we're checking for matches
        private void RemoveHorizontalMatch(int lineIndex, int start, int length)
        {
            for (int end = start + length, i = start; i < end; ++i)
            {
                removeGrid[lineIndex, i] = true;
            }

            player.HorizontalMatches += 1;

            // update combo
            if (gridState == GridState.CheckCombo)
            {
                int xPixels = length * FruitWidth;
                float x = position.X + start * FruitWidth;
                float y = position.Y + lineIndex * FruitHeight + 20;
                Vector2 overlayPosition = new Vector2(x + xPixels / 2, y);
                DoCombo(overlayPosition);
            }

            gridState = GridState.Clearing;
        }

        // helper function to remove/mark fruit for deletion correctly as we're checking for matches
        private void RemoveVerticalMatch(int columnIndex, int start, int length)
        {
            for (int end = start + length, i = start; i < end; ++i)
            {
                removeGrid[i, columnIndex] = true;
            }

            // increase the number of vertical matches
            player.VerticalMatches += 1;

            // update combo
            if (gridState == GridState.CheckCombo)
            {
                int yPixels = length * FruitHeight;
                float x = position.X + columnIndex * FruitWidth + 20;
                float y = position.Y + start * FruitHeight;
                Vector2 overlayPosition = new Vector2(x, y + yPixels / 2);
                DoCombo(overlayPosition);
            }

            gridState = GridState.Clearing;
        }

        // helper function to remove/mark fruit for deletion correctly as we're checking for matches
        private void RemoveDiagonalMatch(int startX, int startY, int length, int dir)
        {
            int effX = startX;
            int effY = startY;

            for (int i = 0; i < length; ++i)
            {
                removeGrid[startY, startX] = true;

                startX += dir;
                ++startY;
            }

            // keep score on diagonal matches
            player.DiagonalMatches += 1;

            // update combo
            if (gridState == GridState.CheckCombo)
            {
                // center it on the chain itself
                Vector2 overlayPosition = new Vector2(position.X + effX * FruitWidth + 20,
                                                       position.Y + effY * FruitHeight + 20);
                DoCombo(overlayPosition);
            }

            gridState = GridState.Clearing;
        }

        /// <summary>
        /// The combo starts at 1, so the first chain step gives 2 and 110 points. Each combo also
        /// lifts this ceiling 2 rows and lowers the opponent's ceiling 2 rows when attacks are
        /// enabled.
        /// </summary>
        private void DoCombo(Vector2 overlayPosition)
        {
            ++combo;

            // 70 points plus 20 for each step of the combo
            int comboPoints = 70 + combo * 20;

            overlayManager.StartOverlay(overlayPosition, comboPoints, combo);

            // issue particles on 4 and above to show combo smoke
            if (combo >= 4)
            {
                smoke.AddParticles(overlayPosition);
            }

            // play the combo sound
            AudioManager.PlayCue(AudioCues.Combo);

            if (player.AttackEnabled)
            {
                // issue carriage back up two rows
                MoveCeilingUp(2);

                if (player.HasOpponent)
                {
                    player.Opponent.Grid.MoveCeilingDown(2);
                }
            }
        }

        private void ClearMatches()
        {
            int fruitRemoved = 0;
            // clear marked cells off the grid
            for (int y = 0; y < GridHeight; ++y)
            {
                for (int x = 0; x < GridWidth; ++x)
                {
                    if (removeGrid[y, x])
                    {
                        pieceManager.StartPiece(GetScreenCoordinatesFromGridCoordinates(x, y), grid[y, x]);

                        // add to collected fruit
                        player.AddCollectedFruit(grid[y, x], 1);

                        grid[y, x] = FruitTypes.Empty;
                        removeGrid[y, x] = false;

                        ++fruitRemoved;

                        // also mark for gravity
                        for (int vY = y - 1; vY >= 0; --vY)
                        {
                            if (!removeGrid[vY, x] && grid[vY, x] != FruitTypes.Empty)
                            {
                                gravityGrid[vY, x] = true;
                            }
                        }
                    }
                }
            }

            // The score uses the combo value before CheckCombo may reset it.
            player.IncreaseScore(fruitRemoved, combo);
        }

        private void StartExplosions()
        {
            bool isExploding = false;

            for (int y = 0; y < GridHeight; ++y)
            {
                for (int x = 0; x < GridWidth; ++x)
                {
                    // find a cell marked for removal
                    if (removeGrid[y, x])
                    {
                        // start up the explosion animation manager
                        explManager.StartExplosion(new Vector2(position.X + x * FruitWidth + 4,
                                                               position.Y + y * FruitHeight + 4));

                        isExploding = true;
                    }
                }
            }

            if (isExploding)
            {
                AudioManager.PlayCue(AudioCues.Explode);
            }
        }

        // apply gravity to the grid
        private void ApplyGravity()
        {
            for (int x = 0; x < GridWidth; ++x)
            {
                List<FruitTypes> types = new List<FruitTypes>();

                bool started = false;
                int startX = 0;
                int startY = 0;

                for (int y = 0; y < GridHeight; ++y)
                {
                    // found a marked cell
                    if (gravityGrid[y, x])
                    {
                        if (!started)
                        {
                            started = true;
                            startX = x;
                            startY = y;
                        }

                        types.Add(grid[y, x]);
                    }
                    else if (types.Count > 0)
                    {
                        Column col = new Column(types.ToArray());
                        col.Position = new Vector2(position.X + startX * FruitWidth,
                                                    position.Y + startY * FruitHeight);

                        // The column first jumps upward at -4 pixels per frame, less at higher
                        // combos, then falls with an acceleration of 0.5 per frame.
                        float vel = -4 + combo;

                        col.Velocity = new Vector2(0, vel);

                        float accel = 0.5f;

                        col.Acceleration = new Vector2(0, accel);

                        movingColumns.Add(col);

                        // "carve out" cells by marking them as empty
                        for (int i = startY; i < startY + col.Size; ++i)
                        {
                            grid[i, startX] = FruitTypes.Empty;
                            gravityGrid[i, startX] = false;
                        }

                        types.Clear();
                        started = false;
                        startX = startY = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Any fruit in the ceiling row loses the game, and an opponent is declared the winner and
        /// stopped at once.
        /// </summary>
        private void CheckForGameOver()
        {
            // scan the ceiling row for gameover condition
            for (int x = 0; x < GridWidth; ++x)
            {
                // ceilingPosition must be below GridHeight here. InitializeGrid sets it to
                // GridHeight, but the Starting state moves it to 0 before Falling begins.
                if (grid[ceilingPosition, x] != FruitTypes.Empty)
                {
                    // set the game as lost for this player
                    player.HasWon = false;
                    
                    // if we have an opponent, set them to have won the game
                    if (player.Opponent != null)
                    {
                        player.Opponent.HasWon = true;

                        // set their grid as having ended
                        player.Opponent.Grid.EndGame();
                    }

                    EndGame();

                    break;
                }
            }
        }

        public void EndGame()
        {
            gridState = GridState.Ending;

            fallingColumn = null;
        }

        /// <summary>
        /// Shifts rows 1 to rowIndex up by one, dropping row 0, then writes the new row. fruit must
        /// hold at least GridWidth entries.
        /// </summary>
        public void InjectRow(int rowIndex, FruitTypes[] fruit)
        {
            // first we need to copy all cells from rows above this row index
            // into this row index, but not including the ceiling row
            for (int y = 1; y <= rowIndex; ++y)
            {
                for (int x = 0; x < GridWidth; ++x)
                {
                    grid[y - 1, x] = grid[y, x];
                }
            }

            // write the new fruit into the given row
            for (int x = 0; x < GridWidth; ++x)
            {
                grid[rowIndex, x] = fruit[x];
            }

            // blank out the ceiling row if it has any fruits in it
            for (int x = 0; x < GridWidth; ++x)
            {
                // ceilingPosition must be within 0 to GridHeight - 1 when this runs.
                if (grid[ceilingPosition, x] != FruitTypes.Empty)
                {
                    pieceManager.StartPiece(GetScreenCoordinatesFromGridCoordinates(x, ceilingPosition),
                                            grid[ceilingPosition, x]);
                    grid[ceilingPosition, x] = FruitTypes.Empty;
                }
            }
        }

        /// <summary>
        /// Fruit in every row the ceiling passes through, including its current row, is destroyed.
        /// The position is capped at the last row so CheckForGameOver stays in bounds.
        /// </summary>
        public void MoveCeilingDown(int steps)
        {
            // knock out a row of fruit before beginning ceiling movement
            int currentCellY = ceilingPosition;
            int finalCellY = currentCellY + steps;
            if (finalCellY >= GridHeight - 1)
            {
                finalCellY = GridHeight - 1;
            }

            for (int y = currentCellY; y <= finalCellY; ++y)
            {
                for (int x = 0; x < GridWidth; ++x)
                {
                    if (grid[y, x] != FruitTypes.Empty)
                    {
                        pieceManager.StartPiece(GetScreenCoordinatesFromGridCoordinates(x, y), grid[y, x]);

                        grid[y, x] = FruitTypes.Empty;
                    }
                } /* end 'for x' */
            } /* end 'for y' */

            ceilingPosition += steps;

            if (ceilingPosition > GridHeight - 1)
            {
                ceilingPosition = GridHeight - 1;
            }

            // The speed of 7 pixels per frame doesn't match a row's 40 pixels; Update snaps the
            // ceiling once it passes its target.
            ceilingVelocity = new Vector2(0, 7);


            // have the computer taunt if they've been hit badly
            if (!player.IsHuman &&
                (ceilingPosition > 5))
            {
                player.PostTextMessage(TauntTypes.BadConditionTaunt);
            }
        }

        public void MoveCeilingUp(int steps)
        {
            ceilingPosition -= steps;

            if (ceilingPosition < 0)
            {
                ceilingPosition = 0;
            }

            ceilingVelocity = new Vector2(0, -7);
        }

        public void MoveCeilingToTop()
        {
            ceilingPosition = 0;
            // 0.15 of a row is 6 pixels per frame, which divides 520 evenly, so the exact
            // comparisons in CeilingIsAtTop and CeilingIsAtBottom hold even without the snap.
            ceilingVelocity = new Vector2(0, -FruitHeight * 0.15f);
        }

        public void MoveCeilingToBottom()
        {
            ceilingPosition = GridHeight;
            ceilingVelocity = new Vector2(0, FruitHeight * 0.15f);
        }

        private bool CeilingIsAtTop()
        {
            return (ceilingDrawPosition.Y == (position.Y - FruitHeight * GridHeight));
        }

        private bool CeilingIsAtBottom()
        {
            return (ceilingDrawPosition.Y == position.Y);
        }

        public bool IsReady()
        {
            return (gridState != GridState.Starting) &&
                   (gridState != GridState.Ending) &&
                   (gridState != GridState.GameOver);
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
        }

        public int CeilingPosition
        {
            get
            {
                return ceilingPosition;
            }
        }

        public GridState State
        {
            get
            {
                return gridState;
            }
        }
    }
}
