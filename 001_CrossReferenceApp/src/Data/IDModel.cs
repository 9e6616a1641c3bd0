/*
 * Two contracts: an integer ID, and a reward program's name, original name and points.
 */
using System;

namespace CrossReferenceApp.Data
{
    public interface IDModel
    {
        Int32 ID { get; set; }
    }

    public interface IRewardProgram
    {
        String Name { get; set; }
        String OriginalName { get; set; }
        Int32 Points { get; set; }
    }
}
