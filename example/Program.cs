using System;
using System.Threading;
using System.Threading.Tasks;
using GaldaLia;

namespace Example
{
    /// <summary>
    /// The host app's part: start the library with the licence data and package name, then ask for the site settings.
    /// Usage: dotnet run --project example -- LICENCE_DATA PACKAGE_NAME
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: Example LICENCE_DATA PACKAGE_NAME");
                return;
            }

            var host = new HostContext();
            SynchronizationContext.SetSynchronizationContext(host);
            InitializeWoWonder.Initialize(args[0], args[1], true, false);
            SynchronizationContext.SetSynchronizationContext(null);
            Console.WriteLine(host.Error == null ? "Initialize: started " + InitializeWoWonder.WebsiteUrl : "Initialize: " + host.Error.Message);

            var (code, result) = await Current.GetSettingsAsync();
            Console.WriteLine("GetSettingsAsync: " + code + " " + result);
        }

        /// <summary>
        /// Runs what is posted to it, as a host's UI thread does, and keeps the error that Initialize throws.
        /// </summary>
        private sealed class HostContext : SynchronizationContext
        {
            public Exception Error;

            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    d(state);
                }
                catch (Exception exception)
                {
                    Error = exception;
                }
            }
        }
    }
}
