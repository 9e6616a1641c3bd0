/*
 * Holds the three reward counters shown for a rep, and each raises a change notification only when
 * its value actually changes. History requests go to the base LoadMessages with a fixed action
 * name and page title.
 */
using System;
using System.Threading.Tasks;

namespace CrossReferenceApp.ViewModels
{
    public class RepRewardsViewModel : BaseViewModel
    {
        private int _visitCount;
        private int _soldCount;
        private int _pointsCount;

        public int VisitCount
        {
            get { return _visitCount; }
            set
            {
                if (_visitCount == value)  return;
                _visitCount = value;
                RaisePropertyChanged("VisitCount");
            }
        }


        public int SoldCount
        {
            get { return _soldCount; }
            set
            {
                if (_soldCount == value) return;
                _soldCount = value;
                RaisePropertyChanged("SoldCount");
            }
        }

        public int PointsCount
        {
            get { return _pointsCount; }
            set
            {
                if (_pointsCount == value) return;
                _pointsCount = value;
                RaisePropertyChanged("PointsCount");
            }
        }

        public async void LoadRepRewards()
        {
            // Because the method is async void, callers cannot await it. The counters are reset to
            // zero only after the one-millisecond delay completes, which is after the call has
            // returned.
            await Task.Delay(1);
            VisitCount = 0;
            SoldCount = 0;
            PointsCount = 0;
        }

        public async void LoadVisitHistory()
        {
            // The resource string is empty, and only the action name and title differ between the
            // three history loaders.
            await LoadMessages("", "viewVisitHistory", "Visit History");
        }

        public async void LoadSoldHistory()
        {
            await LoadMessages("", "viewSoldHistory", "History of Sells");
        }

        public async void LoadPointsHistory()
        {
            await LoadMessages("", "viewRepPointHistory", "Points History");
        }
    }
}
