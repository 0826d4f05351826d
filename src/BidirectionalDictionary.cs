using System.Collections;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// A one-to-one map that can be read both ways: GetB maps an A to its B and GetA maps a B back
    /// to its A. Add throws if an A or a B is already present, since either would break the
    /// inverse. A value that is not in the map is returned unchanged.
    /// </summary>
    class BidirectionalDictionary<T> : IEnumerable<KeyValuePair<T, T>>
    {
        private readonly Dictionary<T, T> aToB = new Dictionary<T, T>();
        private readonly Dictionary<T, T> bToA = new Dictionary<T, T>();

        public void Add(T a, T b)
        {
            aToB.Add(a, b);
            bToA.Add(b, a);
        }

        public T GetB(T a) => aToB.TryGetValue(a, out T b) ? b : a;

        public T GetA(T b) => bToA.TryGetValue(b, out T a) ? a : b;

        public IEnumerator<KeyValuePair<T, T>> GetEnumerator() => aToB.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
