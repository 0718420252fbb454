using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// Iterates the pairs of a LeafNodeDictionary, table after table, and clears or removes in
    /// its live tables.
    /// </summary>
    public class PrinoVexDictEnum<TKey, TValue> : IEnumerator<KeyValuePair<TKey, TValue>>
    {
        #region private data members
        /// <summary>
        /// Holds the dictionary array of the LeafNodeDictionary itself, not a copy
        /// </summary>
        private Dictionary<TKey, TValue>[] m_DictArrList;

        /// <summary>
        /// Holds the index of the dictionary being iterated
        /// </summary>
        private int m_iDictIndex;

        /// <summary>
        /// Iterates the dictionary at m_iDictIndex; null until that dictionary is started
        /// </summary>
        private IEnumerator<KeyValuePair<TKey, TValue>> m_DictEnum = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes the iterator over the given dictionary array.
        /// </summary>
        /// <param name="p_DictArrList"> dictionary array of the LeafNodeDictionary </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrinoVexDictEnum(Dictionary<TKey, TValue>[] p_DictArrList)
        {
            m_DictArrList = p_DictArrList;
            Reset();
        }
        #endregion

        #region Properties
        public KeyValuePair<TKey, TValue> Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_DictEnum.Current; }
        }

        object IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Current; }
        }
        #endregion

        /// <summary>
        /// Moves to the next pair, going on to the next dictionary when one is done.
        /// </summary>
        /// <returns>Returns false once every dictionary is done.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MoveNext()
        {
            while (m_iDictIndex < m_DictArrList.Length)
            {
                if (m_DictEnum == null)
                    m_DictEnum = m_DictArrList[m_iDictIndex].GetEnumerator();
                if (m_DictEnum.MoveNext())
                    return true;
                m_DictEnum = null;
                m_iDictIndex++;
            }
            return false;
        }

        /// <summary>
        /// Sets the iterator back before the first pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            m_iDictIndex = 0;
            m_DictEnum = null;
        }

        /// <summary>
        /// The one iterator is handed out for every foreach, so ending one resets it for the next.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Clear all elements in every dictionary
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            for (int i = 0; i < m_DictArrList.Length; i++)
                m_DictArrList[i].Clear();
        }

        /// <summary>
        /// Removes the key from the first dictionary, in order, that holds it.
        /// </summary>
        /// <param name="key"> key to remove </param>
        /// <returns>Returns true if it found and deleted, or else returns false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(TKey key)
        {
            for (int i = 0; i < m_DictArrList.Length; i++)
            {
                if (m_DictArrList[i].Remove(key))
                    return true;
            }
            return false;
        }
    }
}
