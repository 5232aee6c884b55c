/*
 * Shows an image between two radio buttons from a shared group, each placed 30 pixels outside the
 * image's left or right edge at its vertical centre, with From and To holding one string each.
 */
using Microsoft.Xna.Framework;
using oMaE.Widgets;

namespace oMaE.Widgets
{
    public class MatchImage : GameObject
    {
        private Image2D image;
        public RadioButton Left;
        public RadioButton Right;
        public string[] From;
        public string[] To;

        public MatchImage(RadioGroup group, Image2D image, string From, string To)
            : base()
        {
            this.image = image;
            Left = group.addRadioButton(new Vector2(image.Location.Left - 30, (float)image.Location.Center.Y), "", TextLocation.RIGHT);
            Right = group.addRadioButton(new Vector2(image.Location.Right + 30, (float)image.Location.Center.Y), "", TextLocation.RIGHT);
            this.From = new string[] { From };
            this.To = new string[] { To };
        }

        public override void Initialize()
        {
            // The image is added as a child before base.Initialize runs.
            children.Add(image);
            base.Initialize();
        }
    }
}
