/*
 * Two objects count as equal when their extracted keys are equal under the given comparer, or
 * under V's default comparer with the one-argument constructor. Hashing uses the same key and
 * comparer, so equal objects always get equal hash codes.
 */
using System;
using System.Collections.Generic;

namespace CaldaRen
{
    /// <summary>
    /// 按 keySelector 取出的键比较两个对象（Distinct 用）
    /// </summary>
    public class CommonEqualityComparer<T, V> : IEqualityComparer<T>
    {
        private readonly Func<T, V> keySelector;
        private readonly IEqualityComparer<V> comparer;

        public CommonEqualityComparer(Func<T, V> keySelector, IEqualityComparer<V> comparer)
        {
            this.keySelector = keySelector;
            this.comparer = comparer;
        }

        public CommonEqualityComparer(Func<T, V> keySelector)
            : this(keySelector, EqualityComparer<V>.Default)
        {
        }

        public bool Equals(T x, T y)
        {
            return comparer.Equals(keySelector(x), keySelector(y));
        }

        public int GetHashCode(T obj)
        {
            return comparer.GetHashCode(keySelector(obj));
        }
    }
}
