using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// A vertical run of fruit, top to bottom, that falls in pixels per update. The player's column
    /// sits for a short landing time once it lands, then reports ReadyForRemoval.
    /// </summary>
    public class Column : ICloneable
    {
        // updates a landed column waits before it is locked into the grid
        private const int LandingTime = 20;

        private FruitTypes[] fruits;
        private Vector2 position;
        private Vector2 velocity;
        private Vector2 acceleration;
        private bool sitting;
        private int sitTime;
        private bool readyForRemoval;
        private ColumnCollisionType collisionType;

        public Column(FruitTypes[] fruits)
        {
            this.fruits = fruits;
        }

        public void Update(GameTime gameTime)
        {
            if (sitting)
            {
                if (++sitTime >= LandingTime)
                    readyForRemoval = true;
                return;
            }

            velocity += acceleration;
            position += velocity;
        }

        /// <summary>
        /// The top fruit goes to the bottom and the others move up one.
        /// </summary>
        public void Cycle()
        {
            FruitTypes top = fruits[0];
            for (int i = 0; i < fruits.Length - 1; i++)
                fruits[i] = fruits[i + 1];
            fruits[fruits.Length - 1] = top;
        }

        public object Clone()
        {
            Column column = (Column)MemberwiseClone();
            column.fruits = (FruitTypes[])fruits.Clone();
            return column;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, position.X, position.Y);
        }

        public void Draw(SpriteBatch spriteBatch, float x, float y)
        {
            for (int i = 0; i < fruits.Length; i++)
            {
                spriteBatch.Draw(Textures.FruitTextures[(int)fruits[i]],
                    new Vector2(x, y + i * FruitGrid.FruitHeight), Color.White);
            }
        }

        public FruitTypes[] Fruits
        {
            get { return fruits; }
        }

        public int Size
        {
            get { return fruits.Length; }
        }

        public bool HasTwoIdenticalFruit
        {
            get { return fruits[0] == fruits[1] || fruits[1] == fruits[2] || fruits[0] == fruits[2]; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public Vector2 Acceleration
        {
            get { return acceleration; }
            set { acceleration = value; }
        }

        /// <summary>
        /// Pixel y of the column's bottom edge.
        /// </summary>
        public float BottomY
        {
            get { return position.Y + Size * FruitGrid.FruitHeight; }
        }

        public bool Sitting
        {
            get { return sitting; }
            set { sitting = value; sitTime = 0; }
        }

        public bool ReadyForRemoval
        {
            get { return readyForRemoval; }
            set { readyForRemoval = value; }
        }

        public ColumnCollisionType CollisionType
        {
            get { return collisionType; }
            set { collisionType = value; }
        }
    }
}
