/*
 * Stores the points and datasheet for one part, loaded from JSON keys. Points parses the stored
 * string on each read.
 */
using System;
using SQLite;
using Newtonsoft.Json;

namespace CrossReferenceApp.Data
{
	public class PointsData : IDModel
	{
        /// <summary>
        /// Implementing "AutoIncrement","PrimaryKey"
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "POINTS")]
        public string NullablePoints { get; set; }
        public int Points
        {
            get
            {
                // A null or empty string yields 0. "25" yields 25, and non-numeric text makes
                // int.Parse throw.
                if (!string.IsNullOrEmpty(NullablePoints))
                {
                    return int.Parse(NullablePoints);
                }
                return 0;
            }
        }
        [JsonProperty(PropertyName = "TYPE")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "DATASHEET")]
        public string Datasheet { get; set; }
        [JsonProperty(PropertyName = "PART")]
        public string Acme { get; set; }
    }
}
