/*
 * Groups seven public boolean flags into one serializable object whose constructor starts every
 * flag at false, so callers turn on only the ones they need.
 */
using System;
using System.Runtime.CompilerServices;

namespace TORTEZA.SysReader2Helper
{
    [Serializable]
    public class scanObject
    {
        #region public data members
        /// <summary>
        /// Memberes to scanObject
        /// </summary>
        public bool m_bMail;
        public bool m_bCalendar;
        public bool m_bContact;
        public bool m_bTask;
        public bool m_bJournal;
        public bool m_bNote;
        public bool m_bDistList;
        #endregion
        #region Constructor
        /// <summary>
        /// default constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public scanObject()
        {
            // Each flag starts false, so a newly built instance has none set.
            m_bMail = m_bCalendar = m_bContact = m_bTask = m_bJournal = m_bNote = m_bDistList = false;
        }
        #endregion
    }
}
