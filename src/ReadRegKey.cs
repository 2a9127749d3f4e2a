/*
 * Turns the installed programs of a PC into RegKey rows by reading both Uninstall keys under
 * HKEY_LOCAL_MACHINE, either locally or over the network. Entries without a display name are left
 * out, and each call builds a new list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace AppwizRemote
{
    /// <summary>
    /// Reads the installed programs from the Uninstall keys of a PC's registry
    /// </summary>
    public static class ReadRegKey
    {
        /// <summary>
        /// the second path is where 32-bit programs register on 64-bit Windows; a path that is
        /// missing on the PC is skipped
        /// </summary>
        private static readonly string[] UninstallKeys =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        public static List<RegKey> ReadRegistryFromRemoteMachine(string machineName)
        {
            List<RegKey> regKeys = new List<RegKey>();

            //the local PC is read directly, as Window1 tells it apart for uninstalling
            RegistryKey baseKey = String.Equals(machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                ? Registry.LocalMachine
                : RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, machineName);

            foreach (string uninstallKey in UninstallKeys)
            {
                using (RegistryKey key = baseKey.OpenSubKey(uninstallKey))
                {
                    if (key == null)
                    {
                        continue;
                    }

                    foreach (string subKeyName in key.GetSubKeyNames())
                    {
                        using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                        {
                            // a missing value converts to an empty string, so entries without a
                            // name are dropped by the next test
                            string displayName = Convert.ToString(subKey.GetValue("DisplayName"));
                            if (!String.IsNullOrEmpty(displayName))
                            {
                                // there is no deduplication, so a program listed under both keys
                                // gives two rows; a missing UninstallString becomes an empty
                                // string
                                regKeys.Add(new RegKey { Name = displayName, UninstallString = Convert.ToString(subKey.GetValue("UninstallString")) });
                            }
                        }
                    }
                }
            }

            return regKeys;
        }
    }
}
