using System;

namespace PrileBex.Core
{
    public sealed class Maybe<T>
    {
        public static Maybe<T> None { get; } = new Maybe<T>(default);

        public Maybe(T value)
        {
            Value = value;
        }

        public T Value { get; }

        /// <summary>
        /// default(T) also counts as no value: new Maybe&lt;int&gt;(0).HasValue is false, and so is
        /// a Maybe holding false.
        /// </summary>
        public bool HasValue => !(Value is null || Value.Equals(default(T)));

        public TOutput Match<TOutput>(Func<T, TOutput> some, Func<TOutput> none)
        {
            if (HasValue)
                return some(Value);
            return none();
        }
    }
}
