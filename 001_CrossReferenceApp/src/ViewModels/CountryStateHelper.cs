/*
 * Converts country and state/province values between the display strings shown to the user and the
 * short codes stored as values. Country names map to "USA" or "CAN" and back. Each state entry is
 * a "code (name)" string, so GetValueState keeps the code before the first space and
 * GetDisplayState finds the entry that starts with a code. The lists are rebuilt on every property
 * read, and their order decides which entry a prefix match returns.
 */
using System.Collections.Generic;
using System.Linq;

namespace CrossReferenceApp.ViewModels
{
	public class CountryStateHelper
	{
		public static string GetCountryValue(string displayCountry)
		{
			// Null or empty gives an empty string. Only the exact, case-sensitive text "Canada"
			// maps to "CAN"; any other string, including "United States" or an unknown name, maps
			// to "USA".
			if (string.IsNullOrEmpty(displayCountry)) return "";
		    if (displayCountry == "Canada")
		    {
				return "CAN";
		    }
			return "USA";
		}

		public static string GetDisplayCountry(string valueCountry)
		{
			// Only the exact text "USA" becomes "United States", so "CAN" and any unrecognized
			// code are displayed as "Canada".
			if (string.IsNullOrEmpty(valueCountry)) return "";
			if (valueCountry == "USA")
			{
				return "United States";
			}
			return "Canada";
		}

		public static string GetDisplayState( int country, string stateValue)
		{
			if (string.IsNullOrEmpty(stateValue)) return "";
			// A country of 1 selects the US list and any other number selects the Canadian one.
			// The first entry starting with stateValue wins: (1, "NY") gives "NY (New York)", and
			// a one-letter prefix such as (1, "C") gives "CA (California)" because it comes first.
			// When nothing matches, the result is null rather than an empty string.
			string value = null;
			//United States list
			if (country == 1)
			{
				value = UsaStateList.FirstOrDefault(s => s.StartsWith(stateValue));
			}
			else
			{
				value = CanadaStateList.FirstOrDefault(s => s.StartsWith(stateValue));
			}
			return value;
		}

		public static string GetValueState(string displayState)
		{
			string result = string.Empty;
			if (!string.IsNullOrEmpty(displayState))
			{
				// Keeps the text before the first space, so "NY (New York)" becomes "NY", and a
				// string with no space comes back whole. Passing a GetDisplayState result here
				// recovers the code, and a null from there yields an empty string.
				result = displayState.Split(' ')[0];
			}
			return result;
		}

		public static List<string> CountryList
		{
			get
			{
				// Each read returns a new list, so a caller can change it without affecting other
				// readers. The texts match what GetDisplayCountry produces.
				var countryList = new List<string>();
				countryList.Add("United States");
				countryList.Add("Canada");
				return countryList;
			}
		}

		public static List<string> UsaStateList
		{
			get
			{
				// Every entry is a two-letter code, a space, then a name in parentheses, and
				// GetValueState and GetDisplayState depend on that shape.
				var usaStateList = new List<string>();
				usaStateList.Add("AL (Alabama)");
				usaStateList.Add("AK (Alaska)");
				usaStateList.Add("AR (Arkansas)");
				usaStateList.Add("AZ (Arizona)");
				usaStateList.Add("CA (California)");
				usaStateList.Add("CO (Colorado)");
				usaStateList.Add("CT (Connecticut)");
				usaStateList.Add("DC (Dist of Columbia)");
				usaStateList.Add("DE (Delaware)");
				usaStateList.Add("FL (Florida)");
				usaStateList.Add("GA (Georgia)");
				usaStateList.Add("HI (Hawaii)");
				usaStateList.Add("IA (Iowa)");
				usaStateList.Add("ID (Idaho)");
				usaStateList.Add("IL (Illinois)");
				usaStateList.Add("IN (Indiana)");
				usaStateList.Add("KS (Kansas)");
				usaStateList.Add("KY (Kentucky)");
				usaStateList.Add("LA (Louisiana)");
				usaStateList.Add("MA (Massachusetts)");
				usaStateList.Add("MD (Maryland)");
				usaStateList.Add("ME (Maine)");
				usaStateList.Add("MI (Michigan)");
				usaStateList.Add("MN (Minnesota)");
				usaStateList.Add("MO (Missouri)");
				usaStateList.Add("MS (Mississippi)");
				usaStateList.Add("MT (Montana)");
				usaStateList.Add("NC (North Carolina)");
				usaStateList.Add("ND (North Dakota)");
				usaStateList.Add("NE (Nebraska)");
				usaStateList.Add("NH (New Hampshire)");
				usaStateList.Add("NJ (New Jersey)");
				usaStateList.Add("NM (New Mexico)");
				usaStateList.Add("NV (Nevada)");
				usaStateList.Add("NY (New York)");
				usaStateList.Add("OH (Ohio)");
				usaStateList.Add("OK (Oklahoma)");
				usaStateList.Add("OR (Oregon)");
				usaStateList.Add("PA (Pennsylvania)");
				usaStateList.Add("RI (Rhode Island)");
				usaStateList.Add("SC (South Carolina)");
				usaStateList.Add("SD (South Dakota)");
				usaStateList.Add("TN (Tennessee)");
				usaStateList.Add("TX (Texas)");
				usaStateList.Add("UT (Utah)");
				usaStateList.Add("VA (Virginia)");
				usaStateList.Add("VT (Vermont)");
				usaStateList.Add("WA (Washington)");
				usaStateList.Add("WI (Wisconsin)");
				usaStateList.Add("WV (West Virginia)");
				usaStateList.Add("WY (Wyoming)");
				return usaStateList;
			}
		}

			public static List<string> CanadaStateList
			{
				get
				{
					var canadaStateList = new List<string>();
					canadaStateList.Add("AB (Alberta)");
					canadaStateList.Add("BC (British Columbia)");
					canadaStateList.Add("MB (Manitoba)");
					canadaStateList.Add("NB (New Brunswick)");
					canadaStateList.Add("NL (Newfoundland Labrador)");
					canadaStateList.Add("NS (Nova Scotia)");
					canadaStateList.Add("NT (Northwest Terr)");
					canadaStateList.Add("NU (Nunavut)");
					canadaStateList.Add("ON (Ontario)");
					canadaStateList.Add("PE (Prince Edward Is)");
					canadaStateList.Add("QC (Quebec)");
					canadaStateList.Add("SK (Saskatchewan)");
					canadaStateList.Add("YT (Yukon)");
					return canadaStateList;
				}
			}
	}
}
