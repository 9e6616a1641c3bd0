/*
 * Maps a Xamarin.Forms font to the file name of a bundled font. Roboto resolves to its bold or
 * regular file by the Bold flag, FontAwesome to its single file, and any other family to null.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using CrossReferenceApp.Droid.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Font = Xamarin.Forms.Font;

namespace CrossReferenceApp.Droid.Utils
{
    public static class FontHelper
    {
        public static string GetFontFileName(Font font)
        {
            // Bold Roboto is checked first so it does not fall through to the regular file. Family
            // names are matched exactly, and attributes other than Bold are ignored.
            if (font.FontFamily == "Roboto" && font.FontAttributes.HasFlag(FontAttributes.Bold))
            {
                return "Roboto-Bold.ttf";
            }

            if (font.FontFamily == "Roboto")
            {
                return "Roboto-Regular.ttf";
            }
            if (font.FontFamily == "FontAwesome")
            {
                return "FontAwesome.otf";
            }

            return null;
        }
    }
}
