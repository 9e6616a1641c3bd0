using Color = Android.Graphics.Color;

namespace CrossReferenceApp.Utils
{
    public class ColorHelper
    {
        private Color color;

        public ColorHelper(Color color)
        {
            this.color = color;
        }

        /// <summary>
        /// Scales each colour channel by 1 - factor; alpha is kept.
        /// </summary>
        public Color Darker(float factor)
        {
            return Color.Argb(color.A, (int)(color.R * (1 - factor)), (int)(color.G * (1 - factor)), (int)(color.B * (1 - factor)));
        }
    }
}
