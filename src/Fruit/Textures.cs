/*
 * Holds every game texture in static fields and loads them once from a ContentManager on a
 * separate thread. BeginLoad stores the content manager and starts a thread running LoadTextures,
 * which loads each asset in turn and sets loadComplete only after the last one. Until then, any
 * field not yet loaded is null, and the arrays created inside LoadTextures are null themselves, so
 * callers must wait for LoadComplete before reading the getters. Each getter returns the stored
 * reference itself. Array getters hand out the live array, so writing to it changes what every
 * caller sees.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public static class Textures
    {
        /// <summary>
        /// Kept from BeginLoad for use by LoadTextures on the loader thread.
        /// </summary>
        private static ContentManager content;
        /// <summary>
        /// Written last by LoadTextures; it stays false if any load throws, since the assignment is
        /// never reached.
        /// </summary>
        private static bool loadComplete;
        /// <summary>
        /// Created with seven slots up front, unlike most arrays here, which are created during
        /// loading. Slot 0 is the empty cell and slots 1 to 6 are the fruits.
        /// </summary>
        private static Texture2D[] fruitTextures = new Texture2D[7];
        private static Texture2D titleTexture;
        private static Texture2D[] bigFruitTextures;
        private static Texture2D nextBackground;
        private static Texture2D selectedColumnBackground;
        private static Texture2D wonTexture;
        private static Texture2D loseTexture;
        private static Texture2D scoreBackground;
        private static Texture2D levelBackground;
        private static Texture2D timeBackground;
        private static Texture2D hiScoreBackground;
        private static Texture2D clockBackground;
        private static Texture2D backgroundTexture;
        private static Texture2D explosionTexture;
        /// <summary>
        /// Created up front with three slots that stay null until loading reaches them.
        /// </summary>
        private static Texture2D[] comboOverlayTextures = new Texture2D[3];
        private static Texture2D lightningTexture;
        private static Texture2D gridBackgroundTexture;
        private static Texture2D ceilingTexture;
        private static Texture2D smokeTexture;
        private static Texture2D winIndicatorTexture;
        private static Texture2D questBackground;
        private static Texture2D borderTexture;
        private static Texture2D smallTitleTexture;
        private static Texture2D[] attackLabelTextures;
        private static Texture2D[] attackOrbTextures;
        private static Texture2D particleTexture;
        private static Texture2D[] roundLabelTextures;
        private static Texture2D computerGamerPic;
        private static Texture2D computerTexture;
        private static Texture2D[] instructionTextures;
        private static Texture2D controlsTexture;
        private static Texture2D menuCursorTexture;
        private static Texture2D gradientTexture;
        private static Texture2D statsBackground;
        private static Texture2D completedTexture;
        private static Texture2D lockedTexture;
        private static Texture2D nagScreenTexture;
        private static Texture2D trialModeTexture;

        /// <summary>
        /// Returns as soon as the thread starts, while loading continues on that thread. Calling it
        /// again starts a second thread that loads everything again and replaces the fields.
        /// </summary>
        public static void BeginLoad(ContentManager content)
        {
            Textures.content = content;
            System.Threading.ThreadStart ts = delegate()
            {
                LoadTextures();
            };

            System.Threading.Thread t = new System.Threading.Thread(ts);
            // The thread is started without being kept or joined, so LoadComplete is the only way
            // to learn it has finished.
            t.Start();
        }

        private static void LoadTextures()
        {
            titleTexture = content.Load<Texture2D>("Images/UI/title");
            menuCursorTexture = content.Load<Texture2D>("Images/UI/menucursor");
            gradientTexture = content.Load<Texture2D>("Images/UI/gradient");
            // Each array is assigned before its slots are filled, so a reader can see the array
            // with null slots while loading runs.
            instructionTextures = new Texture2D[3];
            instructionTextures[0] = content.Load<Texture2D>("Images/UI/instructions1");
            instructionTextures[1] = content.Load<Texture2D>("Images/UI/instructions2");
            instructionTextures[2] = content.Load<Texture2D>("Images/UI/instructions3");
            controlsTexture = content.Load<Texture2D>("Images/UI/xboxController");
            statsBackground = content.Load<Texture2D>("Images/playerstatsbackground");
            completedTexture = content.Load<Texture2D>("Images/completed");
            lockedTexture = content.Load<Texture2D>("Images/locked");

            // Five slots, but only slots 1 to 4 are loaded; slot 0 stays null.
            bigFruitTextures = new Texture2D[5];
            bigFruitTextures[1] = content.Load<Texture2D>("Images/bigapple");
            bigFruitTextures[2] = content.Load<Texture2D>("Images/bigorange");
            bigFruitTextures[3] = content.Load<Texture2D>("Images/bigwatermelon");
            bigFruitTextures[4] = content.Load<Texture2D>("Images/bigbanana");

            // Index order matters: slot 0 is the empty cell, and slots 1 to 6 are apple, orange,
            // grapes, watermelon, banana and pear.
            fruitTextures[0] = content.Load<Texture2D>("Images/emptycell");
            fruitTextures[1] = content.Load<Texture2D>("Images/apple");
            fruitTextures[2] = content.Load<Texture2D>("Images/orange");
            fruitTextures[3] = content.Load<Texture2D>("Images/grapes");
            fruitTextures[4] = content.Load<Texture2D>("Images/watermelon");
            fruitTextures[5] = content.Load<Texture2D>("Images/banana");
            fruitTextures[6] = content.Load<Texture2D>("Images/pear");
            nextBackground = content.Load<Texture2D>("Images/next");
            selectedColumnBackground = content.Load<Texture2D>("Images/selectedcolumn");
            wonTexture = content.Load<Texture2D>("Images/win");
            loseTexture = content.Load<Texture2D>("Images/lose");
            scoreBackground = content.Load<Texture2D>("Images/scorebackground");
            levelBackground = content.Load<Texture2D>("Images/levelbackground");
            timeBackground = content.Load<Texture2D>("Images/timebackground");
            hiScoreBackground = content.Load<Texture2D>("Images/hiscorebackground");
            backgroundTexture = content.Load<Texture2D>("Images/background");
            explosionTexture = content.Load<Texture2D>("Images/explosion");
            // Three overlay images, in index order combo, cool and smokin.
            comboOverlayTextures[0] = content.Load<Texture2D>("Images/combo");
            comboOverlayTextures[1] = content.Load<Texture2D>("Images/cool");
            comboOverlayTextures[2] = content.Load<Texture2D>("Images/smokin");
            lightningTexture = content.Load<Texture2D>("Images/lightning");
            gridBackgroundTexture = content.Load<Texture2D>("Images/gridbackground");
            ceilingTexture = content.Load<Texture2D>("Images/ceiling");
            smokeTexture = content.Load<Texture2D>("Images/smoke");
            winIndicatorTexture = content.Load<Texture2D>("Images/winindicatorbackground");
            questBackground = content.Load<Texture2D>("Images/questbackground");
            borderTexture = content.Load<Texture2D>("Images/border");
            clockBackground = content.Load<Texture2D>("Images/clockbackground");
            smallTitleTexture = content.Load<Texture2D>("Images/UI/smalltitle");
            // The three labels line up with the first three attack orbs below: reversed, no cycle
            // and difficulty up.
            attackLabelTextures = new Texture2D[3];
            attackLabelTextures[0] = content.Load<Texture2D>("Images/reversed");
            attackLabelTextures[1] = content.Load<Texture2D>("Images/nocycle");
            attackLabelTextures[2] = content.Load<Texture2D>("Images/difficultyup");

            // Four orbs; index 3, extra rows, has no matching entry in attackLabelTextures.
            attackOrbTextures = new Texture2D[4];
            attackOrbTextures[0] = content.Load<Texture2D>("Images/reverseAttackOrb");
            attackOrbTextures[1] = content.Load<Texture2D>("Images/noCycleAttackOrb");
            attackOrbTextures[2] = content.Load<Texture2D>("Images/difficultyUpAttackOrb");
            attackOrbTextures[3] = content.Load<Texture2D>("Images/extraRowsAttackOrb");

            particleTexture = content.Load<Texture2D>("Images/particle");
            // Indexed by round number minus one, from round1 at 0 through round3 at 2.
            roundLabelTextures = new Texture2D[3];
            roundLabelTextures[0] = content.Load<Texture2D>("Images/round1");
            roundLabelTextures[1] = content.Load<Texture2D>("Images/round2");
            roundLabelTextures[2] = content.Load<Texture2D>("Images/round3");
            computerGamerPic = content.Load<Texture2D>("Images/computerPicSmall");
            // The big computer picture, which ComputerBattleMenuScreen.Draw shows beside the
            // challenge message.
            computerTexture = content.Load<Texture2D>("Images/computerPicBig");
            nagScreenTexture = content.Load<Texture2D>("Images/UI/nagscreen");
            trialModeTexture = content.Load<Texture2D>("Images/UI/trialmode");

            // Set only after every load above has returned, so a true value means every field has
            // been assigned.
            loadComplete = true;
        }

        /// <summary>
        /// Poll this before using any getter, because the fields it guards are written on the
        /// loader thread.
        /// </summary>
        public static bool LoadComplete
        {
            get { return loadComplete; }
        }

        /// <summary>
        /// Returns the live seven-slot array, indexed as in LoadTextures: 0 is the empty cell and 1
        /// to 6 are the fruits.
        /// </summary>
        public static Texture2D[] FruitTextures
        {
            get { return fruitTextures; }
        }

        public static Texture2D NextBackgroundTexture
        {
            get { return nextBackground; }
        }

        public static Texture2D SelectedColumnBackgroundTexture
        {
            get { return selectedColumnBackground; }
        }

        /// <summary>
        /// Backed by wonTexture, which is loaded from "Images/win".
        /// </summary>
        public static Texture2D WinTexture
        {
            get { return wonTexture; }
        }

        public static Texture2D LoseTexture
        {
            get { return loseTexture; }
        }

        public static Texture2D ScoreBackgroundTexture
        {
            get { return scoreBackground; }
        }

        public static Texture2D LevelBackgroundTexture
        {
            get { return levelBackground; }
        }

        public static Texture2D TimeBackgroundTexture
        {
            get { return timeBackground; }
        }

        public static Texture2D BackgroundTexture
        {
            get { return backgroundTexture; }
        }

        public static Texture2D ExplosionTexture
        {
            get { return explosionTexture; }
        }

        /// <summary>
        /// The same three-slot array created with the class, so the array itself is never null,
        /// only its slots before loading.
        /// </summary>
        public static Texture2D[] ComboOverlayTextures
        {
            get { return comboOverlayTextures; }
        }

        public static Texture2D LightningTexture
        {
            get { return lightningTexture; }
        }

        public static Texture2D GridBackgroundTexture
        {
            get { return gridBackgroundTexture; }
        }

        public static Texture2D HiScoreBackgroundTexture
        {
            get { return hiScoreBackground; }
        }

        public static Texture2D CeilingTexture
        {
            get { return ceilingTexture; }
        }

        public static Texture2D SmokeTexture
        {
            get { return smokeTexture; }
        }

        public static Texture2D WinIndicatorTexture
        {
            get { return winIndicatorTexture; }
        }

        public static Texture2D QuestBackgroundTexture
        {
            get { return questBackground; }
        }

        public static Texture2D BorderTexture
        {
            get { return borderTexture; }
        }

        public static Texture2D ClockBackgroundTexture
        {
            get { return clockBackground; }
        }

        public static Texture2D SmallTitleTexture
        {
            get { return smallTitleTexture; }
        }

        /// <summary>
        /// Null until LoadTextures creates it, unlike FruitTextures and ComboOverlayTextures.
        /// </summary>
        public static Texture2D[] AttackLabelTextures
        {
            get { return attackLabelTextures; }
        }

        /// <summary>
        /// Holds four orbs against three labels, so an index valid here may be out of range for
        /// AttackLabelTextures.
        /// </summary>
        public static Texture2D[] AttackOrbTextures
        {
            get { return attackOrbTextures; }
        }

        public static Texture2D ParticleTexture
        {
            get { return particleTexture; }
        }

        public static Texture2D[] RoundLabelTextures
        {
            get { return roundLabelTextures; }
        }

        /// <summary>
        /// The small computer picture, loaded from "Images/computerPicSmall".
        /// </summary>
        public static Texture2D ComputerGamerPic
        {
            get { return computerGamerPic; }
        }

        /// <summary>
        /// Drawn by ComputerBattleMenuScreen.Draw at position (128, 300).
        /// </summary>
        public static Texture2D ComputerTexture
        {
            get { return computerTexture; }
        }

        public static Texture2D TitleTexture
        {
            get { return titleTexture; }
        }

        /// <summary>
        /// Slot 0 is null even after loading; only slots 1 to 4 hold textures.
        /// </summary>
        public static Texture2D[] BigFruitTextures
        {
            get { return bigFruitTextures; }
        }

        /// <summary>
        /// Three pages, null until loading creates the array.
        /// </summary>
        public static Texture2D[] InstructionTextures
        {
            get { return instructionTextures; }
        }

        public static Texture2D MenuCursorTexture
        {
            get { return menuCursorTexture; }
        }

        public static Texture2D GradientTexture
        {
            get { return gradientTexture; }
        }

        /// <summary>
        /// Backed by statsBackground, which is loaded from "Images/playerstatsbackground".
        /// </summary>
        public static Texture2D StatsBackgroundTexture
        {
            get { return statsBackground; }
        }

        public static Texture2D LockedTexture
        {
            get { return lockedTexture; }
        }

        public static Texture2D CompletedTexture
        {
            get { return completedTexture; }
        }

        public static Texture2D NagScreenTexture
        {
            get { return nagScreenTexture; }
        }

        /// <summary>
        /// Loaded early, with the UI images at the start of LoadTextures.
        /// </summary>
        public static Texture2D ControlsTexture
        {
            get { return controlsTexture; }
        }

        /// <summary>
        /// Loaded last of all, just before loadComplete is set.
        /// </summary>
        public static Texture2D TrialModeTexture
        {
            get { return trialModeTexture; }
        }
    }
}
