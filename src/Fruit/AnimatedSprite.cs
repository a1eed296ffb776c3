using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// This is a basic class that will animate a sprite from its class.  
    /// It uses some extra animation properties that breaks it free from the sprite class.
    /// </summary>
    public class AnimatedSprite
    {
        #region Variables
        // Texture and position variables
        Texture2D texture;
        /// <summary>
        /// Size of one frame cell in the sprite sheet, in pixels.
        /// </summary>
        int frameWidth;
        int frameHeight;

        // Time since last animation, current number of frame and other
        // useful animation information.
        int spriteTime;
        int currentFrame;
        int sequencePosition;
        int endFrame;
        int numCols, numRows, numFrames;

        // nonsequence animations vary as well
        bool looping;
        bool animationFinished;

        // This is how long the object will wait between frames of animation.
        int delay;

        // List of animation sequences
        Dictionary<string, int[]> animationSequences = new Dictionary<string, int[]>();
        string currentSequence = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// this will assume you are doing a normal animation with no sequences attached and just animate normally at
        /// a constant speed.
        /// </summary>
        public AnimatedSprite(Texture2D texture, int frameWidth, int frameHeight)
        {
            this.texture = texture;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;

            // Loops by default, with a 100 ms delay between frames.
            looping = true;
            delay = 100;

            // The whole sheet, row by row, as in the constructor below
            numCols = texture.Width / frameWidth;
            numRows = texture.Height / frameHeight;
            numFrames = numCols * numRows;
        }

        /// <summary>
        /// Constructor for the Sprite class with arguments including parameters
        /// </summary>
        public AnimatedSprite(Texture2D texture, int frameWidth, int frameHeight,
            int waitTime, bool toLoop)
        {
            this.texture = texture;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;

            // Calculate number of rows and columns
            numCols = texture.Width / frameWidth;
            // Integer division ignores partial cells at the right and bottom edges. For example, a
            // 520x256 sheet with 128x128 frames gives 4 columns, 2 rows and 8 frames.
            numRows = texture.Height / frameHeight;

            // Calculate number of frames
            numFrames = numCols * numRows;
            endFrame = numFrames;

            this.delay = waitTime;
            this.looping = toLoop;
            currentFrame = 0;
        }
       #endregion

        #region Properties
        // Check if the animation needs to either end or restart
        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }
        public bool Loop
        {
            get { return looping; }
            set { looping = value; }
        }
        public bool AnimationFinished
        {
            get { return animationFinished; }
        }
        #endregion

        /// <summary>
        /// These methods just play around with your current sequence ids.  Add a sequence, change the sequence, 
        /// and even reset
        /// </summary>
        #region Methods
        public void AddSequence(string name, int[] frames)
        {
            // Dictionary.Add throws on a duplicate name. The first sequence added becomes the
            // current one.
            animationSequences.Add(name, frames);
            ResetAnimation();
            if (animationSequences.Count == 1)
                currentSequence = name;

        }
        public void ChangeSequence(string newSeq)
        {
            // Unknown sequence names are ignored and leave the current animation unchanged.
            if (animationSequences.ContainsKey(newSeq))
            {
                currentSequence = newSeq; 
                currentFrame = animationSequences[currentSequence][0];
                ResetAnimation();
            }
           

        }
        public void ResetAnimation()
        {

            animationFinished = false;
            sequencePosition = 0;
        }

        /// <summary>
        /// This method decides on your current sequence and determines the animation increment based on the delay set.
        /// <param name="gameTime"> the game time</param>
        /// </summary>
        public void Update(GameTime gameTime)
        {
            spriteTime += gameTime.ElapsedGameTime.Milliseconds;

            // Check if there are any animation sequences - if so, have the sprite play them
            // If not, try just going through them without a sequence - simple animation
            if (animationSequences.Count > 0)
            {
                // endFrame holds the last index of the current sequence.
                endFrame = animationSequences[currentSequence].Length - 1;
            }
            else
            {
                // With no sequences added, the first update builds one covering frames 0 to
                // numFrames - 1 in sheet order and switches to it. Every later update then takes
                // the branch above.
                endFrame = numFrames - 1;
                int[] frameOrder = new int[numFrames];
                for (int i = 0; i < numFrames; i++)
                    frameOrder[i] = i;
                animationSequences.Add("DFLTSEQNOTSPEC", frameOrder);
                ChangeSequence("DFLTSEQNOTSPEC");
            }
            // At most one frame advances per update, and the timer restarts from 0. With a 100 ms
            // delay and 130 ms elapsed, one frame advances and the extra 30 ms is dropped.
            if (spriteTime >= delay)
            {
                // Change frames
                sequencePosition++;

                if (sequencePosition > endFrame)
                {
                    if (looping)
                    {
                        // Put the most recent frame as the first frame
                        if (animationSequences.Count > 0)
                        {
                            sequencePosition = 0;
                        }
                        else
                        {
                            currentFrame = 0;
                        }
                    }
                    else
                    {
                        // Keep the sprite on the last frame
                        sequencePosition = animationSequences[currentSequence].Length - 1;
                        animationFinished = true;
                    }
                }
                // The sequence maps a position to a frame index in the sheet.
                currentFrame = animationSequences[currentSequence][sequencePosition];
                // Reset the time
                spriteTime = 0;
            }
        }

        /// <summary>
        /// This will draw the object on to the screen.
        /// <param name="spriteBatch"> the spritebatch to draw too</param>
        /// <param name="position"> the location of the source rectangle for the object</param>
        /// <param name="color"> the color to be tinting the object. use Color.White for normal</param>
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            // Calculate the X and Y coordinates of the row and column in the spritesheet
            int yValue = currentFrame / numCols;
            // Frames are numbered row by row. With 4 columns, frame 5 is row 1, column 1, so its
            // source is (frameWidth, frameHeight).
            int xValue = currentFrame % numCols;
            // Calculate the source rectangle (part of the spritesheet to draw from)
            int xPosition = xValue * frameWidth;
            int yPosition = yValue * frameHeight;
            Rectangle sourceRect = new Rectangle(xPosition, yPosition, frameWidth, frameHeight);
     
            // Draw the sprite!
            spriteBatch.Draw(texture, position, sourceRect, color);
        }
        #endregion
    }
}
