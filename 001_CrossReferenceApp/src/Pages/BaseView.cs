/*
 * A Grid-based view that keeps a parent page reference, offers empty appearing and disappearing
 * hooks to override, and drops the reference in DisposeRef.
 */
using System;
using Xamarin.Forms;

namespace CrossReferenceApp.Pages
{
    public class BaseView : Grid
    {
        /// <summary>
        /// Page reference
        /// </summary>
        BasePage _ParentPage;
        protected BasePage ParentPage
        {
            get { return _ParentPage; }
            set
            {
                // Assigning the same page again raises no change notification.
                if (object.Equals(_ParentPage, value))
                    return;

                _ParentPage = value;
                OnPropertyChanged(nameof(ParentPage));
            }
        }

        public bool RequiresLogin
        {
            get { return false; }
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// Releases the page reference
        /// </summary>
        public virtual void DisposeRef()
        {
            // Uses the setter, so clearing a set page raises a notification.
            ParentPage = null;
        }
    }
}
