/*
 * Shows a looping series of credit cards, one at a time, centered on screen while menu music
 * plays, and goes back to the main menu when the player presses select or cancel. The constructor
 * builds the list of CreditEntry objects. Update moves a small state machine (Blank, FadingIn,
 * Reading, FadingOut) forward using game time added up across frames, and Draw renders the current
 * entry whenever the state is not Blank. Each entry has an optional title and a list of lines, and
 * it stays on screen longer the more lines it has, unless a duration is given explicitly. After
 * the last entry the index wraps back to zero, so the sequence repeats until the player leaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    public class CreditsScreen : GameScreen
    {
        /// <summary>
        /// One credit card: an optional title, a list of body lines, and how long the card stays in
        /// the Reading state.
        /// </summary>
        class CreditEntry
        {
            /// <summary>
            /// Used with Title and AddLine to build up an entry; the duration stays zero until the
            /// first AddLine call sets it.
            /// </summary>
            public CreditEntry() { }

            public CreditEntry(string line1)
            {
                lines.Add(line1);
                SetDuration();
            }

            /// <summary>
            /// The given duration replaces the per-line rule, but a later AddLine call would
            /// recompute it and overwrite this value.
            /// </summary>
            public CreditEntry(string line1, TimeSpan duration)
            {
                lines.Add(line1);
                this.duration = duration;
            }

            /// <summary>
            /// The title does not count toward LineCount, so a title with one line still reads for
            /// 3 seconds.
            /// </summary>
            public CreditEntry(String title, String line1)
            {
                this.title = title;
                lines.Add(line1);
                SetDuration();
            }

            /// <summary>
            /// Three seconds per body line, so an entry with three lines reads for 9 seconds.
            /// </summary>
            void SetDuration()
            {
                duration = TimeSpan.FromSeconds(LineCount * 3.0);
            }

            /// <summary>
            /// Measures the title and every line, then stacks them vertically as a block centered
            /// in the viewport. The transitionTime argument is not read.
            /// </summary>
            public void Draw(SpriteBatch spriteBatch, float transitionTime)
            {
                // Calculate the exact line height
                float height = 0;
                int numLines = 0;

                if (!String.IsNullOrEmpty(title))
                {
                    height += Fonts.MenuFont.MeasureString(title).Y;
                    numLines++;
                }

                for (int i = 0; i < lines.Count; ++i)
                {
                    height += Fonts.MenuFont.MeasureString(lines[i]).Y;
                    numLines++;
                }

                // Determine where to center
                float x = FruitGame.Device.Viewport.Width / 2;
                // Top of the block, chosen so the block sits midway vertically; with a 720-pixel
                // viewport and 120 pixels of text, y is 300.
                float y = (FruitGame.Device.Viewport.Height - height) / 2;

                Vector2 position = new Vector2(x, y);

                // Every line moves down by the average measured height, so the spacing is even
                // even when lines measure differently. DrawCenteredText centers each line on its
                // point rather than starting it there.
                float lineSize = height/numLines;

                // Draw the title line, where there is one, as it was measured
                if (!String.IsNullOrEmpty(title))
                {
                    Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, title, position, Color.Goldenrod);
                    position.Y += lineSize;
                }

                // Draw the entry lines
                for (int i = 0; i < lines.Count; ++i)
                {
                    Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, lines[i], position, Color.White);
                    position.Y += lineSize;
                }
            }

            /// <summary>
            /// Each added line recomputes the duration from the new line count, replacing any
            /// duration set earlier.
            /// </summary>
            public void AddLine(String line)
            {
                lines.Add(line);
                SetDuration();
            }

            public String Title
            {
                get { return title; }
                set 
                { 
                    title = value; 
                }
            }

            public int LineCount  { get { return lines.Count; } }
            public TimeSpan Duration { get { return duration; } }

            string title;
            TimeSpan duration;
            List<String> lines = new List<string>();
        }

        enum CreditEntryState
        {
            FadingIn,
            Reading,
            FadingOut,
            Blank
        }

        /// <summary>
        /// Entries are shown in list order, and the order wraps around after the last one.
        /// </summary>
        List<CreditEntry> entries = new List<CreditEntry>();

        /// <summary>
        /// Time since the timer was last reset. It resets on entering FadingIn and FadingOut only,
        /// so the Reading check also includes the single FadingIn frame, and the Blank gap is
        /// measured from the start of FadingOut.
        /// </summary>
        TimeSpan transitionTime = TimeSpan.Zero;
        /// <summary>
        /// Starts at -1 so that the first move out of Blank shows entry 0.
        /// </summary>
        int currentEntry = -1;
        /// <summary>
        /// Starting in Blank gives a half-second pause before the first entry appears.
        /// </summary>
        CreditEntryState state = CreditEntryState.Blank;

        public CreditsScreen()
        {
            entries.Add(new CreditEntry("Fruit Attack"));
            entries.Add(new CreditEntry("A game by Alex Morgan", TimeSpan.FromSeconds(5)));
            entries.Add(new CreditEntry("Additional Graphic Art", "Jordan Reed"));
            // Multi-line entries are built with the empty constructor so that each AddLine call
            // recomputes the reading time; three lines give 9 seconds.
            CreditEntry musicCredit = new CreditEntry();
            musicCredit.Title = "Music";
            musicCredit.AddLine("Licensed via Shockwave-Sound.com:");
            musicCredit.AddLine("\"Fired Up\" - by Sam Carter & Pat Lee");
            musicCredit.AddLine("\"The Puzzler\" - by Chris D. Hale");
            entries.Add(musicCredit);
            CreditEntry panasonicCredit = new CreditEntry();
            panasonicCredit.Title = "Music";
            panasonicCredit.AddLine("Licensed via Premiumbeat.com:");
            panasonicCredit.AddLine("\"Midsummer Light Stream\" - by Robin Hart");
            entries.Add(panasonicCredit);
            CreditEntry specialThanks = new CreditEntry();
            specialThanks.Title = "Special Thanks";
            specialThanks.AddLine("Casey Morgan");
            specialThanks.AddLine("Drew Palmer");
            entries.Add(specialThanks);

            // The music is pushed as soon as the screen is constructed, not when it first updates.
            AudioManager.PushMusic(AudioCues.MarathonMusic);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            transitionTime += gameTime.ElapsedGameTime;

            switch (state)
            {
                // Waits half a second between entries, counted from the moment FadingOut began.
                case CreditEntryState.Blank:
                    if (transitionTime >= TimeSpan.FromSeconds(0.5))
                    {
                        state = CreditEntryState.FadingIn;

                        ++currentEntry;
                        // Wraps back to the first entry, so the credits loop until the player
                        // leaves.
                        if (currentEntry >= entries.Count)
                        {
                            currentEntry = 0;
                        }

                        transitionTime = TimeSpan.Zero;
                    }
                    break;
                // FadingIn and FadingOut each last exactly one update; the state switches on the
                // next call without resetting the timer.
                case CreditEntryState.FadingIn:
                    state = CreditEntryState.Reading;
                    break;
                case CreditEntryState.Reading:
                    // Reading ends once the timer reaches this entry's Duration, for example 5
                    // seconds for an entry given an explicit time.
                    if (transitionTime >= entries[currentEntry].Duration)
                    {
                        state = CreditEntryState.FadingOut;
                        transitionTime = TimeSpan.Zero;
                    }
                    break;
                case CreditEntryState.FadingOut:
                    state = CreditEntryState.Blank;
                    break;
            }
        }

        /// <summary>
        /// Either menu button leaves the credits by loading the background, the main menu and the
        /// information screen through the loading screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect || input.MenuCancel)
            {
                AudioManager.PlayCue(AudioCues.MenuSelect);
                LoadingScreen.Load(this.ScreenManager, false,
                                    new BackgroundScreen(), new MainMenuScreen(), new InformationScreen(false));
            }
        }

        /// <summary>
        /// Nothing is drawn while Blank. This also covers the first half second, while currentEntry
        /// is still -1 and could not be used as an index.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            this.ScreenManager.SpriteBatch.Begin();
            if (state != CreditEntryState.Blank)
            {
                entries[currentEntry].Draw(this.ScreenManager.SpriteBatch, 0f);
            }
            this.ScreenManager.SpriteBatch.End();
        }
    }
}
