using System;
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Equality comparers built from functions; without functions, data objects are equal by Id.
    /// </summary>
    public static class FunctionEqualityComparerFactory
    {
        public static IEqualityComparer<T> Create<T>() where T : JalrotorData =>
            new FunctionEqualityComparer<T>((x, y) => x?.Id == y?.Id, d => d?.Id.GetHashCode() ?? 0);

        private class FunctionEqualityComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> _equals;
            private readonly Func<T, int> _getHashCode;

            public FunctionEqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
            {
                _equals = equals;
                _getHashCode = getHashCode;
            }

            public bool Equals(T x, T y) => _equals(x, y);

            public int GetHashCode(T obj) => _getHashCode(obj);
        }
    }
}
