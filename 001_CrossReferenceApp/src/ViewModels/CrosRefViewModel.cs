/*
 * Drives a part-number cross-reference search in which the user types either an OEM part or an
 * Acme part, but not both, because setting one field to a non-empty value clears the other. Every
 * change to either field runs Search as a quick prefix check that only updates NotFound. A full
 * Search instead matches the number exactly, loads the matching CrossReferences rows and pushes an
 * OEM result, Acme result or no-result page bound to this same view model. When nothing matches,
 * PrepareDoYouMeanList suggests names by dropping characters from the end of the keyword. In
 * reward-program mode, Acme parts come from PointsData rows with positive points instead of the
 * AcmeParts table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CrossReferenceApp.Controls;
using CrossReferenceApp.Data;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
	/// <summary>
	/// Result and no-result pages receive this instance as their BindingContext, so they read
	/// OemResult, AcmeResult, FoundACMEResult and the do-you-mean list from it.
	/// </summary>
	public class CrosRefViewModel : BaseViewModel
	{
		#region Fields and Constructor

		/// <summary>
		/// Chooses the Acme data source: PointsData rows with positive points when true, the
		/// AcmeParts table otherwise.
		/// </summary>
		bool forRewardProgram;

		/// <summary>
		/// Holds the last list loaded by GetAcmeRecords; SelectedAcmeItem indexes into it.
		/// </summary>
		List<AcmePart> acmeRecordList;

		bool notFound;
		List<AutoCompleteModel> oemAutoCompleteSource;
		List<AutoCompleteModel> acmeAutoCompleteSource;
		bool doYouMeanVisibility;
		CRModel oemResult;
		List<CRModel> acmeResult;
		private List<string> doYouMeanList = new List<string>();
		/// <summary>
		/// -1 means no autocomplete row is selected, so SelectedAcmeItem falls back to matching by
		/// name.
		/// </summary>
		private int autoCompleteSelectedIndex = -1;
		private string foundACMEResult;
		private string oemPart = string.Empty;
		private string acmePart = string.Empty;

		#endregion

		#region Constructor

		public CrosRefViewModel(bool forRewardProgram = false)
		{
			this.ForRewardProgram = forRewardProgram;
		}

		#endregion

		#region Properties

		public bool ForRewardProgram
		{
			get { return forRewardProgram; }
			set
			{
				if (forRewardProgram == value)
					return;
				forRewardProgram = value;
				RaisePropertyChanged(nameof(ForRewardProgram));
			}
		}

		/// <summary>
		/// Oem Part property to be searched
		/// </summary>
		public string OEMPart
		{
			get { return oemPart; }
			set
			{
				// The ordinal equality check ends the mutual clearing between OEMPart and
				// ACMEPart: clearing a field that is already empty returns here instead of
				// recursing.
				if (string.Equals(oemPart, value, StringComparison.Ordinal))
					return;
				// Only one field may hold a search term, so a non-empty OEM entry empties the Acme
				// field before this value is stored.
				if (!string.IsNullOrEmpty(value))
					ACMEPart = string.Empty;
				oemPart = value;
				RaisePropertyChanged(nameof(OEMPart));
				this.RaisePropertyChanged(v => OEMPart);
				// The error flag is raised only once the entry reaches PARTNUM_CHECK_LENGTH
				// characters, so short partial entries never set NotFound to true.
				var shouldDisplayError = (!string.IsNullOrEmpty(this.oemPart) && this.oemPart.Length >= Constants.PARTNUM_CHECK_LENGTH);
				if (!string.IsNullOrEmpty(this.oemPart))
				{
					// Search is async void, so this setter returns at Search's first await and
					// NotFound is updated later.
					this.Search(new SearchOption() { JustCheck = true, ShouldDisplayError = shouldDisplayError });
				}
				else if (!shouldDisplayError)
				{
					// Reached only when the field was cleared; NotFound resets only if the Acme
					// field is empty as well.
					if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(this.oemPart))
					{
						if (string.IsNullOrEmpty(this.acmePart))
							this.NotFound = false;
					}
				}
			}
		}

		/// <summary>
		/// acme Part property to be searched
		/// </summary>
		public string ACMEPart
		{
			get { return acmePart; }
			set
			{
				if (string.Equals(acmePart, value, StringComparison.Ordinal))
					return;
				// Mirrors OEMPart: a non-empty Acme entry empties the OEM field.
				if (!string.IsNullOrEmpty(value))
					OEMPart = string.Empty;
				acmePart = value;
				RaisePropertyChanged(nameof(SelectedAcmeItem));
				RaisePropertyChanged(nameof(ACMEPart));
				if (value != null)
				{
					// Text after the first space is dropped, so 'ABC12 extra' becomes 'ABC12'; a
					// leading space (index 0) leaves the value untouched.
					var index = acmePart.IndexOf(" ");
					if (index > 0)
					{
						acmePart = acmePart.Substring(0, index).Trim();
						RaisePropertyChanged(nameof(SelectedAcmeItem));
						RaisePropertyChanged(nameof(ACMEPart));
					}
				}
				this.RaisePropertyChanged(v => ACMEPart);
				this.RaisePropertyChanged(v => SelectedAcmeItem);
				var shouldDisplayError = (!string.IsNullOrEmpty(this.acmePart) && this.acmePart.Length >= Constants.PARTNUM_CHECK_LENGTH);
				if (!string.IsNullOrEmpty(this.acmePart))
				{
					this.Search(new SearchOption() { JustCheck = true, ShouldDisplayError = shouldDisplayError });
				}
				else if (!shouldDisplayError)
				{
					if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(this.acmePart))
					{
						if (string.IsNullOrEmpty(this.oemPart))
							this.NotFound = false;
					}
				}
			}
		}

		/// <summary>
		/// Contains all Acme records needed to search and display include cross reference link
		/// </summary>
		public List<AcmePart> AcmeRecordList
		{
			get { return acmeRecordList; }
			set
			{
				// A new list reference also changes SelectedAcmeItem, which is computed from this
				// list.
				if (acmeRecordList == value)
					return;
				acmeRecordList = value;
				RaisePropertyChanged(nameof(SelectedAcmeItem));
				RaisePropertyChanged(nameof(AcmeRecordList));
			}
		}

		/// <summary>
		/// Reloads the Acme records on every call and stores them in AcmeRecordList before
		/// returning them. In reward mode, each PointsData row with Points above zero becomes an
		/// AcmePart whose Name and OriginalName are both its Acme value.
		/// </summary>
		public async Task<List<AcmePart>> GetAcmeRecords()
		{
			if (ForRewardProgram)
			{
				var records = from s in await CRDataBase.Database.PointsData.ToListAsync()
							  where s.Points > 0
							  select new AcmePart
							  {
								  Name = s.Acme,
								  OriginalName = s.Acme,
								  Points = s.Points
							  };
				AcmeRecordList = records.ToList();
			}
			else
				AcmeRecordList = await CRDataBase.Database.AcmeParts.ToListAsync();
			return AcmeRecordList;
		}

		/// <summary>
		/// AcmePart class of selected acme item from list
		/// </summary>
		public AcmePart SelectedAcmeItem
		{
			// The selected index is read as a position in AcmeRecordList; AcmeAutoCompleteSource
			// is built from GetAcmeRecords in the same order. With no selection, the first record
			// whose OriginalName equals ACMEPart, ignoring case, is returned, or null if there is
			// none.
			get
			{
				if (AcmeRecordList != null)
				{
					if (!string.IsNullOrEmpty(ACMEPart))
					{
						AcmePart selectedItem;
						if (AutoCompleteSelectedIndex != -1)
							selectedItem = AcmeRecordList[AutoCompleteSelectedIndex];
						else
							selectedItem = (from s in AcmeRecordList
												 where s.OriginalName.ToLower() == this.ACMEPart.ToLower()
												 select s).FirstOrDefault();
						return selectedItem;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Get/Set SelectedIndex of ACME list
		/// </summary>
		public int AutoCompleteSelectedIndex
		{
			get { return autoCompleteSelectedIndex; }
			set
			{
				if (autoCompleteSelectedIndex == value)
					return;
				// Also notifies SelectedAcmeItem, because that value depends on the index.
				autoCompleteSelectedIndex = value;
				RaisePropertyChanged(nameof(SelectedAcmeItem));
				RaisePropertyChanged(nameof(AutoCompleteSelectedIndex));
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Clear Search Textbox for both oem and acme
		/// </summary>
		public void ClearFields()
		{
			// Writes the backing fields directly, so neither setter runs: there is no Search and
			// no mutual clearing, and NotFound keeps its value.
			this.acmePart = string.Empty;
			this.oemPart = string.Empty;
			this.RaisePropertyChanged(v => ACMEPart);
			this.RaisePropertyChanged(v => OEMPart);
		}

		#endregion

		#region Properties

		/// <summary>
		/// True when no result found in cross reference for oem or acme searches
		/// </summary>
		public bool NotFound
		{
			get { return notFound; }
			set
			{
				if (notFound == value)
					return;
				notFound = value;
				RaisePropertyChanged(nameof(NotFound));
				this.RaisePropertyChanged(m => NotFound);
			}
		}

		/// <summary>
		/// Source datas for OEM Part autocomplete
		/// </summary>
		public List<AutoCompleteModel> OemAutoCompleteSource
		{
			get { return oemAutoCompleteSource; }
			set
			{
				if (oemAutoCompleteSource == value)
					return;
				oemAutoCompleteSource = value;
				RaisePropertyChanged(nameof(OemAutoCompleteSource));
			}
		}

		/// <summary>
		/// Source datas for AcmePart autocomplete
		/// </summary>
		public List<AutoCompleteModel> AcmeAutoCompleteSource
		{
			get { return acmeAutoCompleteSource; }
			set
			{
				if (acmeAutoCompleteSource == value)
					return;
				acmeAutoCompleteSource = value;
				RaisePropertyChanged(nameof(AcmeAutoCompleteSource));
			}
		}

		/// <summary>
		/// Get all possible source datas for alternative search due to no result found
		/// </summary>
		public List<string> DoYouMeanList
		{
			get { return doYouMeanList; }
			set
			{
				if (doYouMeanList == value)
					return;
				doYouMeanList = value;
				RaisePropertyChanged(nameof(DoYouMeanList));
			}
		}

		/// <summary>
		/// Get/Set visibility state of do you mean list
		/// </summary>
		public bool DoYouMeanVisibility
		{
			get { return doYouMeanVisibility; }
			set
			{
				if (doYouMeanVisibility == value)
					return;
				doYouMeanVisibility = value;
				RaisePropertyChanged(nameof(DoYouMeanVisibility));
			}
		}

		/// <summary>
		/// get/set oem result from cross reference search
		/// </summary>
		public CRModel OemResult
		{
			get { return oemResult; }
			set
			{
				if (oemResult == value)
					return;
				oemResult = value;
				RaisePropertyChanged(nameof(OemResult));
			}
		}

		/// <summary>
		/// get/set acme result from cross reference search
		/// </summary>
		public List<CRModel> AcmeResult
		{
			get { return acmeResult; }
			set
			{
				if (acmeResult == value)
					return;
				acmeResult = value;
				RaisePropertyChanged(nameof(AcmeResult));
			}
		}

		/// <summary>
		/// get/set found AcmePart
		/// </summary>
		public string FoundACMEResult
		{
			get { return foundACMEResult; }
			set
			{
				if (string.Equals(foundACMEResult, value, StringComparison.Ordinal))
					return;
				foundACMEResult = value;
				RaisePropertyChanged(nameof(FoundACMEResult));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// search cross reference database
		/// </summary>
		/// <param name="searchOption">options of the search</param>
		public async void Search(SearchOption searchOption = null)
		{
			// JustCheck runs a prefix match that only updates NotFound; otherwise an exact match
			// navigates to a result page or to CRNoResultPage. A null option means a full search
			// with no removal of the previous page.
			if (searchOption == null)
				searchOption = new SearchOption();
			// With both fields empty, a full search alerts the user while a check returns
			// silently.
			if (string.IsNullOrEmpty(this.OEMPart) && string.IsNullOrEmpty(this.ACMEPart))
			{
				if (!searchOption.JustCheck)
					await Page.DisplayAlert("Error", "Please complete one of the fields in order to search Cross Reference data.", "Close");
				return;
			}
			// The OEM field takes precedence when set; the Acme branch runs only when it is empty.
			if (!string.IsNullOrEmpty(this.OEMPart))
			{
				OemPart oemPart = null;
				// Matching is case-insensitive, compares the trimmed keyword with each part's
				// Name, and runs over all OEM rows loaded into memory.
				string oemPartKeyword = this.OEMPart.ToLower().Trim();
				var oemParts = await CRDataBase.Database.OemParts.ToListAsync();
				if (searchOption.JustCheck)
					oemPart = oemParts.Where(s => s.Name.ToLower().StartsWith(oemPartKeyword)).FirstOrDefault();
				else
					oemPart = oemParts.Where(s => s.Name.ToLower().Equals(oemPartKeyword)).FirstOrDefault();
				if (oemPart == null)
				{
					if (searchOption.JustCheck)
					{
						// NotFound becomes true only when ShouldDisplayError allows it; a short
						// entry with no prefix match leaves it unchanged.
						if (searchOption.ShouldDisplayError)
							NotFound = true;
					}
					else
					{
						PrepareDoYouMeanList();
						await Navigation.PushAsync(new CRNoResultPage { BindingContext = this });
						if (searchOption.RemovePreviousPage)
							RemovePreviousPage();
					}
					return;
				}
				else
				{
					if (searchOption.JustCheck)
					{
						NotFound = false;
					}
					else
					{
						// The matched part's CrossRefID selects a single CrossReferences row,
						// which is loaded before the result page is pushed so the page can bind to
						// it.
						OemResult = await CRDataBase.Database.CrossReferences.Where(s => s.ID == oemPart.CrossRefID).FirstOrDefaultAsync();
						await Navigation.PushAsync(new CROemResultPage { BindingContext = this });
						if (searchOption.RemovePreviousPage)
							RemovePreviousPage();
					}
				}
			}
			else
			{
				string acmePartKeyword = this.ACMEPart.ToLower().Trim();
				AcmePart acmeItem = null;
				// Also replaces AcmeRecordList as a side effect.
				List<AcmePart> acmeRecordsList = await this.GetAcmeRecords();
				if (searchOption.JustCheck)
				{
					// In reward mode the check queries PointsData directly and returns as soon as
					// a positive-points row starts with the keyword, without looking at cross
					// references; with no such row it falls through to the not-found handling.
					if (ForRewardProgram)
					{
						var reward = (from s in await CRDataBase.Database.PointsData.ToListAsync()
									  where s.Points > 0 && s.Acme.ToLower().StartsWith(acmePartKeyword)
									  select new AcmePart
									  {
										  Name = s.Acme,
										  OriginalName = s.Acme,
										  Points = s.Points
									  }).FirstOrDefault();
						if (reward != null)
						{
							acmeItem = new AcmePart
							{
								Name = reward.Name,
								OriginalName = reward.Name,
								Points = reward.Points
							};
							NotFound = false;
							return;
						}
					}
					else
					{
						acmeItem = acmeRecordsList.Where(s => s.Name.ToLower().StartsWith(acmePartKeyword)).FirstOrDefault();
					}
				}
				else
					acmeItem = acmeRecordsList.Where(s => s.Name.ToLower().Equals(acmePartKeyword)).FirstOrDefault();
				if (acmeItem == null)
				{
					if (searchOption.JustCheck)
					{
						if (searchOption.ShouldDisplayError)
							NotFound = true;
					}
					else
					{
						PrepareDoYouMeanList();
						await Navigation.PushAsync(new CRNoResultPage { BindingContext = this });
						if (searchOption.RemovePreviousPage)
							RemovePreviousPage();
					}
					return;
				}
				// A CrossReferences row matches when its Acme value equals the part's OriginalName
				// or, if it holds a comma-separated list, contains that name; for example, item
				// 'B2' matches rows 'B2' and 'A1,B2'. This also runs during checks, so in
				// non-reward mode NotFound reflects whether the first prefix match has any cross
				// references.
				AcmeResult = await CRDataBase.Database.CrossReferences.Where(s => s.Acme == acmeItem.OriginalName || (s.Acme.Contains(",") && s.Acme.Contains(acmeItem.OriginalName))).ToListAsync();
				FoundACMEResult = acmeItem.OriginalName;
				// A part that exists but has no cross references is handled the same way as a
				// missing part.
				if (AcmeResult.Count == 0)
				{
					if (searchOption.JustCheck)
					{
						if (searchOption.ShouldDisplayError)
							NotFound = true;
					}
					else
					{
						PrepareDoYouMeanList();
						await Navigation.PushAsync(new CRNoResultPage { BindingContext = this });
						if (searchOption.RemovePreviousPage)
							RemovePreviousPage();
					}
				}
				else
				{
					if (searchOption.JustCheck)
					{
						NotFound = false;
					}
					else
					{
						await Navigation.PushAsync(new CRAcmeResultPage { BindingContext = this });
						if (searchOption.RemovePreviousPage)
							RemovePreviousPage();
					}
				}
			}
		}

		/// <summary>
		/// Prepare do you mean list from keyword with its last character removed
		/// </summary>
		public async void PrepareDoYouMeanList()
		{
			// Each call starts with an empty list, so earlier suggestions never carry over.
			DoYouMeanList = new List<string>();
			if (string.IsNullOrEmpty(this.OEMPart) && string.IsNullOrEmpty(this.ACMEPart))
				return;
			// Suggestions come from the same field Search used: OEM when set, otherwise Acme.
			string searchText = string.IsNullOrEmpty(this.OEMPart) ? this.ACMEPart : this.OEMPart;
			bool isOem = !string.IsNullOrEmpty(this.OEMPart);
			// The keyword must reach PARTNUM_CHECK_LENGTH, and its last character is dropped first
			// because the full term already failed to match.
			if (searchText.Length >= Constants.PARTNUM_CHECK_LENGTH)
			{
				searchText = searchText.Substring(0, searchText.Length - 1);
				await CreateDoYouMeanList(searchText, isOem);
				DoYouMeanVisibility = DoYouMeanList.Count > 0;
			}
			else
			{
				DoYouMeanList = new List<string>();
				DoYouMeanVisibility = false;
			}
			// Search does not await this async void method, so the no-result page can be pushed
			// before the list is filled; these notifications update its bindings once the list is
			// ready.
			this.RaisePropertyChanged(v => DoYouMeanList);
			this.RaisePropertyChanged(v => DoYouMeanVisibility);
		}

		/// <summary>
		/// Create do you mean list
		/// </summary>
		/// <param name="searchText">Text to be search</param>
		/// <param name="isOem">true when oem search otherwise false</param>
		public async Task CreateDoYouMeanList(string searchText, bool isOem)
		{
			// Collects the distinct OriginalName values of parts whose Name starts with the
			// keyword, ignoring case. With no match it drops one more trailing character and
			// retries, so the shortest prefix searched is one character shorter than
			// PARTNUM_CHECK_LENGTH; an empty keyword stops at once. Each retry reloads the whole
			// table.
			if (isOem)
			{
				string oemPartKeyword = searchText.ToLower().Trim();
				if (oemPartKeyword.Length == 0)
					return;
				List<OemPart> oemParts = (await CRDataBase.Database.OemParts.ToListAsync()).Where(s => s.Name.ToLower().StartsWith(oemPartKeyword)).ToList();
				if (oemParts.Count > 0)
					DoYouMeanList = oemParts.Select(s => s.OriginalName).Distinct().ToList();
				else
				{
					// The length check uses the untrimmed text, while matching uses the trimmed,
					// lowercased keyword.
					if (searchText.Length >= Constants.PARTNUM_CHECK_LENGTH)
					{
						searchText = searchText.Substring(0, searchText.Length - 1);
						await CreateDoYouMeanList(searchText, isOem);
					}
				}
			}
			else
			{
				string acmePartKeyword = searchText.ToLower().Trim();
				if (acmePartKeyword.Length == 0)
					return;
				// GetAcmeRecords follows reward mode and replaces AcmeRecordList on every retry.
				List<AcmePart> acmePartRecords = (await this.GetAcmeRecords()).Where(s => s.Name.ToLower().StartsWith(acmePartKeyword)).ToList();
				if (acmePartRecords.Count > 0)
					DoYouMeanList = acmePartRecords.Select(s => s.OriginalName).Distinct().ToList();
				else
				{
					if (searchText.Length >= Constants.PARTNUM_CHECK_LENGTH)
					{
						searchText = searchText.Substring(0, searchText.Length - 1);
						await CreateDoYouMeanList(searchText, isOem);
					}
				}
			}
		}

		/// <summary>
		/// Load both oem and acme autocomplete source, prepare the key/value pair first
		/// coz we need to remove certain characters from keyword and replace it with original name
		/// </summary>
		public async void LoadAutoCompleteData()
		{
			// The database is initialized before either table is read.
			await CRDataBase.Database.Init();
			var oemParts = await CRDataBase.Database.OemParts.ToListAsync();
			OemAutoCompleteSource = oemParts.Select(s => new AutoCompleteModel(s.Name, s.OriginalName)).ToList();
			if (ForRewardProgram)
			{
				var acmeParts = await this.GetAcmeRecords();
				// Reward mode passes NameFormatted instead of Name as the first argument; both
				// modes pass OriginalName as the second.
				AcmeAutoCompleteSource = acmeParts.Select(s => new AutoCompleteModel(s.NameFormatted, s.OriginalName)).ToList();
			}
			else
			{
				var acmeParts = await this.GetAcmeRecords();
				AcmeAutoCompleteSource = acmeParts.Select(s => new AutoCompleteModel(s.Name, s.OriginalName)).ToList();
			}
			this.RaisePropertyChanged(v => AcmeAutoCompleteSource);
			this.RaisePropertyChanged(v => OemAutoCompleteSource);
		}

		/// <summary>
		/// Generate all possible combination that matches with accepted characters in keyword
		/// every 0 or o is swapped with the other, and every i, l or 1 with one another
		/// </summary>
		/// <param name="keyword"></param>
		/// <returns></returns>
		public List<string> GenerateAllPossibleCombination(string keyword)
		{
			// Checks are case-sensitive, so only lowercase 'o', 'i' and 'l' count. When both
			// groups occur, every 0/o variant is further expanded over i/l/1, and the variants
			// from both stages are collected. Example: 'o1' gives '01' and 'o1', then '0i', '0l',
			// '01', 'oi', 'ol' and 'o1', which Distinct reduces to six strings, including the
			// keyword itself. A keyword with none of these characters returns an empty list, not
			// the keyword.
			List<string> keywords = new List<string>();
			string acceptedChars = string.Empty;
			if (keyword.Contains("0") || keyword.Contains("o"))
			{
				if (keyword.Contains("i") || keyword.Contains("l") || keyword.Contains("1"))
				{
					acceptedChars = "0o";
					var combinations = GenerateKeywordCombination(keyword, acceptedChars);
					keywords.AddRange(combinations);
					foreach (string item in combinations)
					{
						acceptedChars = "il1";
						var subCombination = GenerateKeywordCombination(item, acceptedChars);
						keywords.AddRange(subCombination);
					}
				}
				else
				{
					acceptedChars = "0o";
					var combinations = GenerateKeywordCombination(keyword, acceptedChars);
					keywords.AddRange(combinations);
				}
			}
			else if (keyword.Contains("i") || keyword.Contains("l") || keyword.Contains("1"))
			{
				acceptedChars = "il1";
				var combinations = GenerateKeywordCombination(keyword, acceptedChars);
				keywords.AddRange(combinations);
			}
			return keywords.Distinct().ToList();
		}

		/// <summary>
		/// Generate all possible combination that matches specific characters in keyword
		/// </summary>
		/// <param name="keyword">keyword to use in search</param>
		/// <param name="specificChars">characters to check in keyword</param>
		private string[] GenerateKeywordCombination(string keyword, string specificChars)
		{
			// Records each position whose character is in specificChars, then writes every string
			// from Combinations into those positions in order. With n such positions and k
			// characters this yields k to the power n variants; for example, 'o0' over '0o' gives
			// '00', 'o0', '0o' and 'oo', and five i/l/1 positions give 243.
			List<string> retList = new List<string>();
			// convert character to char array
			var chars = keyword.ToCharArray();
			// list of positions of specific chars in keyword
			List<int> nItems = new List<int>();
			// get position of specific chars in keyword
			for (int i = 0; i < chars.Length; i++)
			{
				if (specificChars.ToCharArray().Contains(chars[i]))
					nItems.Add(i);
			}
			// combine specific chars in all position and generate all possible combinations
			foreach (string elem in Combinations(specificChars, nItems.Count).ToArray())
			{
				var selems = elem.ToCharArray();
				var sb = new StringBuilder(keyword);
				for (int i = 0; i < selems.Length; i++)
					sb[nItems[i]] = selems[i];
				retList.Add(sb.ToString());
			}
			return retList.Distinct().ToArray();
		}

		/// <summary>
		/// Make all possible combinations from specific chars
		/// </summary>
		/// <param name="setOfChars">characters that needed to provide combinations</param>
		/// <param name="countOfSpecificCharInKeyword">length specific chars found in keyword</param>
		private IEnumerable<string> Combinations(string setOfChars, int countOfSpecificCharInKeyword)
		{
			// Enumerates every string of the given length over setOfChars like an odometer whose
			// first digit turns fastest. The string made only of the first character comes first;
			// each step wraps indices that overflow to zero, advances the first one that does not,
			// rebuilds the buffer and restarts the scan through i = -1. For '0o' and length 2 it
			// yields '00', 'o0', '0o' and 'oo'. A length of zero yields one empty string, which
			// leaves the keyword unchanged.
			var buffer = new char[countOfSpecificCharInKeyword];
			var setOfIndices = new int[buffer.Length];
			for (int i = 0; i != buffer.Length; ++i)
				buffer[i] = setOfChars[0];
			yield return new string(buffer);
			for (int i = 0; i != buffer.Length; ++i)
			{
				if (++setOfIndices[i] == setOfChars.Length)
					setOfIndices[i] = 0;
				else
				{
					for (int j = 0; j != buffer.Length; ++j)
						buffer[j] = setOfChars[setOfIndices[j]];
					yield return new string(buffer);
					i = -1;
				}
			}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Commas are stripped before the name is placed in the URL, so 'A1,B2' opens BasePdfUrl
		/// followed by 'A1B2.pdf'; a null or empty value opens nothing.
		/// </summary>
		public static void OpenProductPage(string acme)
		{
			if (!string.IsNullOrEmpty(acme))
			{
				acme = acme.Replace(",", string.Empty);
				Device.OpenUri(new System.Uri(Constants.BasePdfUrl + acme + ".pdf"));
			}
		}

		#endregion
	}

	/// <summary>
	/// JustCheck selects the silent prefix check, ShouldDisplayError lets that check set NotFound
	/// to true, and RemovePreviousPage makes a full search call RemovePreviousPage after pushing
	/// its page.
	/// </summary>
	public class SearchOption
	{
		public bool JustCheck { get; set; }

		public bool ShouldDisplayError { get; set; }

		public bool RemovePreviousPage { get; set; }
	}

	public class PointsDataComparer : IEqualityComparer<PointsData>
	{

		public bool Equals(PointsData x, PointsData y)
		{
			// Two rows are equal when both Acme and Points match; hashing only Acme stays
			// consistent because equal rows always share it.
			return x.Acme == y.Acme && x.Points == y.Points;
		}

		public int GetHashCode(PointsData obj)
		{
			return obj.Acme.GetHashCode();
		}
	}
}
