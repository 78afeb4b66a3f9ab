/*
 * Finds a process owner by running a WMI query made from a table text plus the process id. It
 * invokes a method on each result with a two-slot argument array. The first zero return gives slot
 * 1, a separator, then slot 0. If no result succeeds, a fixed table text is returned.
 */
using App.Resources;
using System;
using System.Diagnostics;

namespace EyeSaviorCommon.Extension
{
    public static class ProcessExtensions
    {
        public static string GetProcessOwner(this Process process)
        {
            string query = StringTable.GetText30() + process.Id.ToString();
            using System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(query);
            using System.Management.ManagementObjectCollection results = searcher.Get();

            foreach (System.Management.ManagementObject mo in results)
            {
                using System.Management.ManagementObject current = mo;
                string[] argList = { string.Empty, string.Empty };
                // InvokeMethod fills argList in place, and its return value is tested against 0
                // before the slots are read.
                if (Convert.ToInt32(mo.InvokeMethod(StringTable.GetText31(), argList)) == 0)
                {
                    return argList[1] + StringTable.GetText32() + argList[0];
                }
            }
            return StringTable.GetText33();
        }
    }
}
