using Microsoft.Win32;

namespace LansaBex
{
    internal static class RegistryHelper
    {
        /// <summary>
        /// True when the agent was installed for all users (the machine-wide install key exists).
        /// </summary>
        internal static bool IsPerMachineInstall
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WELTADOR\LansaBex"))
                {
                    return key != null;
                }
            }
        }
    }
}
