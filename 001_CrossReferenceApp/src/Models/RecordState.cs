/*
 * Record change state; Added is member zero and thus the default value.
 */
namespace CrossReferenceApp.Models
{
    public enum RecordState
    {
        Added,
        Unchanged,
        Updated,
        Deleted
    }
}
