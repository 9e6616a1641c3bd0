/*
 * Settings entries numbered implicitly from zero, so inserting or reordering members changes their
 * numeric values.
 */
namespace CrossReferenceApp.ViewModels
{
    public enum SettingItemType
    {
        Promotion,
        Messages,
        Lottories,
        PendingReports,
        ReportHistory,
        LogOut,
        ChangeEmail,
        ChangePassword,
        ChangeProfile,
        Demo,
        Help,
        ContactUs,
        Agreement
    }
}
