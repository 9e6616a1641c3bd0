/*
 * Plain data holder for one report: its ids, names, distributor, visit time, location, contact and
 * text. ReportResponse carries a list of these as PendingReports.
 */
using System;

namespace CrossReferenceApp.Models
{
    public class ReportModel
    {
        public string ReportId { get; set; }
        public string Name { get; set; }
        public string ReportName { get; set; }
        public string Distributor { get; set; }
        public DateTime VisitTime { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Contact { get; set; }
        public string Content { get; set; }
    }
}
