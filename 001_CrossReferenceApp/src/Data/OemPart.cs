/*
 * Stores one trimmed OEM part name, linked through CrossRefID to the ID of its CRModel row.
 */
using SQLite;

namespace CrossReferenceApp.Data
{
	public class OemPart : IDModel
	{
        /// <summary>
        /// Implementing "AutoIncrement","PrimaryKey"
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CrossRefID { get; set; }
        public string Name { get; set; }
        public string OriginalName { get; set; }

    }
}
