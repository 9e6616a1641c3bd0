/*
 * A distributor picker that hands the chosen distributor to a callback given at construction, in
 * place of the base selection behaviour. Selection does nothing once OnComplete is cleared.
 */
using System;
using CrossReferenceApp.Data;

namespace CrossReferenceApp.ViewModels
{
    public class ScanShowDistributerViewModel : DistributorViewModel
    {
        Action<Distributor> onComplete;
		public Action<Distributor> OnComplete
        {
            set
            {
                if (object.Equals(onComplete, value)) return;

                onComplete = value;
                RaisePropertyChanged();
            }
            get
            {
                return onComplete;
            }
        }
		public ScanShowDistributerViewModel(Action<Distributor> onComplete)
		{
			OnComplete = onComplete;
		}
		public override void OnSelectDistributer(Distributor selected)
		{
			OnComplete?.Invoke(selected);
		}
	}
}
