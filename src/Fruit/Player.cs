/*
 * Represents one participant in a match, human or computer. Each Player owns its grid, the falling
 * column it steers, its score and level progress, the attacks it has queued and the attack
 * conditions placed on it. Each frame, Update reads human input or lets the computer AI issue the
 * same actions, then updates the grid and the portrait element and counts down the lightning
 * effect. Matches feed IncreaseScore, which moves the level up and, when there is an opponent and
 * attacks are enabled, awards attacks that AttackOpponent spends in order. Initialize() must be
 * called once the opponent and the attack setting are known, because it sets the first level
 * target from them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace Fruit
{
    public class Player
    {
        /// <summary>
        /// With an opponent, every level needs this many fruit; in solo play, 10 more per level are
        /// added.
        /// </summary>
        private const int FruitNeededForNextAttack = 20;
        /// <summary>
        /// No new attack is awarded while this many are already queued.
        /// </summary>
        private const int MaxAttacks = 3;
        private Game game;
        private long score;
        private Column column;
        private FruitGrid grid;
        private bool upButtonDown;
        /// <summary>
        /// Counts calls made while sideways movement is locked; at 20 the lock lifts, which makes a
        /// held direction repeat.
        /// </summary>
        private int moveCount;
        private bool downButtonDown;
        private bool attackButtonDown;
        /// <summary>
        /// The column's fall speed from before a fast drop, restored when the drop ends.
        /// saveVelocitySet keeps it from being overwritten by the fast speed.
        /// </summary>
        private float saveVelocity;
        private bool saveVelocitySet;
        private bool won;
        private Player opponent;
        private int totalPlayers;
        private int totalHumanPlayers;
        
        #region Level changes
        private int level = 1;
        /// <summary>
        /// Fruit beyond the previous target carry over into this count when a level is reached.
        /// </summary>
        private int fruitCollected; // number of fruit collected this level
        private int fruitNeededForNextLevel; // number of fruit needed to finish level
        #endregion

        #region Attacks
        private bool reverseControls;
        private bool attackEnabled;
        private int attackCount;
        /// <summary>
        /// The lightning effect lasts 30 updates, counted by attackCount.
        /// </summary>
        private bool lightning;
        #endregion

        #region Human vs Computer
        private bool isHuman;
        /// <summary>
        /// Locks human sideways movement after each step until the control is released or the
        /// repeat count fills up.
        /// </summary>
        private bool canMove = true;
        private bool canCycle = true;
        private ComputerAI thinker;
        #endregion

        #region Statistics
        private int horizontalMatches;
        private int verticalMatches;
        private int diagonalMatches;
        private int highestComboMultiplier;
        #endregion

        #region XNA Identifications
        private User user;
        private bool isFirstPlayer;
        private GamerPicUIElement gamerPicUIElement;
        #endregion

        #region Lists and dictionaries
        private LinkedList<AttackTypes> attacks = new LinkedList<AttackTypes>();
        private List<Attack> attackConditions = new List<Attack>();
        private Dictionary<FruitTypes, int> collectedFruit = new Dictionary<FruitTypes, int>();
        /// <summary>
        /// Stops the same attack type from being awarded twice in a row.
        /// </summary>
        private AttackTypes? lastAttackTypeAwarded = null;
        #endregion

        public Player(User user, int totalPlayers, int totalHumanPlayers, bool isHuman)
        {
            Initialize(user, totalPlayers, totalHumanPlayers, isHuman, 0);
        }

        public Player(User user, int totalPlayers, int totalHumanPlayers, bool isHuman, int version)
        {
            Initialize(user, totalPlayers, totalHumanPlayers, isHuman, version);
        }

        private void Initialize(User user, int totalPlayers, int totalHumanPlayers, bool isHuman, int version)
        {
            this.user = user;
            this.totalPlayers = totalPlayers;
            this.totalHumanPlayers = totalHumanPlayers;
            this.isHuman = isHuman;

            // only one person can go first
            if (isHuman)
            {
                // With two humans, only the main user is the first player. The first player also
                // gets keyboard input and PlayerIndex.One.
                if (totalHumanPlayers == 1 || (totalHumanPlayers == 2 && user == UserManager.MainUser))
                {
                    isFirstPlayer = true;
                }
                else isFirstPlayer = false;
            }
            else
            {
                // Only computer players get an AI; the version argument selects its level.
                thinker = new ComputerAI(this, version);
                isFirstPlayer = false;
            }

            // create grid and ui element
            grid = new FruitGrid(this);
            // A player without a user gets no gamer picture.
            gamerPicUIElement = new GamerPicUIElement(this, user == null ? null : user.GamerPicture);
        }

        /// <summary>
        /// Call this after Opponent and AttackEnabled are set. Passing firstTime as true sets the
        /// first target without awarding an attack. fruitCollected stays 0 here, since both values
        /// are still 0.
        /// </summary>
        public void Initialize()
        {
            UpdateFruitNeededForNextLevel(true);
        }

        /// <summary>
        /// Increases score as well as checks if new
        /// level or new attack needs to be awarded.
        /// </summary>
        /// <param name="numFruits">Number of fruits matched.</param>
        /// <param name="combo">Combo line the player is on.</param>
        public void IncreaseScore(int numFruits, int combo)
        {
            // For example, 3 fruit at level 2 on combo 2 add 10 × 3 × 2 × 2 = 120 points.
            score += 10 * numFruits * level * combo;
            fruitCollected += numFruits;

            // increase level
            if (fruitCollected >= fruitNeededForNextLevel)
            {
                // Only one level is gained per call, even if the collected count passes more than
                // one target.
                level += 1;
                UpdateFruitNeededForNextLevel(false);
            }

            // update record combo for player
            if (combo > highestComboMultiplier)
            {
                highestComboMultiplier = combo;
            }
        }

        private void UpdateFruitNeededForNextLevel(bool firstTime)
        {
            // Carries extra fruit into the next level: 23 collected against a target of 20 leaves
            // 3.
            fruitCollected -= fruitNeededForNextLevel;

            if (!HasOpponent)
            {
                // The solo target grows with the new level: at level 3 it is 20 + 30 = 50 fruit.
                fruitNeededForNextLevel = FruitNeededForNextAttack + (10 * level);
                return;
            }

            fruitNeededForNextLevel = FruitNeededForNextAttack;

            // if attacking is not allowed just don't award attacks
            // still do the statistics though (score, level)
            if (!attackEnabled)
                return;

            // do not allow over our max
            if (!firstTime && attacks.Count < MaxAttacks)
            {
                AttackTypes attack;
                
                // get a new attack
                do
                {
                    // Draws again until the type differs from the previous award, so two awards in
                    // a row never match.
                    attack = AttackManager.GetRandomAttackType();
                } while (attack == lastAttackTypeAwarded);

                attacks.AddLast(attack);
                lastAttackTypeAwarded = attack;
                AudioManager.PlayCue(AudioCues.GetAttack);
                PostTextMessage("Got an attack!");
            }
        }

        /// <summary>
        /// Input and the AI act on the column before the grid updates in the same frame.
        /// </summary>
        public void Update(GameTime dt)
        {
            HandleInput();

            if (thinker != null)
                thinker.Update(dt);

            grid.Update(dt);
            gamerPicUIElement.Update(dt);

            // do lightning stuff
            if (lightning)
            {
                // The lightning lasts 30 updates from the reset in SetAttack; after that it stops
                // the controller rumble.
                if (++attackCount >= 30)
                {
                    lightning = false;
                    if (user != null)
                        GamePad.SetVibration(user.PlayerIndex, 0, 0);
                }
            }
        }

        #region Messages
        public void PostTextMessage(string message)
        {
            gamerPicUIElement.SetTextMessage(message);
        }

        public void PostTextMessage(TauntTypes type)
        {
            PostTextMessage(TauntManager.GetTaunt(type));
        }

        #endregion

        #region Render

        public void Draw(SpriteBatch spriteBatch)
        {
            // draw order is important
            gamerPicUIElement.Draw(spriteBatch);
            // The grid is drawn between the portrait and its messages, so that when the batch
            // draws in call order the messages sit on top of the grid.
            grid.DrawGrid(spriteBatch);
            gamerPicUIElement.DrawMessages(spriteBatch);

            // render attack conditions if we need to
            // but don't draw attack conditions when the
            // game is over
            if (IsUnderAttack && !HasGameEnded())
            {
                for (int i = 0; i < attackConditions.Count; ++i)
                {
                    // Labels stack downward from the grid's top-left corner, 40 pixels apart, and
                    // each texture is chosen by the attack type's numeric value.
                    Texture2D attackLabel = Textures.AttackLabelTextures[(int)attackConditions[i].AttackType];
                    spriteBatch.Draw(attackLabel,
                        new Vector2(grid.Position.X, grid.Position.Y + (40 * i)), Color.Red);
                }
            }

            // render lightning
            if (lightning && attackCount % 4 == 0)
            {
                // The lightning shows only on every fourth update of the effect, which makes it
                // flash.
                Vector2 lightningPosition = new Vector2(grid.Position.X + 10, 0);
                spriteBatch.Draw(Textures.LightningTexture, lightningPosition, Color.White);
            }
        }
        #endregion

        #region State
        public bool HasGameEnded()
        {
            // Ending counts as ended, so attack labels are hidden while the grid is still
            // finishing.
            return grid.State == GridState.GameOver || grid.State == GridState.Ending;
        }

        #endregion

        #region Actions

        public void CycleColumn()
        {
            // Cycling is ignored while CanCycle is false or while there is no column.
            if (canCycle && column != null)
            {
                column.Cycle();
                AudioManager.PlayCue(AudioCues.CycleColumn);
            }
        }

        /// <summary>
        /// Humans get one step, then further calls count up in moveCount until 20 of them unlock
        /// another step, which works as auto-repeat; computer players skip the lock. Any call that
        /// passes the edge check sets canMove to false, even if the target cell turns out to be
        /// filled.
        /// </summary>
        public void MoveColumnLeft()
        {
            // only a human can do "funny stuff"
            if (canMove || !isHuman)
            {
                if (column != null)
                {
                    int x, y;
                    // figure out where we are
                    grid.GetGridCoordinatesFromScreenCoordinates(column.Position.X,
                                                                    column.BottomY,
                                                                    out x, out y);

                    // if we're at the far left, we can't move left
                    if (x <= 0)
                        return;

                    // prepare our check for movement here
                    // (so someone isn't pressing the action
                    // really fast)
                    canMove = false;

                    // A sitting column checks the row one index less than the row its bottom edge
                    // maps to. The row is then kept within 0 to 12 before the grid is indexed.
                    if (column.Sitting)
                        y--;

                    if (y > 12)
                        y = 12;

                    if (y < 0)
                        y = 0;

                    // don't move at the top
                    if (grid[y, x - 1] != FruitTypes.Empty)
                        return;

                    // Moving clears Sitting, so the column falls again from its new cell.
                    column.Sitting = false;
                    column.Position = new Vector2(column.Position.X - FruitGrid.FruitWidth, 
                        column.Position.Y);
                    return;
                }
            }

            // Reached while locked, or when there is no column. After 20 of these calls the lock
            // lifts, so holding the direction repeats about every 20 updates.
            if (++moveCount >= 20)
            {
                canMove = true;
                moveCount = 0;
            }
        }

        /// <summary>
        /// Mirrors MoveColumnLeft, treating column index 5 as the rightmost.
        /// </summary>
        public void MoveColumnRight()
        {
            // only a human can do "funny stuff"
            if (canMove || !isHuman)
            {
                if (column != null)
                {
                    int x, y;
                    // figure out where we are
                    grid.GetGridCoordinatesFromScreenCoordinates(column.Position.X,
                                                                    column.BottomY,
                                                                    out x, out y);

                    // if we're at the far right, we can't move right
                    if (x >= 5)
                        return;

                    // prepare our check for movement here
                    // (so someone isn't pressing the action
                    // really fast)
                    canMove = false;

                    if (column.Sitting)
                        y--;

                    if (y > 12)
                        y = 12;

                    if (y < 0)
                        y = 0;

                    // don't move at the top
                    if (grid[y, x + 1] != FruitTypes.Empty)
                        return;

                    column.Sitting = false;
                    column.Position = new Vector2(column.Position.X + FruitGrid.FruitWidth,
                        column.Position.Y);
                    return;
                }
            }

            if (++moveCount >= 20)
            {
                canMove = true;
                moveCount = 0;
            }
        }

        /// <summary>
        /// Starts a fast drop: it saves the current fall speed once and sets the speed to 10.
        /// Repeated calls keep the first saved speed.
        /// </summary>
        public void MoveColumnDown()
        {
            // don't override velocity
            if (!saveVelocitySet && column != null)
            {
                saveVelocity = column.Velocity.Y;
                saveVelocitySet = true;
                column.Velocity = new Vector2(0, 10);
            }
        }

        /// <summary>
        /// Restores the saved speed only while a fast drop is active; the flag is cleared either
        /// way.
        /// </summary>
        public void StopMoveColumnDown()
        {
            if (column != null && saveVelocitySet)
            {
                column.Velocity = new Vector2(0, saveVelocity);
            }
            saveVelocitySet = false;
        }

        public void AttackOpponent()
        {
            // there has to be an opponent and we
            // have to have attacks and attacks have
            // to be enabled
            if (opponent != null && attackEnabled && attacks.Count > 0)
            {
                // Attacks are spent first in, first out. If DoAttack fails, the attack stays
                // queued for a later try.
                AttackTypes type = attacks.First.Value;
                if (AttackManager.DoAttack(type, this, opponent))
                {
                    // remove successful attack
                    attacks.RemoveFirst();
                    AudioManager.PlayCue(AudioCues.Attack);
                }
            }
        }

        /// <summary>
        /// Cycle, fast drop and attack fire once per press, because the previous button state is
        /// remembered. Sideways moves fire on every frame and rely on the move lock for their
        /// repeat timing, and letting go of both directions unlocks movement right away.
        /// </summary>
        public void HandleInput()
        {
            // only do this for the human
            // and when they have a column
            if (isHuman && grid.IsReady())
            {
                // Players other than the first get an empty keyboard state, so only their gamepad
                // counts.
                KeyboardState keyboardState = Keyboard.GetState();
                // the keyboard plays for the first player only
                if (!isFirstPlayer)
                    keyboardState = new KeyboardState();
                GamePadState gamePadState = GamePad.GetState(user.PlayerIndex);

                // rotate
                bool upButton = gamePadState.IsButtonDown(Buttons.A) ||
                    keyboardState.IsKeyDown(Keys.Up) || keyboardState.IsKeyDown(Keys.A);
                if (upButton && !upButtonDown)
                {
                    CycleColumn();
                    upButtonDown = true;
                }
                else if (!upButton)
                {
                    upButtonDown = false;
                }

                // move left
                bool moveLeft = gamePadState.ThumbSticks.Left.X <= -0.4f ||
                    gamePadState.IsButtonDown(Buttons.DPadLeft) || keyboardState.IsKeyDown(Keys.Left);
                // The thumbstick counts as left or right beyond 0.4 in either direction, the same
                // as the D-pad.
                if (moveLeft)
                {
                    DoAction(ActionType.MoveLeft);
                }

                // move right
                bool moveRight = gamePadState.ThumbSticks.Left.X >= 0.4f ||
                    gamePadState.IsButtonDown(Buttons.DPadRight) || keyboardState.IsKeyDown(Keys.Right);
                if (moveRight)
                {
                    DoAction(ActionType.MoveRight);
                }

                // when we're not using the control
                // we can move again
                if (!moveLeft && !moveRight) { canMove = true; moveCount = 0; }

                // move down (quicker landing)
                bool moveDown = gamePadState.ThumbSticks.Left.Y <= -0.5f ||
                    gamePadState.IsButtonDown(Buttons.DPadDown) || keyboardState.IsKeyDown(Keys.Down);
                // Three cases: a new press saves the speed and drops fast, a release restores the
                // speed, and a hold that continues while the column is sitting marks it
                // ReadyForRemoval.
                if (moveDown && !downButtonDown)
                {
                    downButtonDown = true;
                    DoAction(ActionType.MoveDown);
                }
                else if (!moveDown && downButtonDown)
                {
                    downButtonDown = false;
                    StopMoveColumnDown();
                }
                else if (moveDown && column != null)
                {
                    if (column.Sitting)
                        column.ReadyForRemoval = true;
                }

                // Either trigger or Space attacks. Holding them fires only one attack until they
                // are released.
                bool attackButton = gamePadState.IsButtonDown(Buttons.RightTrigger) ||
                    gamePadState.IsButtonDown(Buttons.LeftTrigger) || keyboardState.IsKeyDown(Keys.Space);
                if (attackButton && !attackButtonDown)
                {
                    attackButtonDown = true;
                    DoAction(ActionType.Attack);
                }
                else if (!attackButton && attackButtonDown)
                {
                    attackButtonDown = false;
                }
            }
        }

        /// <summary>
        /// Single dispatch for actions. Reversed controls swap left and right here, so the swap
        /// applies to every caller that goes through DoAction.
        /// </summary>
        public void DoAction(ActionType action)
        {
            switch (action)
            {
                case ActionType.Cycle:
                    CycleColumn();
                    break;
                case ActionType.MoveLeft:
                    if (reverseControls)
                        MoveColumnRight();
                    else MoveColumnLeft();
                    break;
                case ActionType.MoveRight:
                    if (reverseControls)
                        MoveColumnLeft();
                    else MoveColumnRight();
                    break;
                case ActionType.MoveDown:
                    MoveColumnDown();
                    break;
                case ActionType.Attack:
                    AttackOpponent();
                    break;
            }
        }

        /// <summary>
        /// Set an attack condition
        /// </summary>
        /// <param name="attack">Attack to add.</param>
        public void SetAttack(Attack attack)
        {
            // Restarts the 30-update lightning count. One-time attacks still set off the effect
            // but are not kept as conditions.
            attackCount = 0;

            if (!attack.IsOneTimeUse)
                attackConditions.Add(attack);

            // do lightning effect
            lightning = true;
            grid.Shake();

            // Humans get a rumble, which stops when the lightning ends or when HasWon is set;
            // computer players post a taunt instead.
            if (IsHuman)
            {
                if (user != null)
                    GamePad.SetVibration(user.PlayerIndex, 0, 0.5f);
            }
            else PostTextMessage(TauntTypes.BadConditionTaunt);
        }

        /// <summary>
        /// Remove an attack condition
        /// </summary>
        /// <param name="attack">Attack to remove.</param>
        public void UnsetAttack(Attack attack)
        {
            // Removes the matching Attack from the conditions; if it is not there, nothing
            // changes.
            attackConditions.Remove(attack);
        }

        /// <summary>
        /// Checks for an attack condition of a given attack type.
        /// </summary>
        /// <param name="attackType">Attack type.</param>
        /// <returns>Returns true if the attack condition is found; else, false.</returns>
        public bool GetAttackConditionByType(Type attackType)
        {
            foreach (Attack attack in attackConditions)
            {
                // Compares the exact runtime class, so a subclass of attackType does not match.
                if (attack.GetType() == attackType) return true;
            }
            return false;
        }

        /// <summary>
        /// Checks for an attack condition of a given attack type.
        /// </summary>
        /// <param name="attackType">Attack type.</param>
        /// <returns>Returns true if the attack condition is found; else, false.</returns>
        public bool GetAttackConditionByType(AttackTypes attackType)
        {
            foreach (Attack attack in attackConditions)
            {
                if (attack.AttackType == attackType) return true;
            }
            return false;
        }
    
        #endregion

        #region Collect fruit
        /// <summary>
        /// Add collected fruit 
        /// </summary>
        /// <param name="type">Fruit type.</param>
        /// <param name="amount">Amount collected.</param>
        public void AddCollectedFruit(FruitTypes type, int amount)
        {
            // The first amount for a type creates its entry, and later amounts are added to it.
            if (!collectedFruit.ContainsKey(type))
                collectedFruit.Add(type, amount);
            else collectedFruit[type] += amount;
        }

        /// <summary>
        /// Get the amount of fruit collected.
        /// </summary>
        /// <param name="type">Fruit type.</param>
        /// <returns>Returns zero on fruit-type not found;
        /// Otherwise, returns amount.</returns>
        public int GetCollectedFruit(FruitTypes type)
        {
            // Types never collected report 0 instead of throwing.
            if (!collectedFruit.ContainsKey(type))
                return 0;
            return collectedFruit[type];
        }
        #endregion

        #region Properties
        public PlayerIndex PlayerIndex
        {
            // The player's place: One for the first player, Two for the other.
            get { return isFirstPlayer ? PlayerIndex.One : PlayerIndex.Two; }
        }

        public long Score
        {
            get { return score; }
        }

        public bool IsUnderAttack
        {
            get { return attackConditions.Count > 0; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public Column ControlColumn
        {
            get { return column; }
            // A new column clears the fast-drop flag, so StopMoveColumnDown will not apply the
            // previous column's saved speed to it.
            set { column = value; saveVelocitySet = false; }
        }

        public FruitGrid Grid
        {
            get { return grid; }
        }

        public bool HasWon
        {
            get { return won; }
            // Setting this to either true or false ends the grid and stops the rumble, so assign
            // it only once the match is decided.
            set 
            { 
                won = value;
                grid.EndGame();

                // stop shaking controller
                if (user != null)
                    GamePad.SetVibration(user.PlayerIndex, 0, 0);
            }
        }

        public Player Opponent
        {
            get { return opponent; }
            set { opponent = value; }
        }

        public int TotalPlayers
        {
            get { return totalPlayers; }
        }

        public int TotalHumanPlayers
        {
            get { return totalHumanPlayers; }
        }

        public int FruitCollected
        {
            get { return fruitCollected; }
        }

        public int FruitNeededForNextLevel
        {
            get { return fruitNeededForNextLevel; }
        }

        public int PercentOfLevelCompleted
        {
            // Progress toward the target as a percentage: 15 of 20 gives 75. Converting to float
            // first avoids integer division, which would give 0.
            get { return (int)((float)fruitCollected / fruitNeededForNextLevel * 100); }
        }

        public bool ReverseControls
        {
            get { return reverseControls; }
            set { reverseControls = value; }
        }

        public bool CanCycle
        {
            get { return canCycle; }
            set { canCycle = value; }
        }

        public bool HasOpponent
        {
            get { return opponent != null; }
        }

        public bool IsHuman
        {
            get { return isHuman; }
        }

        public bool CanAttack
        {
            // True while any attack is queued; AttackOpponent also needs an opponent and
            // AttackEnabled.
            get { return attacks.Count > 0; }
        }

        public Game Game
        {
            get { return game; }
            set { game = value;  }
        }

        public int VerticalMatches
        {
            get { return verticalMatches; }
            set { verticalMatches = value; }
        }

        public int HorizontalMatches
        {
            get { return horizontalMatches; }
            set { horizontalMatches = value; }
        }

        public int DiagonalMatches
        {
            get { return diagonalMatches; }
            set { diagonalMatches = value; }
        }
        
        public int HighestComboMultiplier
        {
            get { return highestComboMultiplier; }
        }

        public bool IsFirstPlayer
        {
            get { return isFirstPlayer; }
        }

        public bool AttackEnabled
        {
            get { return attackEnabled; }
            set { attackEnabled = value; }
        }

        public LinkedList<AttackTypes> Attacks
        {
            get { return attacks; }
        }

        #endregion
    }
}
