namespace PrileBex.Core.Extensions
{
    using System;

    public static class DoubleExtensions
    {
        /// <summary>
        /// Readings and coordinates have at most a few decimals, so values closer than this are
        /// the same value.
        /// </summary>
        const double Tolerance = 0.000001;

        public static bool AboutEquals(this double value, in double other)
        {
            return Math.Abs(value - other) < Tolerance;
        }
    }
}
