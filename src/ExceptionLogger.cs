using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Logger
{
    /// <summary>
    /// Appends error and debug lines to the log file &lt;name&gt;.log in the system temp folder.
    /// </summary>
    public class ExceptionLogger
    {
        #region private data members
        /// <summary>
        /// Loggers built under the same name write the same file, so every append is taken under
        /// this one lock.
        /// </summary>
        private static readonly Object g_lockObject = new Object();

        /// <summary>
        /// Holds the full path of the log file
        /// </summary>
        private string m_strLogFilePath;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes the logger over the file &lt;name&gt;.log in the system temp folder.
        /// </summary>
        /// <param name="p_strName"> name of the log file </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExceptionLogger(string p_strName)
        {
            m_strLogFilePath = Path.Combine(Path.GetTempPath(), p_strName + ".log");
        }
        #endregion

        /// <summary>
        /// Writes an error line naming the class and the method it came from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
        {
            WriteLine("ERROR", p_strClassName + "." + p_strMethodName + ": " + p_strMessage);
        }

        /// <summary>
        /// Writes a debug line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogDebug(string p_strMessage)
        {
            WriteLine("DEBUG", p_strMessage);
        }

        /// <summary>
        /// Appends one line with the time, the level and the text to the log file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteLine(string p_strLevel, string p_strText)
        {
            lock (g_lockObject)
            {
                File.AppendAllText(m_strLogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " "
                    + p_strLevel + " " + p_strText + Environment.NewLine);
            }
        }
    }
}
