/*
 * A draggable slider over a fixed array of options, drawn as a rotated track with a square handle.
 * The value is clamped to 0 to 1 and snapped to the option steps. Index and Selected map it to an
 * option, and every setting of the value notifies the listeners. A drag starts only on a fresh
 * press inside the track and then follows the mouse until release.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace oMaE.Widgets
{
    public interface ISliderListener<O>
    {
        void SliderUpdated(Slider<O> slider);
    }

    public class Slider<O> : GameObject
    {
        private List<ISliderListener<O>> listeners = new List<ISliderListener<O>>();

        public Vector2 Location;
        public Vector2 Scale;
        public float Orientation;
        public O[] Options;

        private float slide;
        public Vector2 SlideLocation;

        public float Slide
        {
            get { return slide; }
            set { setSlideLocation(value); }
        }

        public int Index
        {
            // Example with 5 options: a slide of .5 gives index 2. Slide is already snapped, so
            // this rounding recovers the step.
            get { return (int)Math.Round(slide * (Options.Length - 1)); }
        }

        public O Selected
        {
            get { return Options[Index]; }
        }

        public Slider(Vector2 Location, Vector2 Scale, float Orientation, O[] Options, float slide = 0)
        {
            this.Location = Location;
            this.Scale = Scale;
            this.Orientation = Orientation;
            // Options is set first, so the starting value is snapped and stored; listeners fire
            // before any are added.
            this.Options = Options;
            Slide = slide;

        }

        private void setSlideLocation(float slide)
        {
            slide = Math.Max(0, Math.Min(1, slide));
            if (Options != null)
            {
                slide *= (Options.Length - 1);
                // Math.Round rounds halves to even. With 5 options, .6 gives 2.4 and .625 gives
                // 2.5, and both snap to step 2, a slide of .5.
                this.slide = (float)((Math.Round(slide)) / (Options.Length - 1));
            }
            // The Scale.Y square handle is moved back half its width so it centres on the value,
            // then rotated with the track and offset by Location.
            SlideLocation = Vector2.Transform(new Vector2((float)(this.slide * Scale.X - .5 * Scale.Y), 0), Matrix.CreateRotationZ(Orientation)) + Location;
            foreach (ISliderListener<O> listener in listeners)
                listener.SliderUpdated(this);
        }

        public override void Update(GameState gameState)
        {
            if (gameState.CurrentMouseState.LeftButton == ButtonState.Released)
            {
                // Updated is true only on the frame a drag ends.
                Updated = Active;
                Active = false;
                base.Update(gameState);
                return;
            }
            // Rotating the mouse into the track's frame makes X / Scale.X the fraction along the
            // track and Y the distance across it.
            Vector2 relMouse = Vector2.Transform(gameState.MousePos - Location, Matrix.CreateRotationZ(-Orientation));
            float rel = relMouse.X / Scale.X;
            if (0 <= rel && rel <= 1 &&
                0 <= relMouse.Y && relMouse.Y <= Scale.Y &&
                gameState.LastMouseState.LeftButton == ButtonState.Released)
            {
                Updated = !Active;
                Active = true;
            }
            // During a drag the mouse may leave the track, and the value is clamped to the ends.
            if (Active) setSlideLocation(rel);
            base.Update(gameState);
        }

        public override void Draw(Screen2D screen)
        {
            screen.FillRectangle(Location, Color.LightGray, Orientation, Vector2.Zero, Scale);
            screen.FillRectangle(SlideLocation, Color.Gray, Orientation, Vector2.Zero, new Vector2(Scale.Y));
            base.Draw(screen);
        }

        public Slider<O> addListener(ISliderListener<O> listener)
        {
            listeners.Add(listener);
            return this;
        }
    }
}
