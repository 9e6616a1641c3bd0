/*
 * Stores the data version numbers that the update methods read from the first row.
 */
using SQLite;

namespace CrossReferenceApp.Data
{
	public class RecordVersion : IDModel
	{
        [PrimaryKey,AutoIncrement]
        public int ID { get; set; }
		public int CRVersion { get; set; }
		public int DisVersion { get; set; }
		public int EulaVersion { get; set; }
	}
}
