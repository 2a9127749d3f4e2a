/*
 * Writes three test programs into the local registry, reads them back through
 * ReadRegistryFromRemoteMachine, and removes them again, so the test needs write access to
 * HKEY_LOCAL_MACHINE.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace AppwizRemote.Tests
{
    public class ReadRegKeyTests
    {
        private const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string Wow6432Uninstall = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";

        [Fact]
        public void ReadsNamedProgramsOfBothUninstallKeysOfTheLocalPC()
        {
            // one named entry for each Uninstall key, plus one that has an uninstall command but
            // no DisplayName, which the reader must skip
            string msi = Uninstall + "AppwizRemoteTestMsi", exe = Wow6432Uninstall + "AppwizRemoteTestExe", unnamed = Uninstall + "AppwizRemoteTestUnnamed";
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(msi))
                {
                    key.SetValue("DisplayName", "AppwizRemote Test Msi");
                    key.SetValue("UninstallString", "MsiExec.exe /I{11111111-2222-3333-4444-555555555555}");
                }
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(exe))
                {
                    key.SetValue("DisplayName", "AppwizRemote Test Exe");
                    key.SetValue("UninstallString", @"C:\Program Files (x86)\Test\uninstall.exe");
                }
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(unnamed))
                {
                    key.SetValue("UninstallString", @"C:\Unnamed\uninstall.exe");
                }

                // passing this machine's own name takes the local-registry branch rather than a
                // remote connection
                var programs = ReadRegKey.ReadRegistryFromRemoteMachine(Environment.MachineName);

                // Single fails unless exactly one row carries each test name, which also checks
                // that its command came through intact
                Assert.Equal("MsiExec.exe /I{11111111-2222-3333-4444-555555555555}", programs.Single(p => p.Name == "AppwizRemote Test Msi").UninstallString);
                Assert.Equal(@"C:\Program Files (x86)\Test\uninstall.exe", programs.Single(p => p.Name == "AppwizRemote Test Exe").UninstallString);
                // the unnamed entry is searched for by its command, because it has no name to
                // match
                Assert.DoesNotContain(programs, p => p.UninstallString == @"C:\Unnamed\uninstall.exe");
            }
            finally
            {
                // false keeps deletion silent when a key was never created, so cleanup still works
                // if setup stopped partway
                Registry.LocalMachine.DeleteSubKeyTree(msi, false);
                Registry.LocalMachine.DeleteSubKeyTree(exe, false);
                Registry.LocalMachine.DeleteSubKeyTree(unnamed, false);
            }
        }
    }
}
