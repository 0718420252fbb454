using System;
using System.Collections.Generic;
using TORTEZA.SysReader2Helper;

// Takes key=value arguments (the value a whole number) and runs each job of the library on them.
var dict = new LeafNodeDictionary<string, int>(3);
var keys = new List<string>();
foreach (string arg in args)
{
    string[] parts = arg.Split('=', 2);
    // A key given twice keeps its first value; the duplicate goes to the log file.
    dict.Add(parts[0], int.Parse(parts[1]));
    keys.Add(parts[0]);
}
Console.WriteLine("Count: " + dict.Count);

foreach (var pair in dict)
    Console.WriteLine("pair " + pair.Key + " = " + pair.Value);
foreach (string key in keys)
    Console.WriteLine("dict[" + key + "] = " + dict[key]);

if (keys.Count > 0)
{
    Console.WriteLine("Remove(" + keys[0] + "): " + dict.Remove(keys[0]) + ", Count: " + dict.Count
        + ", ContainsKey(" + keys[0] + "): " + dict.ContainsKey(keys[0]));
}

dict.Clear();
Console.WriteLine("after Clear, Count: " + dict.Count);

var scan = new scanObject();
scan.m_bMail = true;
scan.m_bContact = true;
Console.WriteLine("scans mail: " + scan.m_bMail + ", calendar: " + scan.m_bCalendar + ", contact: " + scan.m_bContact
    + ", task: " + scan.m_bTask + ", journal: " + scan.m_bJournal + ", note: " + scan.m_bNote
    + ", distribution list: " + scan.m_bDistList);
