/*
 * Describes one distributor row, loaded from JSON keys and stored in SQLite, together with derived
 * display strings. A static origin position is shared by every instance. CalculateDistance
 * measures from that origin and stores the result in Distance. DistanceInMiles and sorting by
 * distance then depend on that stored value, so CalculateDistance must be read first.
 */
using System;

using Plugin.Geolocator;

using SQLite;
using Newtonsoft.Json;
using CrossReferenceApp.Pages;
using CrossReferenceApp.Services;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Data
{
	/// <summary>
	/// Model Class representating distributor data
	/// </summary>
	public class Distributor : IDModel
	{

        /// <summary>
        /// Static and excluded from both JSON and SQLite. Setting it once changes the origin used
        /// by every distributor's distance calculation.
        /// </summary>
        [JsonIgnore]
        [SQLite.Ignore]
        public static GeoPosition OriginGeoPostion { get; set; } = new GeoPosition();
        /// <summary>
        /// Implementing "AutoIncrement","PrimaryKey"
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "NAME")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "PHONE")]
        public string Phone { get; set; }
        [JsonProperty(PropertyName = "CITY")]
        public string City { get; set; }
        [JsonProperty(PropertyName = "STATE")]
        public string State { get; set; }
        [JsonProperty(PropertyName = "POSTAL")]
        public string Postal { get; set; }
        [JsonProperty(PropertyName = "COUNTRY")]
        public string Country { get; set; }
        [JsonProperty(PropertyName = "LAT")]
        public double Latitude { get; set; }
        [JsonProperty(PropertyName = "LNG")]
        public double Longitude { get; set; }

        [JsonIgnore]
        [SQLite.Ignore]
        public double Distance { get; set; }

        public double CalculateDistance
        {
            get
            {
                // Reading this getter has a side effect: it resets Distance to -1 and then
                // overwrites it only when a positive distance is found.
                Distance = -1;
                // Only positive latitudes are measured. A zero or southern latitude leaves
                // Distance at -1.
                if (this.Latitude > 0)
                {
                    var dis = MapHelper.GetDistance(OriginGeoPostion.Latitude, OriginGeoPostion.Longitude,
                        this.Latitude, this.Longitude, true);
                    if (dis > 0)
                    {
                        Distance = Math.Round(dis);
                    }
                }
                return Distance;
            }
        }

        public int DistanceInMiles
        {
            get
            {
                if (Distance > 0)
                {
                    // Divides by the number of meters in a mile and truncates, so a Distance of
                    // 16093.4 gives 10. A Distance of -1 or 0 gives 0.
                    return (int)(Distance / 1609.34);
                }
                return 0 ;
            }
        }

        public string NameFormatted 
        {
            get
            {
                return Name + "\n" +
                    
                    City + ", " + State + " " + Postal + "\n"+
                    
                    PhoneFormatted;
            }
        }

        public string FullNameInOneLine
        {
            get
            {
                return Name
                    + (!string.IsNullOrEmpty(City) ? ", " + City : "")
                    + (!string.IsNullOrEmpty(State) ? ", " + State : "")
                    + (!string.IsNullOrEmpty(Postal) ? ", " + Postal : "")
                    + (!string.IsNullOrEmpty(PhoneFormatted) ? ", " + PhoneFormatted : "");
            }
        }

        public string PhoneFormatted
        {
            get
            {
                if (!string.IsNullOrEmpty(Phone))
                {
                    // Phone must contain only digits. "1234567890" formats as "(123)456-7890", and
                    // any non-digit character makes Int64.Parse throw.
                    return string.Format("{0:(###)###-####}", Int64.Parse(Phone));
                }
                return Phone;
            }
        }
	}
}
