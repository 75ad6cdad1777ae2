using System;
using System.IO;
using MvvmCross.Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solsalor.Tests
{
    /// <summary>Gives each test a fresh temporary HOME and an empty container; deletes it afterwards.</summary>
    public abstract class TempHome : IDisposable
    {
        readonly string previousHome = Environment.GetEnvironmentVariable("HOME");

        protected TempHome()
        {
            Home = Path.Combine(Path.GetTempPath(), "solsalor-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Mvx.ClearAll();
        }

        protected string Home { get; }

        protected string AppFolder => Path.Combine(Home, "Library", "solsalor");

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", previousHome);
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}
