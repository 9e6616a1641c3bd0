using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;
using CrossReferenceApp.Data;
using DeviceStandIn;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace CrossReferenceApp.Tests
{
    // What the rule tests run the app's own code in: one data folder for the run, Forms started as MainActivity
    // starts it, alerts recorded and closed as a user would, and a wait for the app's async void work.
    static class AppHost
    {
        static Task started;
        public static readonly List<string> Alerts = new List<string>();

        static readonly string home = Directory.CreateTempSubdirectory("crapp-rules").FullName;

        static AppHost()
        {
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            MessagingCenter.Subscribe<Page, AlertArguments>(Alerts, Page.AlertSignalName, (page, alert) =>
            {
                lock (Alerts) Alerts.Add(alert.Message);
                alert.SetResult(false);
            });
        }

        // The data folder of these tests; device launches point HOME at their own.
        public static void Home() => Environment.SetEnvironmentVariable("HOME", home);

        // Forms, the app's resources (its pages look them up) and the database, once.
        public static Task Start()
        {
            Home();
            lock (Alerts)
                return started = started ?? Task.Run(async () =>
                {
                    Forms.Init(new Droid.MainActivity(), null);
                    Application.Current = new App();
                    await CRDataBase.Database.Init();
                });
        }

        // A navigation stack whose pages are on screen, so their alerts reach the user.
        public static INavigation Nav()
        {
            var nav = new NavigationPage(new ContentPage { IsPlatformEnabled = true });
            nav.Pushed += (s, e) => e.Page.IsPlatformEnabled = true;
            return nav.Navigation;
        }

        // The last alert shown since the previous call.
        public static string TakeAlert()
        {
            lock (Alerts)
            {
                var last = Alerts.LastOrDefault();
                Alerts.Clear();
                return last;
            }
        }

        // Runs the action on the device's UI thread and waits until the async void work it started has ended.
        public static Task Settle(Action action)
        {
            var ui = new Looper(() => { });
            ui.Invoke(action);
            var settled = ui.WaitIdle(0, 10000, () => false);
            ui.Quit();
            if (ui.Crash != null)
                ExceptionDispatchInfo.Capture(ui.Crash).Throw();
            Assert.True(settled, "the app's work did not finish");
            return Task.CompletedTask;
        }

        public static string FreeUrl()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return $"http://127.0.0.1:{port}/";
        }

        // A server on 127.0.0.1 answering each request from its path and body; it keeps the bodies it got.
        public sealed class Server : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public readonly string Url = FreeUrl();
            public readonly List<string> Bodies = new List<string>();

            public Server(Func<string, string, string> reply)
            {
                listener.Prefixes.Add(Url);
                listener.Start();
                Task.Run(async () =>
                {
                    while (listener.IsListening)
                    {
                        var context = await listener.GetContextAsync();
                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        lock (Bodies) Bodies.Add(body);
                        var bytes = Encoding.UTF8.GetBytes(reply(context.Request.Url.AbsolutePath, body));
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose() => listener.Close();
        }
    }
}
