/*
 * Data classes with public getters and setters for web service replies. Every class except
 * RewardProduct and Message extends ResponseBase. Those classes therefore carry Result, Success
 * and Message alongside their own fields.
 */
using System.Collections.Generic;

namespace CrossReferenceApp.Models
{
    /// <summary>
    /// The signed-in user; saved to settings as JSON, all but the password, so every member has a setter.
    /// </summary>
    public class UserData : ResponseBase
    {
        public string UserName { get; set; }
        /// <summary>
        /// Newtonsoft skips this member both when writing and when reading JSON. The password
        /// therefore never reaches the saved settings, and any password in a parsed reply is
        /// ignored.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Password { get; set; }
        public string Token { get; set; }
        public string UserType { get; set; }
        /// <summary>
        /// An enum value, so a missing or unknown role in the reply leaves the enum's default.
        /// </summary>
        public RoleType Role { get; set; }
    }

    public class TokenResponse : ResponseBase
    {
        public string Token { get; set; }
    }

    public class MessageResponse : ResponseBase
    {
        public string Title { get; set; }
        /// <summary>
        /// The rows of the message list, typed by the Message class below, not by the inherited
        /// Message string.
        /// </summary>
        public List<Message> ListOfMsg { get; set; }
    }

    /// <summary>
    /// A list row: a header when Group is set, a separator when Separator is above 0, otherwise a
    /// text line.
    /// </summary>
    public class Message
    {
        public string Group { get; set; }
        public string Text { get; set; }
        public int Separator { get; set; }
        /// <summary>
        /// An empty string counts the same as a null Group, so such a row is not a header.
        /// </summary>
        public bool IsHeader => !string.IsNullOrEmpty(Group);
        /// <summary>
        /// Zero or negative Separator means an ordinary text row. The two flags are computed
        /// independently, so a row with both Group and Separator set reports true for both.
        /// </summary>
        public bool IsSeparator => Separator > 0;
    }

    public class NewItemsResponse : ResponseBase
    {
        public int Promotions { get; set; }
        public int Messages { get; set; }
        public int Lotteries { get; set; }
    }

    public class RewardResponse : ResponseBase
    {
        public int TotalClaimedProducts { get; set; }
        public int TotalEarnedPoints { get; set; }
        public int AvailablePoints { get; set; }
        /// <summary>
        /// FeaturedProducts and RecentPurchases use the small RewardProduct shape: a name and a
        /// point value only.
        /// </summary>
        public List<RewardProduct> FeaturedProducts { get; set; }
        public List<RewardProduct> RecentPurchases { get; set; }
    }

    public class RewardProduct
    {
        public string Name { get; set; }
        public int Points { get; set; }
    }

    public class ProductPointsResponse : ResponseBase
    {
        public int Points { get; set; }
    }

    public class ProfileResponse : ResponseBase
    {
        public string Name { get; set; }
        public string Company { get; set; }
        public string Country { get; set; }
        public string StreetAddr { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }
        public string Phone { get; set; }
        public string Organization { get; set; }
        public bool IsLocationStore { get; set; }
    }

    public class ReportResponse : ResponseBase
    {
        public List<ReportModel> PendingReports { get; set; }
    }
}
