using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// LocalDatabase keeps its files under the user's documents folder, fixed once per process,
// and its connections lock the files: the tests share one temporary home and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelneNia.Tests
{
    internal static class Test_Home
    {
        [ModuleInitializer]
        internal static void Use_Temporary_Home()
        {
            string home = Path.Combine(Path.GetTempPath(), "welnenia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
