using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using oMaE.Widgets;

namespace oMaE.Widgets
{
    /// <summary>
    /// Keeps at most one radio button active at a time; buttons added through addRadioButton report
    /// their clicks back here.
    /// </summary>
    public class RadioGroup : GameObject
    {
        protected List<RadioButton> group = new List<RadioButton>();
        public RadioButton ActiveButton = null;
        public override IEnumerable<GameObject> Children { get { return group; } }

        public RadioButton addRadioButton(Vector2 location, string text = "", TextLocation textLocation = TextLocation.RIGHT)
        {
            var button = new RadioButton(location, text, textLocation, Parent: this);
            group.Add(button);
            return button;
        }
        
        /// <summary>
        /// Precondition: a button must be active, since ActiveButton is dereferenced without a null
        /// check.
        /// </summary>
        public void ClearActive()
        {
            ActiveButton.Clear();
            ActiveButton = null;
        }
        
        /// <summary>
        /// Called after the button has already toggled itself. Clicking the active button again
        /// has switched it off, so the group is left with no active button.
        /// </summary>
        public void UpdateComponent(RadioButton radioButton)
        {
            if (ActiveButton == radioButton) ActiveButton = null;
            else if (ActiveButton == null) ActiveButton = radioButton;
            else
            {
                // Clear switches the old button off and marks it updated so listeners see the
                // change.
                ActiveButton.Clear();
                ActiveButton = radioButton;
            }
        }
    }
}
