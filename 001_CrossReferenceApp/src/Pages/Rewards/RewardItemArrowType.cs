/*
 * Icon choices for a reward item; Arrow is zero, the default.
 */
namespace CrossReferenceApp.Pages.Rewards
{
    public enum RewardItemArrowType
    {
        Arrow,
        Plus,
        NoIcon
    }
}
