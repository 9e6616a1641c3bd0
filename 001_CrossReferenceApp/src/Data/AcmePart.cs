using SQLite;

namespace CrossReferenceApp.Data
{
	/// <summary>
	/// One row per comma-separated ICM part of a CRModel, with the points that part earns.
	/// CrossRefID holds that CRModel's ID.
	/// </summary>
	public class AcmePart : IDModel, IRewardProgram
	{
        /// <summary>
        /// Implementing "AutoIncrement","PrimaryKey"
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int CrossRefID { get; set; }
        public string Name { get; set; }
        public string OriginalName { get; set; }
        public int Points { get; set; }

        /// <summary>
        /// "Name (25pts)" when Points is above 0, otherwise the bare name.
        /// </summary>
        public string NameFormatted
        {
            get
            {
                return Points > 0 ? $"{Name} ({Points}pts)" : Name;
            }
        }
    }
}
