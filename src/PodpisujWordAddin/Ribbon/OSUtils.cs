/*
 * Collects facts about the operating system, machine and running .NET runtime once, in the static
 * constructor, and exposes them as read-only static fields for display, as in the About dialog.
 */
using System;

namespace PodpisujWordAddin
{
    public static class OSUtils
    {
        public enum OSType
        {
            windows
        }

        public static readonly string OS_NAME;
        public static readonly string OS_VERSION;
        public static readonly OSType OS_TYPE = OSType.windows;
        public static readonly string OS_INSTALLER_TYPE = "msi";
        public static readonly string MACHINE_ARCH;
        public static readonly int OS_BITS;
        public static readonly string DOTNET_VENDOR = "Microsoft";
        public static readonly string DOTNET_VERSION;
        public static readonly int PROCESS_BITS;

        static OSUtils()
        {
            OS_NAME = "Windows";
            OS_VERSION = Environment.OSVersion.Version.ToString();

            // For a 32-bit process on 64-bit Windows, PROCESSOR_ARCHITECTURE reports x86 while
            // PROCESSOR_ARCHITEW6432 holds the native architecture, so the latter is checked
            // first; values are trimmed and lower-cased, e.g. AMD64 becomes amd64.
            string procArchitectureW6432 = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
            string procArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            
            if (!string.IsNullOrWhiteSpace(procArchitectureW6432))
            {
                MACHINE_ARCH = procArchitectureW6432.Trim().ToLowerInvariant();
            }
            else if (!string.IsNullOrWhiteSpace(procArchitecture))
            {
                MACHINE_ARCH = procArchitecture.Trim().ToLowerInvariant();
            }
            else
            {
                MACHINE_ARCH = "unknown";
            }

            // OS_BITS and PROCESS_BITS can differ: a 32-bit process on 64-bit Windows gives 64 and
            // 32.
            OS_BITS = Environment.Is64BitOperatingSystem ? 64 : 32;
            DOTNET_VERSION = Environment.Version.ToString();
            PROCESS_BITS = Environment.Is64BitProcess? 64 : 32;
        }
    }
}
