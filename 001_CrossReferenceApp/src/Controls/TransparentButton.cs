/*
 * Builds a small button hierarchy. ButtonBase adds SendClick, which runs the bound command and
 * raises its own Clicked event. TransparentButton adds settable properties for a pressed color, an
 * uppercase toggle and the color beneath the button, and it rejects any background change after
 * construction. NormalButton only presets the pressed color. Each property setter raises
 * PropertyChanged only when the new value differs from the stored one.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;

namespace CrossReferenceApp.Controls
{
    /// <summary>
    /// Implemening transper button which will be handled in native render for showing whole
    /// content even after turn on All caps and backgroud transparentColor
    /// </summary>
    public class TransparentButton : ButtonBase
    {
        private Color pressedColor = Color.Black;
        public Color PressedColor
        {
            get
            {
                return pressedColor;
            }
            set
            {
                // object.Equals compares the boxed Color values, so assigning an equal color
                // returns before PropertyChanged is raised.
                if (object.Equals(pressedColor, value))
                {
                    return;
                }
                pressedColor = value;
                OnPropertyChanged("PressedColor");
            }
        }

        private bool disableUperCase = false;
        public bool DisableUperCase
        {
            get { return disableUperCase; }
            set
            {
                if (disableUperCase == value)
                {
                    return;
                }
                disableUperCase = value;
                OnPropertyChanged("DisableUperCase");
            }
        }
        private Color colorOfBeneathElement;
        public Color ColorOfBeneathElement
        {
            get
            {
                return this.colorOfBeneathElement;
            }
            set
            {
                if (object.Equals(colorOfBeneathElement, value))
                {
                    return;
                }
                colorOfBeneathElement = value;
                OnPropertyChanged("ColorOfBeneathElement");
            }
        }

        public TransparentButton()
        {
            // The background is set before the handler is subscribed, because the handler throws
            // on any BackgroundColor change and would reject this first assignment.
            this.BackgroundColor = Color.Transparent;
            this.FontSize = 14;
            this.PropertyChanged += TransparentButtonPropertyChanged;
        }

        void TransparentButtonPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged fires after the value is stored, so the new background is already in
            // place when this exception is thrown.
            if (e.PropertyName == "BackgroundColor")
            {
                throw new Exception(
                    "Background of this button can only be transparent.");
            }
        }

     
    }

    public class NormalButton : TransparentButton
    {
        public NormalButton()
        {
            // Only the pressed color differs from TransparentButton, and the transparent
            // background is inherited.
            PressedColor = Color.FromHex("#FF6D9DEA");
        }
    }
    /// <summary>
    /// Implementing Base ButtonClass for sharing command methods and click event 
    /// beetween CumomButton and TransparentButton(Not in android)
    /// </summary>
    public class ButtonBase : Xamarin.Forms.Button
    {
        public event EventHandler Clicked;
        public void SendClick()
        {
            // Runs Command with CommandParameter first, then raises Clicked. Either step is
            // skipped when nothing is bound or subscribed.
            if (this.Command != null)
            {
                this.Command.Execute(this.CommandParameter);
            }
            if (Clicked != null)
            {
                Clicked(this, EventArgs.Empty);
            }
        }
    }

}
