/*
 * Exercises LeafNodeDictionary over three tables: lookups, duplicate and null keys, enumeration,
 * removal and clearing, and the count under concurrent adds. The dictionary writes its errors
 * through ExceptionLogger, so several tests read that shared log file to check that a bad call
 * left a line there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TORTEZA.SysReader2Helper;
using Xunit;

namespace TORTEZA.SysReader2Helper.Tests
{
    public class LeafNodeDictionaryTests
    {
        /// <summary>
        /// ExceptionLogger appends to &lt;name&gt;.log in the temp folder, so the dictionary is
        /// expected to log under this name.
        /// </summary>
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "TORTEZA.OLMReader.log");

        /// <summary>
        /// The key at index i gets the value i + 1, so "a", "b", "c" map to 1, 2, 3.
        /// </summary>
        private static LeafNodeDictionary<string, int> ThreeTables(params string[] keys)
        {
            var dict = new LeafNodeDictionary<string, int>(3);
            for (int i = 0; i < keys.Length; i++)
                dict.Add(keys[i], i + 1);
            return dict;
        }

        [Fact]
        public void StoresAndLooksUpPairs()
        {
            var dict = ThreeTables("a", "b", "c");

            Assert.Equal(3, dict.Count);
            Assert.True(dict.TryGetValue("b", out int b));
            Assert.Equal(2, b);
            Assert.Equal(3, dict["c"]);
            Assert.True(dict.ContainsKey("a"));
            Assert.False(dict.TryGetValue("z", out int z));
            // A missing key yields the default 0, through both TryGetValue and the indexer, rather
            // than an exception.
            Assert.Equal(0, z);
            Assert.Equal(0, dict["z"]);
            Assert.False(dict.ContainsKey("z"));
        }

        [Fact]
        public void DuplicateKeyKeepsFirstValueAndIsLogged()
        {
            // The log file is shared and only appended to, so a fresh Guid makes the matched line
            // belong to this run.
            string key = "dup-" + Guid.NewGuid();
            var dict = ThreeTables(key);

            dict.Add(key, 99);

            Assert.Equal(1, dict[key]);
            Assert.Equal(1, dict.Count);
            Assert.Contains(File.ReadAllLines(LogFile),
                line => line.Contains("LeafNodeDictionary.Add") && line.Contains(key));
        }

        [Fact]
        public void NullKeyIsLoggedAndIgnored()
        {
            var dict = ThreeTables("a");
            // Only bytes written after this offset are examined, so older lines naming the same
            // methods cannot satisfy the asserts.
            int before = File.Exists(LogFile) ? (int)new FileInfo(LogFile).Length : 0;

            // The test expects ContainsKey to report a null key under TryGetValue.
            Assert.False(dict.ContainsKey(null));
            Assert.False(dict.Remove(null));

            Assert.Equal(1, dict.Count);
            byte[] log = File.ReadAllBytes(LogFile);
            string[] added = Encoding.UTF8.GetString(log, before, log.Length - before).Split(Environment.NewLine);
            Assert.Contains(added, line => line.Contains("LeafNodeDictionary.TryGetValue"));
            Assert.Contains(added, line => line.Contains("LeafNodeDictionary.Remove"));
        }

        [Fact]
        public void ForeachYieldsEveryPairAndStartsAgain()
        {
            var dict = ThreeTables("a", "b", "c");
            // Breaking out disposes the shared enumerator, which resets it, so the next foreach
            // must start again from the first pair.
            foreach (var pair in dict)
                break;

            var seen = new List<KeyValuePair<string, int>>();
            foreach (var pair in dict)
                seen.Add(pair);

            // Pairs are sorted before comparing because order across the tables is not fixed.
            Assert.Equal(new[] { "a:1", "b:2", "c:3" }, seen.Select(p => p.Key + ":" + p.Value).OrderBy(s => s));
        }

        [Fact]
        public void RemovesOneKeyAndClearsAll()
        {
            var dict = ThreeTables("a", "b");

            Assert.True(dict.Remove("a"));
            Assert.Equal(1, dict.Count);
            Assert.False(dict.ContainsKey("a"));
            Assert.False(dict.Remove("a"));
            Assert.Equal(1, dict.Count);

            dict.Clear();
            Assert.Equal(0, dict.Count);
            Assert.False(dict.ContainsKey("b"));
            dict.Add("b", 7);
            Assert.Equal(7, dict["b"]);
        }

        [Fact]
        public void RemoveAndClearWhileAddingKeepCountTrue()
        {
            const int n = 200000;
            var dict = new LeafNodeDictionary<int, int>(3);
            for (int i = 1; i <= n; i++)
                dict.Add(-i, i);
            int Pairs() { int pairs = 0; foreach (var pair in dict) pairs++; return pairs; }

            // Adding positive keys on another thread while removing the negative ones checks that
            // the count stays exact under overlap.
            var adding = new Thread(() => { for (int i = 1; i <= n; i++) dict.Add(i, i); });
            adding.Start();
            for (int i = 1; i <= n; i++)
                Assert.True(dict.Remove(-i));
            adding.Join();
            Assert.Equal(n, dict.Count);
            Assert.Equal(n, Pairs());

            int key = n;
            for (int round = 0; round < 3000; round++)
            {
                var clearing = new Thread(dict.Clear);
                clearing.Start();
                // Adds run only while the clear is in progress, so some land before it and some
                // after.
                while (clearing.IsAlive)
                    dict.Add(++key, key);
                // Whatever survived the clear, Count must match the pairs enumeration actually
                // finds.
                Assert.Equal(Pairs(), dict.Count);
            }
        }

        [Fact]
        public void FreshScanObjectChoosesNoItemKind()
        {
            var scan = new scanObject();

            Assert.False(scan.m_bMail || scan.m_bCalendar || scan.m_bContact || scan.m_bTask
                || scan.m_bJournal || scan.m_bNote || scan.m_bDistList);
        }
    }
}
