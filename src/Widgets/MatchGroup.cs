/*
 * Behaves as a plain RadioGroup, and its constructor adds nothing.
 */
using oMaE.Widgets;
using Microsoft.Xna.Framework;

namespace oMaE.Widgets
{    
    class MatchGroup : RadioGroup
    {
        public MatchGroup()
        {

        }
    }
}
