using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Logger;
namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// Dictionary that spreads its items over several inner dictionaries.
    /// </summary>
    [Serializable]
    public class LeafNodeDictionary<TKey, TValue>
    {
        #region private data members
        /// <summary>
        /// Holds the lock object used to synchronize access to the dictionaries.
        /// </summary>
        private Object lockObject = null;

        /// <summary>
        /// Holds the list of dictionary to store the messages
        /// </summary>
        internal Dictionary<TKey, TValue>[] m_DictArrList;

        /// <summary>
        /// Holds the no of items has been loaded
        /// </summary>
        internal int m_iTotalCount;

        /// <summary>
        /// to iterate the elements in LeafNodeDictionary
        /// </summary>
        private PrinoVexDictEnum<TKey, TValue> m_SysIEnum = null;


        #endregion

        /// <summary>
        /// One logger shared by every instance and every type argument of this generic class.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new ExceptionLogger("TORTEZA.OLMReader");

        #region Constants

        public string CLASS_NAME;		// Holds the class name
        public string METHOD_NAME;		// Holds the method name
        //Dictionary Array Size.
        internal static int g_iNoOfDicts = 5;
        private const int MAX_LIMIT = 20000000;
        #endregion

        #region Properties
        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_iTotalCount; }
        }

        /// <summary>
        /// A missing key yields default(TValue) rather than throwing, so a stored default value and
        /// a missing key look the same.
        /// </summary>
        public TValue this[TKey key]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                TValue v = default(TValue);
                TryGetValue(key, out v);
                return v;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// default constructor
        /// Initializes the default dictionary array size. And the default enumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LeafNodeDictionary()
        {
            CLASS_NAME = "LeafNodeDictionary";
            METHOD_NAME = "LeafNodeDictionary";

            m_iTotalCount = 0;
            // The table count is static, so building any instance resets it for all others; each
            // instance keeps its own array length, which is why the loops use
            // m_DictArrList.Length.
            g_iNoOfDicts = 5;
            m_DictArrList = new Dictionary<TKey, TValue>[g_iNoOfDicts];
            for (int i = 0; i < g_iNoOfDicts; i++)
                m_DictArrList[i] = new Dictionary<TKey, TValue>();

            m_SysIEnum = new PrinoVexDictEnum<TKey, TValue>(m_DictArrList);
            lockObject = new Object();
        }

        /// <summary>
        /// Parameterized the default constructor
        /// Initializes the Parameterized dictionary array szie. and Parameterized Enumerator.
        /// </summary>
        /// <param name="p_iDictArraySize"> dictionary Array size</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LeafNodeDictionary(int p_iDictArraySize)
        {
            CLASS_NAME = "LeafNodeDictionary";
            METHOD_NAME = "LeafNodeDictionary";

            m_iTotalCount = 0;
            // Zero or a negative size falls back to five tables.
            if (p_iDictArraySize > 0)
                g_iNoOfDicts = p_iDictArraySize;
            else
                g_iNoOfDicts = 5;

            m_DictArrList = new Dictionary<TKey, TValue>[g_iNoOfDicts];
            for (int i = 0; i < g_iNoOfDicts; i++)
                m_DictArrList[i] = new Dictionary<TKey, TValue>();

            // The enumerator is built over this same array, so Clear and Remove act on the live
            // tables through it.
            m_SysIEnum = new PrinoVexDictEnum<TKey, TValue>(m_DictArrList);
            lockObject = new Object();
        }
        #endregion
        /// <summary>
        /// Fetch the specified key in LeafNodeDictionary if it is found TryGetValue returns true and value will be out to the user.
        /// </summary>
        /// <param name="key">key to fetch value</param>
        /// <param name="value">value corresponding to key</param>
        /// <returns>Returns true if the key is found other wise false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetValue(TKey key, out TValue value)
        {
            METHOD_NAME = "TryGetValue";
            bool res = false;
            value = default(TValue);
            try
            {
                lock (lockObject)
                {
                    // Tables are searched in order and the first match wins; a key held in two
                    // tables returns the value from the lowest one.
                    for (int i = 0; i < m_DictArrList.Length; i++)
                    {
                        // Empty tables are skipped, so lookups in a sparsely filled store touch
                        // only the tables in use.
                        if (m_DictArrList[i].Count > 0)
                        {
                            res = this.m_DictArrList[i].TryGetValue(key, out value);
                            if (res)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception oErr)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.Message);
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.StackTrace);
                // Any failure inside the lookup reports the key as absent and leaves value at its
                // default.
                return false;
            }
            return res;
        }
        /// <summary>
        /// Fetch the speccified key in LeafNodeDictionary
        /// </summary>
        /// <param name="key"> key to fetch value </param>
        /// <returns> Returns true if the key is found other wise false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsKey(TKey key)
        {
            METHOD_NAME = "ContainsKey";
            TValue value = default(TValue);
            bool res = false;
            try
            {
                res = this.TryGetValue(key, out value);
            }
            catch (Exception oErr)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.Message);
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.StackTrace);
                return false;
            }
            return res;
        }

        /// <summary>
        /// Add an item to the LeafNodeDictionary
        /// </summary>
        /// <param name="key"> user specified key value </param>
        /// <param name="value"> user specified value</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(TKey key, TValue value)
        {
            try
            {
                METHOD_NAME = "Add";
                lock (lockObject)
                {
                    // Items fill the first table that holds fewer than MAX_LIMIT entries; with
                    // five tables the store takes up to 100,000,000 items before Add stops placing
                    // them.
                    for (int indx = 0; indx < m_DictArrList.Length; indx++)
                    {
                        // Duplicates are checked only in the table being filled, so a key already
                        // held in an earlier, full table can be added again here.
                        if (m_DictArrList[indx].Count < MAX_LIMIT)
                        {
                            try
                            {
                                // A duplicate key within this table throws, is caught by the outer
                                // handler and logged, and the count is not raised.
                                m_DictArrList[indx].Add(key, value);
                            }
                            catch(OutOfMemoryException)
                            {
                                System.GC.Collect();
                                // On running out of memory the item goes to the next table
                                // instead; in the last table it is logged and dropped.
                                if (m_DictArrList.Length - indx > 1)//if index is not in the last dictionary
                                {
                                    indx++;
                                    m_DictArrList[indx].Add(key,value);
                                }
                                else // last dictionary is reached, so write into log file
                                {
                                    m_objLogFile.LogDebug("Fatal:last dictionary reached");
                                    break;
                                }
                            }
                            // The count rises only for a stored item; one dropped in the last table
                            // leaves it as it was.
                            m_iTotalCount++;

                            //once added , break the loop.
                            break;
                        }
                    }
                }
            }
            catch (Exception oErr)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.Message);
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.StackTrace);
            }
        }
        /// <summary>
        /// initializes the  iterator
        /// </summary>
        /// <returns>Returns the  iterator</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrinoVexDictEnum<TKey, TValue> GetEnumerator()
        {
            return m_SysIEnum;
        }
        /// <summary>
        /// Clear all elements in LeafNodeDictionary
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            METHOD_NAME = "Clear";
            try
            {
                // Clearing goes through the enumerator, under lockObject like lookups and adds.
                lock (lockObject)
                {
                    m_SysIEnum.Clear();
                    m_iTotalCount = 0;
                }
            }
            catch (Exception oErr)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.Message);
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.StackTrace);
            }
        }
        /// <summary>
        /// Removes the specified key from Leaf nodeDictionary if it is found.
        /// </summary>
        /// <param name="key"> key to remove from LeafNodeDictionary </param>
        /// <returns>Returns true if it found and deleted, or else returns false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(TKey key)
        {
            METHOD_NAME = "Remove";
            bool res = false;
            try
            {
                lock (lockObject)
                {
                    res = m_SysIEnum.Remove(key);
                    // The count is never allowed to go below zero, even if it has drifted from the
                    // real contents.
                    if (res)
                        if (m_iTotalCount > 0)
                            m_iTotalCount--;
                }
            }
            catch (Exception oErr)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.Message);
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, oErr.StackTrace);
                return false;
            }
            return res;
        }
    }
}
