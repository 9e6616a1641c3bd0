/*
 * Static holder for the signed-in user, their token, and one RewardsViewModel that is created on
 * first read and then shared by every caller.
 */
using CrossReferenceApp.Models;

namespace CrossReferenceApp.ViewModels
{
    public class VMLocator
    {
        public static UserData CurrentUser { get; set; }
        public static string CurrentToken { get; set; }


        static RewardsViewModel rewardVM;
        public static RewardsViewModel RewardVM
        {
            get
            {
                if (rewardVM == null)
                {
                    rewardVM = new RewardsViewModel();
                }
                return rewardVM;
            }
        }
    }
}
