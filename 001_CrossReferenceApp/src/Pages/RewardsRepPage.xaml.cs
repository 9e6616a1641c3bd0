/*
 * Code-behind for a Xamarin.Forms page that builds its own rewards view model, binds to it, starts
 * loading rep rewards during construction, and routes three button clicks to the same view model's
 * visit, sold and points history loads.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsRepPage : BasePage
    {
        private RepRewardsViewModel m_VM;

        private RepRewardsViewModel VM
        {
            get { return m_VM; }
            set
            {
                // Reassigning the same instance returns early, so no change notification is raised
                // for it.
                if (object.Equals(m_VM, value))
                    return;

                m_VM = value;
                OnPropertyChanged("VM");
            }
        }

        public RewardsRepPage()
        {
            InitializeComponent();

            this.InitLoadingControl ();

            VM = new RepRewardsViewModel();
            // The binding context is set before any load is started.
            BindingContext = VM;

            VM.LoadRepRewards();
        }

        public override bool HasPagePadding
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Each click handler reuses the single view model created in the constructor.
        /// </summary>
        private void btnVisit_Clicked(object sender, EventArgs e)
        {
            VM.LoadVisitHistory();
        }

        private void btnSold_Clicked(object sender, EventArgs e)
        {
            VM.LoadSoldHistory();
        }

        private void btnPoints_Clicked(object sender, EventArgs e)
        {
            VM.LoadPointsHistory();
        }

    }
}
