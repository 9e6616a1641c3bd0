/*
 * Checks the two-way mapping between country and state codes and picker texts: country names to
 * codes and back, empty to empty, and a state code to "code (name)" text and back.
 */
using CrossReferenceApp.ViewModels;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // The profile pages turn the server's country and state codes into picker texts and back.
    public class CountryStateHelperTests
    {
        [Fact]
        public void CountryAndStateMapBothWays()
        {
            Assert.Equal("CAN", CountryStateHelper.GetCountryValue("Canada"));
            Assert.Equal("USA", CountryStateHelper.GetCountryValue("United States"));
            Assert.Equal("", CountryStateHelper.GetCountryValue(""));
            Assert.Equal("United States", CountryStateHelper.GetDisplayCountry("USA"));
            Assert.Equal("Canada", CountryStateHelper.GetDisplayCountry("CAN"));
            Assert.Equal("NY (New York)", CountryStateHelper.GetDisplayState(1, "NY"));
            Assert.StartsWith("ON", CountryStateHelper.GetDisplayState(2, "ON"));
            // A state code unknown for that country index yields null, not a text.
            Assert.Null(CountryStateHelper.GetDisplayState(1, "ZZ"));
            Assert.Equal("NY", CountryStateHelper.GetValueState("NY (New York)"));
        }
    }
}
