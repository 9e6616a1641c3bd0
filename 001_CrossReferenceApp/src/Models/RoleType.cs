/*
 * Roles numbered from one, so a default zero matches no member.
 */
namespace CrossReferenceApp.Models
{
    public enum RoleType {
        Contractor = 1,
        Distributor = 2,
        Rep = 3
    }
}
