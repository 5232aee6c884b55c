/*
 * Holds the fixed list of minigames and hands them out in turn. The list replaces the inherited
 * children, so the tree walks reach the minigames through Children.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

using oMaE.Overworld.Objects;

namespace oMaE
{
    public class MinigameFactory : GameObject
    {
        public override IEnumerable<GameObject> Children { get { return minigames; } }
        List<MiniGames.MiniGame> minigames = new List<MiniGames.MiniGame>();
        int next = 0;

        public MinigameFactory() { }

        public override void Initialize()
        {
            minigames.Add(new MiniGames.Match(3));
            minigames.Add(new MiniGames.Balance(0));
            minigames.Add(new MiniGames.Match(0));
            minigames.Add(new MiniGames.Balance(1));
            minigames.Add(new MiniGames.Match(25));
            minigames.Add(new MiniGames.Balance(2));
            minigames.Add(new MiniGames.Balance(3));
            minigames.Add(new MiniGames.Match(1038));
            minigames.Add(new MiniGames.Balance(4));
            minigames.Add(new MiniGames.Match(19));
            minigames.Add(new MiniGames.Balance(5));
            minigames.Add(new MiniGames.FractionalTraffic(2,5,1,4));
            minigames.Add(new MiniGames.FractionalTraffic(1,7,1,3));
            minigames.Add(new MiniGames.FractionalTraffic(5,7,3,4));
            minigames.Add(new MiniGames.FractionalTraffic(5,7,1,3));
            minigames.Add(new MiniGames.FractionalTraffic(1, 6, 1, 5));
            minigames.Add(new MiniGames.FractionalTraffic(3, 5, 10, 17));
            // They are hidden here, before InitializeAll goes on to initialize them, so none shows
            // until the driver opens one.
            foreach (GameObject child in Children)
                child.Visible = false;
            base.Initialize();
        }

        /// <summary>
        /// Round robin over the 17 entries: indexes 0 to 16 in order, and the 18th call wraps back
        /// to index 0. Initialize must have filled the list first.
        /// </summary>
        public MiniGames.MiniGame getMiniGame()
        {
            if (next >= minigames.Count)
                next = 0;
            return minigames[next++];
        }
    }
}
