/*
 * Lays out a row of controller button hints along the bottom of the screen, each a button glyph
 * followed by a label. RegisterUIElement measures each hint and adds its width plus the gap to a
 * running total. DrawUIElements starts at 1150 minus that total, so the row ends near x 1150.
 * ClearUIElements must run before a screen registers a new set, since widths otherwise keep
 * accumulating.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    public class ControllerUIHelper
    {
        private const int Gap = 10;
        /// <summary>
        /// Sum of Size.X + Gap over every registered element, visible or not.
        /// </summary>
        private float totalWidth;
        private List<ControllerUIElement> elements = new List<ControllerUIElement>();

        public void ClearUIElements()
        {
            elements.Clear();
            totalWidth = 0;
        }

        public void RegisterUIElement(string text, Buttons button)
        {
            ControllerUIElement element = new ControllerUIElement();
            element.Text = text;
            element.Button = button;

            string buttonText = this.TranslateButtonToString(button);
            // Sizes are measured at scale 1; an unmapped button yields an empty string and so adds
            // no button width.
            element.ButtonSize = Fonts.ControllerFont.MeasureString(buttonText);
            element.TextSize = Fonts.MenuFont.MeasureString(text);
            element.Size = new Vector2(element.ButtonSize.X + element.TextSize.X, element.ButtonSize.Y + element.TextSize.Y);

            // Example: hints 100 and 80 wide give 100 + 10 + 80 + 10 = 200, so drawing starts at x
            // 950.
            totalWidth += element.Size.X + Gap;

            elements.Add(element);
        }

        public void AddBackUIElement()
        {
            RegisterUIElement("Back", Buttons.B);
        }

        public void AddSelectUIElement()
        {
            RegisterUIElement("Select", Buttons.A);
        }

        public void DrawUIElements(SpriteBatch spriteBatch)
        {
            // Hidden elements still count in totalWidth but are skipped below, so hiding one
            // leaves its space empty at the right end rather than re-aligning the row. Each drawn
            // element advances ButtonSize.X + 2 + TextSize.X + Gap, which is 2 more than its share
            // of totalWidth.
            float xLocation = 1150 - totalWidth;
            for (int i = 0; i < elements.Count; i++)
            {
                ControllerUIElement element = elements[i];
                if (element.Visible)
                {
                    string buttonString = TranslateButtonToString(element.Button);
                    // The glyph is drawn 36 pixels right of the slot at 0.4 scale, while the
                    // advance after it uses the unscaled measured width.
                    spriteBatch.DrawString(Fonts.ControllerFont, buttonString, new Vector2(xLocation + 36, 600), Color.White, 0.0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0.0f);
                    xLocation += element.ButtonSize.X + 2;
                    spriteBatch.DrawString(Fonts.MenuFont, element.Text, new Vector2(xLocation, 620), Color.White, 0.0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.0f);
                    xLocation += element.TextSize.X + Gap;
                }
            }
        }

        /// <summary>
        /// Maps each supported button to the one-character string drawn with ControllerFont; any
        /// other button maps to an empty string.
        /// </summary>
        private string TranslateButtonToString(Buttons button)
        {
            switch (button)
            {
                case Buttons.LeftStick:
                    return " ";

                case Buttons.A:
                    return "'";

                case Buttons.B:
                    return ")";

                case Buttons.X:
                    return "&";

                case Buttons.Y:
                    return "(";

                case Buttons.RightShoulder:
                    return "*";

                case Buttons.RightTrigger:
                    return "+";

                case Buttons.LeftTrigger:
                    return ",";

                case Buttons.LeftShoulder:
                    return "-";

                case Buttons.Start:
                    return "%";

                case Buttons.Back:
                    return "#";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Gives callers a registered element, for example to change its Visible flag; indexes
        /// follow registration order.
        /// </summary>
        public ControllerUIElement this[int index]
        {
            get { return elements[index]; }
        }

        public class ControllerUIElement
        {
            public string Text;
            public Buttons Button;
            public bool Visible = true;
            public Vector2 Size;
            public Vector2 ButtonSize;
            public Vector2 TextSize;
        }
    }
}
