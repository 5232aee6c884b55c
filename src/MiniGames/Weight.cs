using Microsoft.Xna.Framework;

namespace oMaE.MiniGames
{
    /// <summary>
    /// Something a weight can hang from: a peg of the balance or another weight.
    /// </summary>
    public interface IConnectable
    {
        Vector2 Location { get; set; }
        void Connect(Weight w);
        void Disconnect();
        bool CanConnect(Vector2 loc);
    }

    /// <summary>
    /// A weight of the balance puzzle. Location is the point it hangs from; the weights below it
    /// hang from its bottom and move with it. Only loose weights can be picked up with the mouse.
    /// </summary>
    public class Weight : GameObject, IConnectable
    {
        private static readonly Vector2 size = new Vector2(30, 30);

        private Balance game;
        private bool loose;
        private Vector2 location;
        private Vector2 grab;

        public int Worth;
        public IConnectable ConnectTop;
        public Weight ConnectBottom;

        public Vector2 Location
        {
            get { return location; }
            set
            {
                Vector2 move = value - location;
                location = value;
                if (ConnectBottom != null) ConnectBottom.Location += move;
            }
        }

        private Vector2 Bottom { get { return location + new Vector2(0, size.Y); } }

        private Rectangle Bounds
        {
            get { return new Rectangle((int)(location.X - size.X / 2), (int)location.Y, (int)size.X, (int)size.Y); }
        }

        public Weight(Balance game, bool loose, int x, int y, int worth)
        {
            this.game = game;
            this.loose = loose;
            location = new Vector2(x, y);
            Worth = worth;
        }

        public void Connect(Weight w)
        {
            ConnectBottom = w;
            w.Location = Bottom;
        }

        public void Disconnect()
        {
            ConnectBottom = null;
        }

        public bool CanConnect(Vector2 loc)
        {
            return ConnectBottom == null && (loc - Bottom).Length() < 20;
        }

        public override void Update(GameState gameState)
        {
            if (loose && gameState.Pressed(MouseButton.LEFT) && Bounds.Contains(gameState.MousePoint))
            {
                // Picked up with the weights below it, off whatever held it.
                gameState.handle(MouseButton.LEFT);
                if (ConnectTop != null) ConnectTop.Disconnect();
                ConnectTop = null;
                grab = gameState.MousePos - location;
                Active = true;
            }
            else if (Active && gameState.Down(MouseButton.LEFT))
                Location = gameState.MousePos - grab;
            else if (Active)
            {
                // Dropped: it hangs on the first free connector in reach, or stays where it is.
                Active = false;
                foreach (IConnectable c in game.connectors)
                    if (c.CanConnect(location))
                    {
                        c.Connect(this);
                        ConnectTop = c;
                        break;
                    }
            }
            base.Update(gameState);
        }

        public override void Draw(Screen2D screen)
        {
            screen.FillRectangle(Bounds, Color.DarkSlateGray);
            screen.DrawText(Worth.ToString(), new Vector2(Bounds.Center.X, Bounds.Center.Y), TextHorizontal.CENTERED, TextVertical.CENTERED, Color.White);
            base.Draw(screen);
        }
    }
}
