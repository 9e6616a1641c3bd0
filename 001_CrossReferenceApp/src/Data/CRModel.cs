/*
 * Maps one cross-reference record from JSON into a SQLite row. CRJsonModel binds the JSON keys,
 * some of which contain spaces, to properties. CRModel adds an auto-increment ID and derived views
 * of the comma-separated fields. It splits them into lists, joins them with newlines for display
 * and trims them. AddCrossReffData reads OemPartList, AcmePartList and PointList to build the part
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Newtonsoft.Json;

namespace CrossReferenceApp.Data
{
    /// <summary>
    /// Implementing Model to fetch data from json object directly
    /// and property nam property to json data respective mapping using
    /// Newtonsoft.json attribute with property
    /// </summary>
	public class CRJsonModel
	{
        [JsonProperty(PropertyName = "OEM")]
        public string OemName { get; set; }
        [JsonProperty(PropertyName = "OEM Part Number")]
        public string Oem { get; set; }
        [JsonProperty(PropertyName = "ICM Part Number")]
        public string Acme { get; set; }
        /// <summary>
        /// Holds comma-separated point values that are paired by position with the Acme entries. In
        /// AddCrossReffData, the third point goes to the third Acme part.
        /// </summary>
        [JsonProperty(PropertyName = "POINTS")]
        public string Points { get; set; }
        [JsonProperty(PropertyName = "Product Type")]
        public string Type { get; set; }
    }
    /// <summary>
    /// Extends JsonModel 'CRJsonModel' as Table rows
    /// Retriving each list component from data tow Lists also provide
    /// formatted list with newline "\n" as Oem and AcmeList property
    /// </summary>
	public class CRModel : CRJsonModel , IDModel
	{
        /// <summary>
        /// Implementing "AutoIncrement","PrimaryKey"
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        /// <summary>
        /// Ignored by SQLite, so the list is rebuilt from Oem on every read and is never stored.
        /// </summary>
        [SQLite.Ignore]
        public List<string> OemPartList
        {
            get
            {
                if (!string.IsNullOrEmpty(Oem))
                {
                    // The split does not trim, so "A1, B2" gives "A1" and " B2". AddCrossReffData
                    // trims each entry.
                    return Oem.Split(',').ToList();
                }
                return new List<string>();
            }
        }
        [SQLite.Ignore]
        public List<string> AcmePartList
        {
            get
            {
                if (!string.IsNullOrEmpty(Acme))
                {
                    return Acme.Split(',').ToList();
                }
                return new List<string>();
            }
        }

        [SQLite.Ignore]
        public List<string> PointList
        {
            get
            {
                // An empty or null Points gives an empty list, and AddCrossReffData then assigns
                // zero points to every Acme part.
                if (!string.IsNullOrEmpty(Points))
                {
                    return Points.Split(',').ToList();
                }
                return new List<string>();
            }
        }
        [SQLite.Ignore]
        public string OemFormatted
		{ get { return OemName + "\n" + Oem; } }
        [SQLite.Ignore]
        public string OemListFormatted
        {
            get
            {
                if (!string.IsNullOrEmpty(Oem))
                {
                    return Oem.Replace(",", "\n");
                }
                // A null or empty Oem is returned unchanged rather than converted to an empty
                // string.
                return Oem;
            }
        }

        public string OemTrimed
        {
            get
            {
                if (!string.IsNullOrEmpty(Oem))
                {
                    return Oem.Trim();
                }
                return string.Empty;
            }
        }
        public string OemNameTrimed
        {
            get
            {
                if (!string.IsNullOrEmpty(OemName))
                {
                    return OemName.Trim();
                }
                return string.Empty;
            }
        }
        public string AcmeTrimed
        {
            get
            {
                if (!string.IsNullOrEmpty(Acme))
                {
                    // Colons are removed before trimming, so " AB:12 " becomes "AB12".
                    return Acme.Replace(":", string.Empty).Trim();
                }
                return string.Empty;
            }
        }
	}
}
