/*
 * Provides a check box view whose Checked state binds two-way, plus the event argument that
 * carries the new state. The Checked property wraps CheckedProperty. On a real change, the setter
 * stores the value and raises CheckedChanged, and it always raises PropertyChanged afterwards.
 */
using System;
using Xamarin.Forms;

namespace Galberio.Forms.Controls
{
    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool chkd)
        {
            IsChecked = chkd;
        }

        public bool IsChecked { get; private set; }

    }

    public class Checkbox : View
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(
            propertyName: "Checked",
            returnType: typeof(bool),
            declaringType: typeof(Checkbox),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnCheckedPropertyChanged);

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set
            {
                if (Checked != value)
                {
                    SetValue(CheckedProperty, value);

                    if (CheckedChanged != null)
                    {
                        CheckedChanged(this, new CheckedChangedEventArgs(value));
                    }

                }

                OnPropertyChanged("Checked");
            }

        }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;


        /// <summary>
        /// Runs after CheckedProperty changes, including through a binding, and sends the value
        /// back through the setter. By then the stored value already equals newvalue, so the
        /// setter's guard skips SetValue and the event, which ends the re-entry.
        /// </summary>
        private static void OnCheckedPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((Checkbox)bindable).Checked = (bool)newvalue;
        }
    }
}
