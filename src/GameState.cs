/*
 * Keeps one frame of input history so the game can tell held input from new presses. Update moves
 * the current keyboard and mouse states into the last slots, stores the new states and the frame's
 * GameTime, and empties both handled sets. Down reads only the current state, while Pressed fires
 * only on the frame a key or button goes from up to down, unless handle has claimed it this frame.
 * The getters return whatever Update last stored, so before the first Update the GameTime is null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input; 

using System.Collections.Generic;


namespace oMaE
{
    public enum MouseButton { LEFT, CENTER, RIGHT }

    public class GameState
    {
		/// <summary>
		/// Keys and buttons whose press has been claimed this frame; only presence is checked and
		/// the bool value is never read.
		/// </summary>
		private Dictionary<Keys, bool> handledPress = new Dictionary<Keys, bool>();
		private Dictionary<MouseButton, bool> handledClick = new Dictionary<MouseButton, bool>();

        private GameTime gt;
        //Current and last keyboard states
        private KeyboardState
            kc,
            ko;
        //Current and last mouse states
        private MouseState
            mc,
            mo;

        public GameTime CurrentGameTime { get { return gt; } }
        public KeyboardState CurrentKeyboardState { get { return kc; } }
        public KeyboardState LastKeyboardState { get { return ko; } }
        public MouseState CurrentMouseState { get { return mc; } }
        public MouseState LastMouseState { get { return mo; } }
        public Vector2 MousePos { get { return new Vector2(CurrentMouseState.X, CurrentMouseState.Y); } }
        public Point MousePoint { get { return new Point(CurrentMouseState.X, CurrentMouseState.Y); } }
        /// <summary>
        /// Reads the Milliseconds component of the elapsed TimeSpan (0 to 999), not the total, so a
        /// 1.5 second frame yields 500.
        /// </summary>
        public int EllapsedMilliseconds { get { return CurrentGameTime.ElapsedGameTime.Milliseconds; } }

        public bool Down(Keys key) { return CurrentKeyboardState.IsKeyDown(key); }
        public bool Down(MouseButton button) {
            switch (button) {
                case MouseButton.LEFT: return CurrentMouseState.LeftButton == ButtonState.Pressed;
                case MouseButton.CENTER: return CurrentMouseState.MiddleButton == ButtonState.Pressed;
                case MouseButton.RIGHT: return CurrentMouseState.RightButton == ButtonState.Pressed;
                default: return false;
            }
        }
		
        /// <summary>
        /// Example: a key that was up last frame and is down now gives true once; on the next frame
        /// both states are down, so it gives false while the key stays held.
        /// </summary>
        public bool Pressed(Keys key){ return !handledPress.ContainsKey(key) && (CurrentKeyboardState.IsKeyDown(key) && !LastKeyboardState.IsKeyDown(key)); }
        public bool Pressed(MouseButton button)
        {
			if (handledClick.ContainsKey(button)) return false;
            switch (button)
			{
                case MouseButton.LEFT: return CurrentMouseState.LeftButton == ButtonState.Pressed && LastMouseState.LeftButton == ButtonState.Released;
                case MouseButton.CENTER: return CurrentMouseState.MiddleButton == ButtonState.Pressed && LastMouseState.MiddleButton == ButtonState.Released;
                case MouseButton.RIGHT: return CurrentMouseState.RightButton == ButtonState.Pressed && LastMouseState.RightButton == ButtonState.Released;
            }
            return false;
        }
		
		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each key or button can be handled at most
		/// once between Updates.
		/// </summary>
		public void handle(Keys key) { handledPress.Add(key, true); }
		public void handle(MouseButton button) { handledClick.Add(button, true); }
        public void Update(GameTime gametime, KeyboardState keyboard, MouseState mouse)
        {
            gt = gametime;
            ko = kc;
            mo = mc;
            kc = keyboard;
            mc = mouse;
			handledClick.Clear(); handledPress.Clear();
        }
    }
}
