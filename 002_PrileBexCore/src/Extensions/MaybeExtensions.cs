namespace PrileBex.Core.Extensions
{
    public static class MaybeExtensions
    {
        /// <summary>
        /// Wraps any value, null included; Maybe.HasValue then tells whether there is one.
        /// </summary>
        public static Maybe<T> ToMaybe<T>(this T value)
        {
            return new Maybe<T>(value);
        }
    }
}
