// Stand-in for the Android device's APIs (Android.Graphics, Android.Util), used because no Android
// SDK or device is available here. Nothing is rasterised: a Path describes its figures as text and
// a Canvas records the clips applied to it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public class RectF
    {
        public float Left, Top, Right, Bottom;

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public class Path
    {
        public enum Direction { Cw, Ccw }

        readonly List<string> _parts = new List<string>();

        public void Reset() => _parts.Clear();

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) =>
            _parts.Add(string.Format(CultureInfo.InvariantCulture, "roundrect {0},{1},{2},{3} r={4},{5}", rect.Left, rect.Top, rect.Right, rect.Bottom, rx, ry));

        public void Close() => _parts.Add("closed");

        /// <summary>E.g. "roundrect 0,0,200,100 r=20,20 closed"; "empty" for an empty path.</summary>
        public override string ToString() => _parts.Count == 0 ? "empty" : string.Join(" ", _parts);
    }

    public class Canvas
    {
        /// <summary>Every path clipped to, in order.</summary>
        public List<Path> Clips { get; } = new List<Path>();

        public int SaveCount { get; private set; } = 1;

        /// <summary>Saves the clip state; returns the save count to restore to.</summary>
        public int Save() => SaveCount++;

        public void ClipPath(Path path) => Clips.Add(path);

        public void Restore() => SaveCount--;
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density;
        public int WidthPixels;
        public int HeightPixels;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public static class TypedValue
    {
        /// <summary>Converts a dimension in <paramref name="unit"/> to pixels.</summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Px => value,
            ComplexUnitType.Dip or ComplexUnitType.Sp => value * metrics.Density,
            _ => throw new ArgumentOutOfRangeException(nameof(unit)),
        };
    }
}
