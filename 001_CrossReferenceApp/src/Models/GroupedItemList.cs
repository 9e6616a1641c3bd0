using System.Collections.Generic;

namespace CrossReferenceApp.Models
{
    /// <summary>
    /// One group of a grouped list; Key is the group header.
    /// </summary>
    public class GroupedItemList<T> : List<T>
    {
        public GroupedItemList(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
