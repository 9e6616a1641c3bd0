/*
 * Keeps the app's fixed values in one class: server and web addresses, file names, storage and
 * settings keys, API action names, and the texts of user messages and dialog titles. Every member
 * is public and static, so callers read them without an instance. For example, App reads
 * USER_COOKIE_KEY to find the saved user. Members marked const are fixed at compile time. The
 * static string and bool fields are ordinary fields that code may reassign while the app runs.
 */
using Xamarin.Forms;

namespace CrossReferenceApp
{
    public class Constants
    {
        /// <summary>
        /// AppVersion is a static field, not a const. Its value is read from this class at runtime
        /// rather than copied into calling code when that code is compiled.
        /// </summary>
        public static string AppVersion = "1.0.8LocalPdfVersion";

		/// <summary>
		/// This is a mutable static flag. Any assignment changes the value seen by every later
		/// reader for the rest of the process.
		/// </summary>
		public static bool FIXED_TO_CONTRACTOR_TYPE = true;

		/// <summary>
		/// The web, API and link bases share one host. BaseLinkUrl ends with a slash, so a relative
		/// name can be appended directly, and both legal pages sit under that same library path.
		/// </summary>
		public static string BaseWebUrl = "https://loyalty.lorbefen.example";
		public static string BaseApiUrl = "https://loyalty.lorbefen.example/Loyalty";
		public static string BaseLinkUrl = "https://loyalty.lorbefen.example/Library/";
		public static string LegalUrl_Eula = "https://loyalty.lorbefen.example/Library/EULA";
		public static string LegalUrl_Loyalty = "https://loyalty.lorbefen.example/Library/Terms";
		/// <summary>
		/// BasePdfUrl ends with a slash, and CatalogPdfFileUrl is that base plus catalog.pdf. Each
		/// is its own literal, so changing the base does not move the catalog address.
		/// </summary>
		public static string BasePdfUrl = "http://loyalty.lorbefen.example/pdf/";
		public static string CompanyUrl = "http://www.lorbefen.example";

		public static string CatalogPdfFileUrl = "http://loyalty.lorbefen.example/pdf/catalog.pdf";
		/// <summary>
		/// This is the geocoding endpoint that answers in JSON. The key below is a const, so its
		/// value is compiled into any assembly that reads it.
		/// </summary>
		public static string GeocodeApiUrl = "https://maps.googleapis.com/maps/api/geocode/json";
        public const string GoogleApiKey = "YOUR_GOOGLE_API_KEY";

        //file name
        public const string CatalogPdfFileName = "Catalog.pdf";
        /// <summary>
        /// The two catalog file names differ in case and prefix and are not derived from each
        /// other. A caller must pick the one it means.
        /// </summary>
        public const string SavedCatalogPdfFileName = "LORBEFEN_Catalog.pdf";

        // UI Labels
        public const string LABEL_LOYALTY_PROGRAM_DESCRIPTION = "LORBEFEN's Customer Loyalty Program allows contractors who purchase and install LORBEFEN products to earn rewards.\nBuy LORBEFEN and get rewards!\n\nCurrently only available in US and Canada.";
        /// <summary>
        /// Label texts are consts. Editing one takes effect only in assemblies rebuilt against this
        /// class.
        /// </summary>
        public const string LABEL_LOGIN_DESCRIPTION = "";
        public const string LABEL_ABOUT1 = "";
        public const string LABEL_ABOUT2A = "";
        public const string LABEL_ABOUT2B = "";
        public const string LABEL_ABOUT3 = "";

        // Debug Values
        public const string API_ADMIN_TOKEN_VALUE = "YOUR_API_ADMIN_TOKEN";
        /// <summary>
        /// REQUEST_TIMEOUT is a bare int with no unit in its type. The code that reads it decides
        /// what 5 counts.
        /// </summary>
        public const int REQUEST_TIMEOUT = 5;

        // StorageFile Names
        public const string CREFERENCE_DATA = "productxref";
        /// <summary>
        /// These are the names under which data sets are stored, one name per set. Two sets given
        /// the same name would address the same stored entry.
        /// </summary>
        public const string DISTRIBUTOR_DATA = "distributors";
        public const string REDEEM_DATA = "redeempoints";
        public const string DATA_VERSION = "links";

        // REDEEM
        public const int REDEEM_STARTING_REV = 4;

        #region URL RESOURCES
        /// <summary>
        /// Most resource constants here have a matching action constant in the ACTIONS region by
        /// name, for example USER_LOGIN_RESOURCE with ACTION_LOGIN and USER_SCAN_RESOURCE with
        /// ACTION_SCAN.
        /// </summary>
        public const string USER_TOKEN_RESOURCE = "";
        public const string USER_LOGIN_RESOURCE = "";
        public const string USER_SIGNUP_RESOURCE = "";
        public const string USER_CHANGE_PASSWORD_RESOURCE = "";
        public const string USER_CHANGE_EMAIL_RESOURCE = "";
        public const string USER_FORGOT_USERNAME_RESOURCE = "";
        public const string USER_RESET_PASSWORD_REQUEST_RESOURCE = "";
        public const string USER_SET_NEW_PASSWORD_RESOURCE = "";
        public const string USER_SCAN_RESOURCE = "";
        public const string USER_REP_SCAN_RESOURCE = "";
        public const string REWARDS_VIEW_RESOURCE = "";
        public const string REWARDS_REP_VIEW_RESOURCE = "";
        public const string REWARDS_PRODUCT_POINTS_RESOURCE = "";
        public const string REWARDS_SHIP_PRODUCT_RESOURCE = "";
        public const string ACTION_ACCOUNT_CHECK_NEW_ITEMS_RESOURCE = "";
        public const string REWARDS_LOAD_POINTS_HISTORY_RESOURCE = "";
        public const string REWARDS_LOAD_CLAIM_HISTORY_RESOURCE = "";
        public const string REWARDS_LOAD_VISIT_HISTORY_RESOURCE = "";
        public const string REWARDS_LOAD_SOLD_HISTORY_RESOURCE = "";
        public const string REWARDS_LOAD_REP_POINTS_HISTORY_RESOURCE = "";
        public const string ACCOUNT_LOAD_PROMOTION_RESOURCE = "";
        public const string ACCOUNT_LOAD_MESSAGES_RESOURCE = "";
        public const string ACCOUNT_LOAD_LOTTORIES_RESOURCE = "";
        public const string ACCOUNT_LOAD_PENDING_REPORT_RESOURCE = "";
        public const string ACCOUNT_LOAD_REPORT_HISTORY_RESOURCE = "";
        public const string ACCOUNT_VIEW_REPORT_RESOURCE = "";
        public const string ACCOUNT_SEND_REPORT_RESOURCE = "";
        public const string ACCOUNT_GET_PROFILE_RESOURCE = "";
        public const string ACCOUNT_SAVE_PROFILE_RESOURCE = "";
        #endregion

        #region ACTIONS
        public const string ACTION_TOKEN = "getToken";
        public const string ACTION_LOGIN = "login";
        public const string ACTION_FORGOT_USERNAME = "accountForgetUserName";
        /// <summary>
        /// ACTION_NEW_PASSWORD and ACTION_RESET_PASSWORD hold the same string. Code that compares
        /// action values cannot tell them apart.
        /// </summary>
        public const string ACTION_NEW_PASSWORD = "accountResetPassword";
        public const string ACTION_RESET_PASSWORD = "accountResetPassword";
        public const string ACTION_ADD_SHARED_USER = "thermostatSetShareWith";
        public const string ACTION_SIGNUP = "createUser";
        public const string ACTION_SAVE_PASSWORD = "accountChangePassword";
        public const string ACTION_SAVE_EMAIL = "accountChangeEmail";

        /// <summary>
        /// The rep variants of scan, rewards view and points history are separate actions, each
        /// with its own resource constant above.
        /// </summary>
        public const string ACTION_SCAN = "sendScan";
        public const string ACTION_REP_SCAN = "sendRepScan";

        public const string ACTION_REWARDS_VIEW = "viewRewards";
        public const string ACTION_REWARDS_REP_VIEW = "viewRepRewards";
        public const string ACTION_REWARDS_VIEW_PRODUCT_POINTS = "getProductPoints";
        public const string ACTION_REWARDS_SHIP_PRODUCT = "sendClaim";
        public const string ACTION_REWARDS_LOAD_POINTS_HISTORY = "viewPointHistory";
        public const string ACTION_REWARDS_LOAD_CLAIM_HISTORY = "viewClaimHistory";
        public const string ACTION_REWARDS_LOAD_VISIT_HISTORY = "viewVisitHistory";
        public const string ACTION_REWARDS_LOAD_SOLD_HISTORY = "viewSoldHistory";
        public const string ACTION_REWARDS_LOAD_REP_POINTS_HISTORY = "viewRepPointHistory";

        /// <summary>
        /// Unlike the other account actions, the resource paired with this one is named
        /// ACTION_ACCOUNT_CHECK_NEW_ITEMS_RESOURCE.
        /// </summary>
        public const string ACTION_ACCOUNT_CHECK_NEW_ITEMS = "checkNewMessages";
        public const string ACTION_ACCOUNT_LOAD_PROMOTION = "viewPromotions";
        public const string ACTION_ACCOUNT_LOAD_MESSAGES = "viewMessages";
        public const string ACTION_ACCOUNT_LOAD_LOTTORIES = "viewLotteries";
        public const string ACTION_ACCOUNT_LOAD_PENDING_REPORT = "getPendingReports";
        public const string ACTION_ACCOUNT_LOAD_REPORT_HISTORY = "getReportHistory";
        public const string ACTION_ACCOUNT_VIEW_REPORT = "viewReport";
        public const string ACTION_ACCOUNT_SEND_REPORT = "sendReport";
        public const string ACTION_ACCOUNT_GET_PROFILE = "getProfile";
        public const string ACTION_ACCOUNT_SAVE_PROFILE = "changeProfile";
        #endregion

        #region MESSAGE CONSTANTS
        /// <summary>
        /// These are message bodies for user alerts. The matching dialog titles follow in the
        /// TITLES group.
        /// </summary>
        public const string MSG_NO_INTERNET_MESSAGE = "Not connected to the internet. Please check your network settings.";
        public const string MSG_UNHANDLED_ERROR = "Oops something went wrong. We're working on getting this fixed as soon as we can. Please try again later. ";
        public const string MSG_INTERNET_ISSUE = "Failed to communicate with the server. Please check your internet connection and try again.";
        public const string MSG_GPS_DISABLED_MESSAGE = "Please enable Location in your phone settings.";
        public const string MSG_CR_INVALID_FIELD = "Please complete one of the fields in order to search Cross Reference data.";
        public const string MSG_DIS_INVALID_FIELD = "Please complete at least one of the fields in order to search Distributor.";
        public const string MSG_FIELD_REQUIRED = "Please complete all the fields in red to continue.";
        public const string MSG_EMAIL_INVALID = "Email format is incorrect";
        public const string MSG_Rep_INVALID = "RepID is incorrect";
        public const string MSG_Phone_INVALID = "Phone number is incorrect";
        /// <summary>
        /// The six-character minimum appears only in this text. No length constant backs it here,
        /// so a rule change means editing the message as well.
        /// </summary>
        public const string MSG_PASSWORD_ERROR = "Password must be at least 6 characters long.";
        public const string MSG_PASSWORD_ERROR2 = "Confirm Password and Password must be equal.";
        public const string MSG_EMAIL_ERROR = "Confirm Email and Email must be equal.";
        public const string MSG_EMAIL_ERROR2 = "Confirm Email and New Email must be equal.";
        /// <summary>
        /// Separate messages cover US zip codes and Canadian postal codes. These are the two
        /// countries named in LABEL_LOYALTY_PROGRAM_DESCRIPTION.
        /// </summary>
        public const string MSG_Zipcode_ERROR1 = "Invalid US zipcode.";
        public const string MSG_Zipcode_ERROR2 = "Invalid Canadian postal code.";
        public const string MSG_POINTS_ERROR = "You don't have enough points to redeem selected products.";
        public const string MSG_REPID_ERROR = "Confirm RepID and RepID must be equal.";
        public const string MSG_FREE_PRODUCTS_ERROR = "Please add products to be shipped.";

        // TITLES
        public const string MSG_TITLE_ERROR = "Error";
        public const string MSG_TITLE_GPS_DISABLED = "Location setting is disabled";
        public const string MSG_TITLE_ADDDEVICE = "Add Device";
        public const string MSG_TITLE_REWARDS_NOT_ENOUGH_POINTS = "Not enough Points";
        public const string MSG_TITLE_REWARDS_NOT_PRODUCTS = "Products not chosen";
        public const string MSG_TITLE_INVALIDFIELDS = "Invalid Fields";
        public const string MSG_TITLE_INVALID_PASSWORD = "Invalid Password";
        public const string MSG_TITLE_INVALID_EMAIL = "Invalid Email";
        public const string MSG_TITLE_INCORRECT_VALUE = "Incorrect value";
        public const string MSG_TITLE_Zipcode = "Invalid Zipcode";
        public const string MSG_TITLE_Phone = "Invalid Phone Number";
        public const string MSG_TITLE_Rep = "Invalid RepID";
        public const string MSG_TITLE_CONFIRM = "Confirm";
        /// <summary>
        /// MSG_TITLE_CHART_DATA and MSG_TITLE_CONFIRM both hold the text "Confirm".
        /// </summary>
        public const string MSG_TITLE_CHART_DATA = "Confirm";
        #endregion

        // Text Check for Points
        public const int PARTNUM_CHECK_LENGTH = 3;
        /// <summary>
        /// POINTS is the unit text for point amounts, kept next to the part-number length of 3.
        /// </summary>
        public const string POINTS = "pts";

        // Settings
        public const string EULA_DISPLAYED_KEY = "EULA_DISPLAYED_KEY";

        // Contact Us
        public const string CONTACT_ADDRESS = "LORBEFEN Corp\n100 Example Street\nSpringfield, NY 00000\nUnited States";
        /// <summary>
        /// The contact values are consts. The social links are complete addresses, unlike the base
        /// URLs above, which expect a suffix.
        /// </summary>
        public const string CONTACT_EMAIL = "info@lorbefen.example";
        public const string CONTACT_PHONE = "1-800-555-0100";
        public const string CONTACT_EMAIL_SUBJECT = "";
        public const string CONTACT_FACEBOOK_URL = "https://www.facebook.com/pages/LORBEFEN/100000000000000";
        public const string CONTACT_TWITTER_URL = "https://twitter.com/lorbefen";
        public const string CONTACT_LINKEDIN_URL = "https://www.linkedin.com/company/lorbefen";

        // ServerResponse Error Check
        public const string SERVER_TOKEN_ERROR_WORDS_1 = "token";
        /// <summary>
        /// The two words are kept as separate constants, so each can be tested against a server
        /// reply on its own.
        /// </summary>
        public const string SERVER_TOKEN_ERROR_WORDS_2 = "login";

        // Cookies
        public const string USER_COOKIE_KEY = "USER_KEY";
        /// <summary>
        /// USER_COOKIE_KEY is the settings key whose JSON App deserializes into the current user at
        /// startup. USER_HAS_ACCOUNT_KEY is a separate key.
        /// </summary>
        public const string USER_HAS_ACCOUNT_KEY = "HasAccount";

        // Firebase Cloud Messaging
        public const string FCM_TOKEN_KEY = "fcm_token";

        /// <summary>
        /// These four keys are static fields rather than consts, like the URLs above, so they can
        /// be reassigned at runtime. The other settings keys in this class are consts.
        /// </summary>
        public static string IS_SECOND_START_KEY = "IsSecondStart";
        public static string PDF_FILE_PATH = "pdfFilePath";
        public static string PDF_VERSION = "pdfVersion";
		public static string POINTS_VERSION = "pointsVersion";


	}
}
