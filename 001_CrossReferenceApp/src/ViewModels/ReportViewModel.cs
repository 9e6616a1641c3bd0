/*
 * Drives the report list screen in one of two modes chosen at construction: pending reports to
 * submit, or past reports to view. The IsPending flag decides the list title, the button title and
 * which loader LoadReport calls. Each loader replaces ReportList with a freshly built list.
 * Choosing a report stores it in SelectedReport and pushes ViewReportPage bound to this same
 * instance, so that page reads the selection and can call SubmitReport to go back.
 */
using System;
using System.Collections.Generic;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
	public class ReportViewModel : BaseViewModel
	{
		private bool _isPending;
		private List<ReportModel> _reportList;
		private ReportModel _selectedReport;

		public ReportViewModel(bool isPending)
		{
			// This goes through the property setter. With false, the field already matches, so no
			// notification is raised.
			IsPending = isPending;
		}

		public bool IsPending
		{
			get { return _isPending; }
			set
			{
				if (_isPending == value)
				{
					return;
				}
				_isPending = value;
				// ReportTitle and SubmitReportTitle have no backing fields and are computed from
				// IsPending. They must be announced here, or bound labels keep the old text.
				RaisePropertyChanged("ReportTitle");
				RaisePropertyChanged("SubmitReportTitle");
				RaisePropertyChanged("IsPending");

			}
		}
        public string ReportTitle
        {
            get
            {
                if (IsPending)
                {
                    return "Pending Reports";
                }
                return "Report History";
            }
        }

        public string SubmitReportTitle
        {
            get
            {
                if(IsPending)
                {
                    return "Submit Report";
                }
                return "View Report";
            }
        }
        public List<ReportModel> ReportList
        {
            get { return _reportList; }
            set
            {
                // Equals on lists compares references, so assigning a newly built list always
                // notifies, even when its contents match the old one.
                if (Equals(_reportList, value)) return;
                _reportList = value;
                RaisePropertyChanged("ReportList");
            }
        }

        public ReportModel SelectedReport
        {
            get { return _selectedReport; }
            set
            {
                if (Equals(_selectedReport, value)) return;
                _selectedReport = value;
                RaisePropertyChanged("SelectedReport");
            }
        }

        public void LoadReport()
        {
            if(IsPending)
            {
                LoadPendingReport();
            }
            else
            {
                LoadHistoryReport();
            }
        }

        public void LoadPendingReport()
        {
            // Both rows take VisitTime relative to the current clock, ten and fifteen days back,
            // so the values differ on every load.
            ReportList = new List<ReportModel>
                         {
                             new ReportModel
                             {
                                 ReportId = "xx",
                                 Distributor = "xxxxxxxxx",
                                 VisitTime = DateTime.Now.AddDays(-10)
                             },
                             new ReportModel
                             {
                                 ReportId = "xx",
                                 Distributor = "yyyyyyy",
                                 VisitTime = DateTime.Now.AddDays(-15)
                             }
                         };
        }

        public void LoadHistoryReport()
        {
            ReportList = new List<ReportModel>
                         {
                             new ReportModel
                             {
                                 ReportId = "xx",
                                 ReportName = "xxxxxxxxx",
                                 VisitTime = DateTime.Now.AddDays(-10)
                             },
                             new ReportModel
                             {
                                 ReportId = "xx",
                                 ReportName = "yyyyyyy",
                                 VisitTime = DateTime.Now.AddDays(-15)
                             }
                         };
        }

        public async void LoadSelectedReport(ReportModel selected)
        {
            // The selection is set before the push, so the new page finds it already in place when
            // it binds to this view model.
            SelectedReport = selected;
            await Navigation.PushAsync(new ViewReportPage{BindingContext = this});
        }

        private async void LoadReport(string resource, string actionName)
        {
            var result = await PostData<ReportResponse>(resource, new
            {
                action = actionName,
                token = VMLocator.CurrentToken
            });
            if (result.Success)
            {
                ReportList = result.PendingReports;
            }
        }

        public async void SubmitReport()
        {
            // Returns to the page below ViewReportPage; nothing is posted to the server here.
            await Navigation.PopAsync();
        }

        
    }
}
