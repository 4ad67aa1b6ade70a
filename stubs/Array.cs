// Stand-in for UnityScript.Lang.Array, UnityScript's growable list, not the real one: the members
// that the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        List<object> items = new List<object>();

        public int length => items.Count;

        /// <summary>
        /// Read-only, unlike UnityScript's settable indexer.
        /// </summary>
        public object this[int index] => items[index];

        public void Add(object value)
        {
            items.Add(value);
        }

        public void Sort()
        {
            items.Sort();
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
