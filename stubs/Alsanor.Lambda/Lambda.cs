// Stand-in for Alsanor.Lambda: Unit (Data), Maybe and Either (Control.Monad); Control.Concurrent holds nothing
// the game uses but its namespace.
using System;

namespace Alsanor.Lambda.Data
{
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = default(Unit);
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }
}

namespace Alsanor.Lambda.Control.Monad
{
    public struct Maybe<T>
    {
        public bool HasValue { get; }
        readonly T _value;
        internal Maybe(T value) { _value = value; HasValue = true; }
        public T Value => HasValue ? _value : throw new InvalidOperationException("Maybe<" + typeof(T).Name + "> has no value");
        public TR Match<TR>(Func<T, TR> just, Func<TR> nothing) => HasValue ? just(_value) : nothing();
    }

    public static class Maybe
    {
        public static Maybe<T> Return<T>(T value) => value == null ? default(Maybe<T>) : new Maybe<T>(value);
        public static Maybe<T> Nothing<T>() => default(Maybe<T>);
    }

    public struct Either<L, R>
    {
        public bool IsLeft { get; }
        public L Left { get; }
        public R Right { get; }
        internal Either(bool isLeft, L left, R right) { IsLeft = isLeft; Left = left; Right = right; }
    }

    public static class Either
    {
        public static Either<L, R> FromLeft<L, R>(L left) => new Either<L, R>(true, left, default(R));
        public static Either<L, R> FromRight<L, R>(R right) => new Either<L, R>(false, default(L), right);
        public static TR From<L, R, TR>(Either<L, R> either, Func<L, TR> left, Func<R, TR> right) =>
            either.IsLeft ? left(either.Left) : right(either.Right);
    }
}

namespace Alsanor.Lambda.Control.Concurrent
{
    public static class ConcurrentNamespace { }
}
