/*
 * Provides the device-test fixtures: one loyalty server process shared by the run, and app
 * launches that each load the app into a new assembly load context. The server's address comes
 * from its output, which a background thread then keeps collecting so MailTo can find mail lines.
 * A launch sets process-wide environment variables and a static switch before starting the app, so
 * launches must not overlap; the "device" collection keeps its classes from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // The replacement loyalty server, started once for the test run on a free 127.0.0.1 port.
    public sealed class Server : IDisposable
    {
        readonly Process process;
        readonly List<string> output = new List<string>();
        public string Url { get; }

        public Server()
        {
            // The folder above the test output names the build configuration, so the server comes
            // from the same configuration; port 0 lets it pick a free port.
            var config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            var dll = Path.Combine(Repo, "stubs", "LoyaltyServer", "bin", config, "net10.0", "LoyaltyServer.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:0") { RedirectStandardOutput = true, UseShellExecute = false });
            string line;
            // If the process ends before printing LISTENING, line is null and the constructor
            // throws.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("LISTENING "))
            {
            }
            Url = line?.Substring("LISTENING ".Length) ?? throw new InvalidOperationException("the loyalty server did not start");
            // The reader thread and MailTo share the list under the same lock.
            new Thread(() => { string l; while ((l = process.StandardOutput.ReadLine()) != null) lock (output) output.Add(l); }) { IsBackground = true }.Start();
        }

        public static string Repo
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "CrossReferenceApp.sln")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        // The last mail the server would have sent to that address.
        public string MailTo(string email)
        {
            // Polls up to 50 times, 100 ms apart, for about five seconds; the space after the
            // address stops a longer address with the same start from matching.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                lock (output)
                {
                    var mail = output.LastOrDefault(l => l.StartsWith("MAIL to=" + email + " "));
                    if (mail != null)
                        return mail;
                }
            return null;
        }

        public void Dispose()
        {
            process.Kill(true);
        }
    }

    /// <summary>
    /// Every class in this collection receives the same Server instance through its constructor.
    /// </summary>
    [CollectionDefinition("device")]
    public class DeviceCollection : ICollectionFixture<Server>
    {
    }

    // One launch of the app on the stand-in device, as a fresh process on a phone: its own load context (so the app's
    // statics start anew) and its own data folder unless a previous run's is given.
    public sealed class DeviceApp : IDisposable
    {
        static int launches;
        readonly dynamic phone;
        public string Home { get; }
        public string Screen { get; private set; }

        public DeviceApp(Server server, string home = null, string location = null, string permission = null, bool contractorsOnly = true)
        {
            Home = home ?? Directory.CreateTempSubdirectory("crapp").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", location);
            Environment.SetEnvironmentVariable("DEVICE_LOCATION_PERMISSION", permission);
            // A uniquely named context per launch means the app's assemblies, and so its statics,
            // load anew.
            var context = new AppLoadContext("app" + Interlocked.Increment(ref launches));
            using (context.EnterContextualReflection())
            {
                var device = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Android.dll"));
                var app = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "CrossReferenceApp.Droid.dll"));
                phone = Activator.CreateInstance(device.GetType("DeviceStandIn.Phone"), app, null);
                // The contractor-only field is set by reflection in this launch's copy of the app,
                // before Launch runs.
                context.LoadFromAssemblyName(new AssemblyName("CrossReferenceApp")).GetType("CrossReferenceApp.Constants").GetField("FIXED_TO_CONTRACTOR_TYPE").SetValue(null, contractorsOnly);
                Screen = phone.Launch(server?.Url ?? "http://127.0.0.1:9");
            }
        }

        // Runs the commands in order and returns the last screen.
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Screen = phone.Command(command);
                // Every command must leave no CRASH text in the printed log.
                Assert.DoesNotContain("CRASH", string.Join("\n", Printed));
            }
            return Screen;
        }

        public List<string> Printed => phone.Printed;
        public List<string> Alerts => phone.Alerts;
        public List<string> Intents => phone.Intents;
        public List<string> OpenedUris => phone.OpenedUris;

        public void Dispose()
        {
            phone.Quit();
        }

        sealed class AppLoadContext : AssemblyLoadContext
        {
            public AppLoadContext(string name) : base(name)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                // Framework and xUnit assemblies return null, so the default context supplies them
                // and their types match the tests'; other assemblies in the output folder load
                // again here.
                var shared = name.Name.StartsWith("System.") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("xunit");
                return !shared && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
