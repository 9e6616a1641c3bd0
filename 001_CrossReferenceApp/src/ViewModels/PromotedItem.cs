/*
 * Wraps a named reward item with its point value and a link back to the rewards view model. Name
 * and OriginalName start equal, and NameFormatted appends the points only when they are positive.
 */
using CrossReferenceApp.Data;
using CrossReferenceApp.Pages;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    public class PromotedItem : IRewardProgram
    {
        public PromotedItem(string name, int points,RewardsViewModel vm)
        {
            Name = OriginalName= name;
            Points = points;
            RewardVM = vm;
        }
        public string Name { get; set; }
        public int Points { get; set; }
        public string NameFormatted
        {
            get
            {
                var name = Name;
                if (Points > 0)
                {
                    // For example, Name "A1" with Points 25 gives "A1 (25pts)". With 0 or negative
                    // points the bare name is returned.
                    name = $"{Name} ({Points}pts)";
                }
                return name;
            }
        }
        public RewardsViewModel RewardVM { get; set; }
        public string OriginalName { get; set; }
    }
}
