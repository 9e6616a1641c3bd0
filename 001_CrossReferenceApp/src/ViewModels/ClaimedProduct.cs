/*
 * Holds one line of a reward claim: a product name, its points per unit and a quantity, with each
 * setter raising a change only when the value differs. QuantityFormated is the text form of
 * Quantity used for editing. It parses the input and writes through Quantity, and every Quantity
 * change also signals QuantityFormated so bound text stays current.
 */
using System;
using CrossReferenceApp.Models;

namespace CrossReferenceApp.ViewModels
{
    public class ClaimedProduct:ObservableObject
    {
        string name;
        public string Name
        {
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                RaisePropertyChanged();
            }
            get
            {
                return name;
            }
        }
        int points;
        public int Points
        {
            set
            {
                if (points == value)
                    return;

                points = value;
                RaisePropertyChanged();
            }
            get
            {
                return points;
            }
        }
        int quantity;
        public int Quantity
        {
            set
            {
                if (quantity == value)
                    return;

                quantity = value;
                RaisePropertyChanged("QuantityFormated");
                RaisePropertyChanged();
            }
            get
            {
                return quantity;
            }
        }
        public string QuantityFormated
        {
            set
            {
                if (string.Equals(QuantityFormated, value, StringComparison.Ordinal)) return;
                // Empty or non-numeric text is rejected. Setting "0" here removes the line from the
                // cart.
                if (!int.TryParse(value, out var newQuantity))
                    return;
                Quantity = newQuantity;
                // Quantity's setter has already signalled, so one text edit reports Quantity
                // twice. This also covers input like "05" when Quantity is 5: the setter returns
                // early, but both properties are still signalled so the bound text can refresh to
                // "5".
                this.RaisePropertyChanged(m => m.Quantity);
                RaisePropertyChanged();
            }
            get
            {
                return Quantity.ToString();
            }
        }
    }
}
