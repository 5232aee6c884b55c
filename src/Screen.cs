/*
 * Wraps XNA sprite drawing for 2D screens. Every call maps its coordinates through onScreen and
 * then draws in its own Begin/End batch, so callers never manage batching. Lines and outlines come
 * from stretching and rotating the shared Pixel texture, and text is placed by measuring it with
 * one of two shared fonts. LoadContent must run before any drawing, because it supplies the
 * SpriteBatch and loads the static texture and fonts.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace oMaE
{
    public enum TextHorizontal { LEFT, RIGHT, CENTERED }
    public enum TextVertical { TOP, BOTTOM, CENTERED }
    public enum FontSize { NORMAL, LARGE }

    public class Screen2D {
        /// <summary>
        /// Static and loaded only when null, so every Screen2D shares the texture and fonts loaded
        /// by the first LoadContent.
        /// </summary>
        public static Texture2D Pixel;
        public static SpriteFont Font;
        public static SpriteFont LargeFont;
        public SpriteBatch spriteBatch;
        private Microsoft.Xna.Framework.Rectangle dimensions;

        public Screen2D(int width, int height) {
            dimensions = new Microsoft.Xna.Framework.Rectangle(0, 0, width, height);
        }

        public void LoadContent(SpriteBatch spriteBatch, Microsoft.Xna.Framework.Content.ContentManager Content) {
            this.spriteBatch = spriteBatch;
            if (Pixel == null)
                Pixel = Content.Load<Texture2D>("pixel");
            if (Font == null)
                Font = Content.Load<SpriteFont>("Fonts/arial");
            if (LargeFont == null)
                LargeFont = Content.Load<SpriteFont>("Fonts/large_arial");
        }

        /// <summary>
        /// Adds the screen origin and counts negative coordinates from the right or bottom edge:
        /// with width 800, x -100 maps to 700 and x 50 stays 50.
        /// </summary>
        private Microsoft.Xna.Framework.Vector2 onScreen(Microsoft.Xna.Framework.Vector2 vec) {
            return new Microsoft.Xna.Framework.Vector2(dimensions.X + vec.X + (vec.X < 0 ? dimensions.Width : 0), dimensions.Y + vec.Y + (vec.Y < 0 ? dimensions.Height : 0));
        }

        /// <summary>
        /// Only the position is mapped; width and height pass through unchanged.
        /// </summary>
        private Microsoft.Xna.Framework.Rectangle onScreen(Microsoft.Xna.Framework.Rectangle r) {
            return new Microsoft.Xna.Framework.Rectangle(dimensions.X + r.X + (r.X < 0 ? dimensions.Width : 0),
                            dimensions.Y + r.Y + (r.Y < 0 ? dimensions.Height : 0), r.Width, r.Height);
        }

        public void Draw(Texture2D texture, Microsoft.Xna.Framework.Rectangle loc){
            Draw(texture, loc, Microsoft.Xna.Framework.Color.White);
        }

        public void Draw(Texture2D texture, Microsoft.Xna.Framework.Rectangle loc, Microsoft.Xna.Framework.Color color) {
            loc = onScreen(loc);
            spriteBatch.Begin();
            spriteBatch.Draw(texture, loc, color);
            spriteBatch.End();
        }

        public void DrawLine(Microsoft.Xna.Framework.Vector2 start, Microsoft.Xna.Framework.Vector2 end, Microsoft.Xna.Framework.Color color) {
            DrawLine(start, end, 2, color);
        }

        public void DrawLine(Microsoft.Xna.Framework.Vector2 start, Microsoft.Xna.Framework.Vector2 end, float width, Microsoft.Xna.Framework.Color color) {
            DrawLine(start, end, 1, width, color);
        }

        public void DrawLine(Microsoft.Xna.Framework.Vector2 start, Microsoft.Xna.Framework.Vector2 end, float cover, float width, Microsoft.Xna.Framework.Color color) {
            start = onScreen(start);
            end = onScreen(end);
            // Rotating about the start point (origin Vector2.Zero) puts the thickness on one side
            // of the start-to-end line rather than centring it.
            float angle = (float)Math.Atan2(end.Y - start.Y, end.X - start.X); //calc angle
            // Adding width makes the line run past its end so outline corners meet, and cover
            // scales that total. Example: (0,0) to (30,40) with width 2 and cover 1 gives length
            // 52.
            float length = cover * ((start - end).Length() + width); //calc length                      
            spriteBatch.Begin();
            // Stretches Pixel to length by width, which is a size in pixels when Pixel is one
            // pixel in size.
            spriteBatch.Draw(Pixel, start, null, color, angle, Microsoft.Xna.Framework.Vector2.Zero, new Microsoft.Xna.Framework.Vector2(length, width), SpriteEffects.None, 0);
            spriteBatch.End();
        }

        public void DrawRectangle(Microsoft.Xna.Framework.Rectangle loc, Microsoft.Xna.Framework.Color color) {
            DrawRectangle(loc, 2, color);
        }

        public void DrawRectangle(Microsoft.Xna.Framework.Rectangle loc, float width, Microsoft.Xna.Framework.Color color) {
            loc = onScreen(loc);
            DrawLine(new Microsoft.Xna.Framework.Vector2(loc.Left, loc.Top), new Microsoft.Xna.Framework.Vector2(loc.Right, loc.Top), width, color);
            DrawLine(new Microsoft.Xna.Framework.Vector2(loc.Right, loc.Top), new Microsoft.Xna.Framework.Vector2(loc.Right, loc.Bottom), width, color);
            DrawLine(new Microsoft.Xna.Framework.Vector2(loc.Right, loc.Bottom), new Microsoft.Xna.Framework.Vector2(loc.Left, loc.Bottom), width, color);
            DrawLine(new Microsoft.Xna.Framework.Vector2(loc.Left, loc.Bottom), new Microsoft.Xna.Framework.Vector2(loc.Left, loc.Top), width, color);
        }

        public void DrawRectangle(Microsoft.Xna.Framework.Vector2 topLeft, Microsoft.Xna.Framework.Vector2 bottomRight, Microsoft.Xna.Framework.Color color) {
            DrawRectangle(topLeft, bottomRight, 2, color);
        }

        public void DrawRectangle(Microsoft.Xna.Framework.Vector2 topLeft, Microsoft.Xna.Framework.Vector2 bottomRight, float width, Microsoft.Xna.Framework.Color color) {
            topLeft = onScreen(topLeft);
            bottomRight = onScreen(bottomRight);
            // Edges here go down, right, up, then left from the top-left corner.
            DrawLine(topLeft, new Microsoft.Xna.Framework.Vector2(topLeft.X, bottomRight.Y), width, color);
            DrawLine(new Microsoft.Xna.Framework.Vector2(topLeft.X, bottomRight.Y), bottomRight, width, color);
            DrawLine(bottomRight, new Microsoft.Xna.Framework.Vector2(bottomRight.X, topLeft.Y), width, color);
            DrawLine(new Microsoft.Xna.Framework.Vector2(bottomRight.X, topLeft.Y), topLeft, width, color);
        }

        public void FillRectangle(Microsoft.Xna.Framework.Rectangle loc, Microsoft.Xna.Framework.Color color) {
            loc = onScreen(loc);

            spriteBatch.Begin();
            spriteBatch.Draw(Pixel, loc, color);
            spriteBatch.End();
        }

        //Another FillRectangle but allows more options (Like rotation)
        public void FillRectangle(Microsoft.Xna.Framework.Vector2 loc, Microsoft.Xna.Framework.Color color, float rot, Microsoft.Xna.Framework.Vector2 origin, Microsoft.Xna.Framework.Vector2 scale) {
            loc = onScreen(loc);

            spriteBatch.Begin();
            // rot turns the stretched pixel about origin, which is given in the texture's own
            // units, and scale sets its size.
            spriteBatch.Draw(Pixel, loc, null, color, rot, origin, scale, SpriteEffects.None, 1);
            spriteBatch.End();
        }

        public void DrawText(string text, Microsoft.Xna.Framework.Vector2 loc, TextHorizontal hText, TextVertical vText, Microsoft.Xna.Framework.Color color) {
            DrawText(text, loc, FontSize.NORMAL, hText, vText, color);
        }

        public Microsoft.Xna.Framework.Vector2 Measure(string text, FontSize fontSize = FontSize.NORMAL) {
            // Any size other than NORMAL measures with LargeFont, the same choice DrawText makes.
            return fontSize == FontSize.NORMAL ? Font.MeasureString(text) : LargeFont.MeasureString(text);
        }

        public void DrawText(string text, Microsoft.Xna.Framework.Vector2 loc, FontSize fontSize, TextHorizontal hText, TextVertical vText, Microsoft.Xna.Framework.Color color) {
            SpriteFont f = fontSize == FontSize.NORMAL ? Font : LargeFont;
            loc = onScreen(loc);
            Microsoft.Xna.Framework.Vector2 bounds = Measure(text, fontSize);
            // LEFT and TOP keep the point as the text's top-left; CENTERED and RIGHT shift by half
            // or all of the measured size. Example: a 200-wide string centred at x 320 starts at x
            // 220.
            switch (hText) {
                case TextHorizontal.CENTERED:
                    loc.X -= bounds.X / 2;
                    break;
                case TextHorizontal.RIGHT:
                    loc.X -= bounds.X;
                    break;
            }
            switch (vText) {
                case TextVertical.CENTERED:
                    loc.Y -= bounds.Y / 2;
                    break;
                case TextVertical.BOTTOM:
                    loc.Y -= bounds.Y;
                    break;
            }
            spriteBatch.Begin();
            spriteBatch.DrawString(f, text, loc, color);
            spriteBatch.End();
        }
    }
}
