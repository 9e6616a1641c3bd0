// Stand-in for Mono.Android's Android.Graphics, Android.Graphics.Drawables and Android.Util.
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color(int argb) { this.argb = argb; }

		public byte A { get { return (byte)(argb >> 24); } }
		public byte R { get { return (byte)(argb >> 16); } }
		public byte G { get { return (byte)(argb >> 8); } }
		public byte B { get { return (byte)argb; } }

		public static Color Argb(int a, int r, int g, int b)
		{
			return new Color((a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff));
		}

		public int ToArgb() { return argb; }

		public static implicit operator int(Color color) { return color.argb; }

		public override string ToString() { return $"#{(uint)argb:X8}"; }
	}

	public sealed class Rect : Java.Lang.Object
	{
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
	}

	public enum TypefaceStyle { Normal = 0 }

	public class Typeface : Java.Lang.Object
	{
		Typeface(string name, TypefaceStyle style) { Name = name; Style = style; }

		// The family name, or the asset path for a font file.
		public string Name { get; }
		public TypefaceStyle Style { get; }

		public static Typeface Create(string familyName, TypefaceStyle style) { return new Typeface(familyName, style); }

		/// <summary>
		/// Android reads the font file and throws when the asset is missing. This stub never opens
		/// the asset: any non-null path gives a Typeface named after it.
		/// </summary>
		public static Typeface CreateFromAsset(AssetManager mgr, string path)
		{
			if (path == null) throw new System.ArgumentNullException(nameof(path));
			return new Typeface(path, TypefaceStyle.Normal);
		}
	}
}

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		// None of these drawables carries padding of its own.
		public virtual bool GetPadding(Rect padding)
		{
			padding.Left = padding.Top = padding.Right = padding.Bottom = 0;
			return false;
		}
	}

	// What Resources.GetDrawable returns: the drawable resource of that id and name.
	public sealed class ResourceDrawable : Drawable
	{
		internal ResourceDrawable(int id, string name) { Id = id; Name = name; }

		public int Id { get; }
		public string Name { get; }

		public override string ToString() { return "@drawable/" + Name; }
	}

	public enum ShapeType { Rectangle = 0 }

	public class GradientDrawable : Drawable
	{
		float[] cornerRadii;

		public ShapeType Shape { get; private set; }
		public ColorStateList Color { get; private set; }
		public int StrokeWidth { get; private set; }
		public Android.Graphics.Color StrokeColor { get; private set; }

		public void SetShape(ShapeType shape) { Shape = shape; }
		public void SetCornerRadii(float[] radii) { cornerRadii = radii; }
		public float[] GetCornerRadii() { return cornerRadii; }
		public void SetColor(int argb) { Color = new ColorStateList(new[] { new int[0] }, new[] { argb }); }
		public void SetStroke(int width, Android.Graphics.Color color) { StrokeWidth = width; StrokeColor = color; }
	}

	public class StateListDrawable : Drawable
	{
		readonly List<int[]> stateSets = new List<int[]>();
		readonly List<Drawable> drawables = new List<Drawable>();

		public void AddState(int[] stateSet, Drawable drawable) { stateSets.Add(stateSet); drawables.Add(drawable); }

		public int StateCount { get { return stateSets.Count; } }
		public int[] GetStateSet(int index) { return stateSets[index]; }
		public Drawable GetStateDrawable(int index) { return drawables[index]; }

		// The first entry whose state spec matches wins.
		public int FindStateDrawableIndex(int[] stateSet)
		{
			return stateSets.FindIndex(spec => Util.StateSet.StateSetMatches(spec, stateSet));
		}
	}

	public class RippleDrawable : Drawable
	{
		public RippleDrawable(ColorStateList color, Drawable content, Drawable mask) { EffectColor = color; Content = content; Mask = mask; }

		public ColorStateList EffectColor { get; }
		public Drawable Content { get; }
		public Drawable Mask { get; }
	}
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	public class StateSet
	{
		public static IList<int> WildCard { get; } = new int[0];

		// A positive entry must be in the state set, a negative one must not.
		public static bool StateSetMatches(int[] stateSpec, int[] stateSet)
		{
			return stateSpec.All(s => s > 0 ? stateSet.Contains(s) : !stateSet.Contains(-s));
		}
	}
}
