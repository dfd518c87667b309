using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using ProtoBuf;
using TeldaNor.MeldeDor.Library.Android.Objects;
using TeldaNor.MeldeDor.Tablet.MeldeDorServer;
using Xunit;

namespace SmileTablet.Tests
{
    // One tablet as a waiter uses it: the device program running the app in-process, with its own data
    // folder, and (when asked) the POS server stand-in, in a process of its own, with a copy of its restaurant.
    sealed class Tablet : IDisposable
    {
        readonly SmileTablet.Device.Device device = new SmileTablet.Device.Device();
        Process server;
        HttpListener failing;

        public readonly string Data = Path.Combine(Path.GetTempPath(), "smiletablet-" + Guid.NewGuid().ToString("N"));
        public string Screen { get; private set; }
        public string ErrorLog { get { return Path.Combine(Data, "errors.log"); } }

        // The server with its restaurant; Lunch runs all day so that no test depends on the hour.
        public Tablet WithServer(Func<string, string> edit = null)
        {
            string json = File.ReadAllText(MeldeDorServer.Server.DefaultDataFile);
            int set = 0;
            json = Regex.Replace(json, @"""hours"": \[[^\]]*\]", m => set++ == 0 ? "\"hours\": [ " + string.Join(", ", Enumerable.Range(0, 24)) + " ]" : "\"hours\": [ ]");
            Directory.CreateDirectory(Data);
            string file = Path.Combine(Data, "restaurant.json");
            File.WriteAllText(file, edit == null ? json : edit(json));
            string exe = Path.Combine(Path.GetDirectoryName(MeldeDorServer.Server.DefaultDataFile), "MeldeDorServer.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 127.0.0.1 \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.StartsWith("MeldeDor POS server stand-in listening", server.StandardOutput.ReadLine());
            return this;
        }

        // The server stops, and another program at its address answers every call with a SOAP fault.
        public void ServerFails()
        {
            server.Kill();
            server.WaitForExit();
            server = null;
            failing = new HttpListener();
            failing.Prefixes.Add("http://127.0.0.1:9098/");
            failing.Start();
            failing.BeginGetContext(Fault, null);
        }

        void Fault(IAsyncResult call)
        {
            HttpListenerContext context;
            try
            {
                context = failing.EndGetContext(call);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            failing.BeginGetContext(Fault, null);
            byte[] fault = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><s:Fault>"
                + "<faultcode>s:Server</faultcode><faultstring>Server was unable to process request.</faultstring></s:Fault></s:Body></s:Envelope>");
            context.Response.StatusCode = 500;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(fault, 0, fault.Length);
            context.Response.Close();
        }

        public Tablet ServerIp(string serverip)
        {
            Directory.CreateDirectory(Path.Combine(Data, "shared_prefs"));
            File.WriteAllText(Path.Combine(Data, "shared_prefs", "com.meldedor.tablet_preferences.xml"),
                "<map><string name=\"serverip\">" + serverip + "</string></map>");
            return this;
        }

        // What a licensed start leaves behind: the server's menu, a client number and the server address.
        public Tablet Licensed()
        {
            Directory.CreateDirectory(Path.Combine(Data, "files"));
            File.WriteAllBytes(Path.Combine(Data, "files", "menu.obj"), Service().GetFoodMenu());
            File.WriteAllBytes(Path.Combine(Data, "files", "client.obj"), new byte[] { 1 });
            return ServerIp("127.0.0.1");
        }

        public static CoreTabletService Service()
        {
            return new CoreTabletService { Url = "http://127.0.0.1:9098/Tablet" };
        }

        public static T Read<T>(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return Serializer.Deserialize<T>(ms);
            }
        }

        public string Start(string activity = null)
        {
            Screen = device.Start(Data, activity);
            Assert.DoesNotContain("(not idle", Screen);
            return Screen;
        }

        // MainActivity behind the licence, logged in as Anna, on the table screen.
        public string LogIn()
        {
            WithServer().Licensed().Start("MainActivity");
            return Do("type inPin 1111", "tap btLogin");
        }

        // A new dine-in job at the free table 1 with a party of 2, on the menu.
        public string OpenTable()
        {
            LogIn();
            return Do("item tableArea 0", "tap btOK");
        }

        public string Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Screen = device.Run(command);
                Assert.False(Screen.StartsWith("! ") || Screen.Contains("(not idle"), command + "\n" + Screen);
            }
            return Screen;
        }

        // The lines of the screen under the view with this id, as far as the next line at its indent.
        public string Part(string id)
        {
            string[] lines = Screen.Split('\n');
            int start = Array.FindIndex(lines, l => Regex.IsMatch(l, @"^ *\w+ " + id + @"\b"));
            Assert.True(start >= 0, id + " is not on the screen:\n" + Screen);
            int indent = lines[start].Length - lines[start].TrimStart().Length;
            return string.Join("\n", lines.Skip(start).TakeWhile((l, i) => i == 0 || l.Length - l.TrimStart().Length > indent));
        }

        public void Dispose()
        {
            device.Dispose();
            if (failing != null)
            {
                failing.Close();
            }
            if (server != null)
            {
                server.Kill();
                server.WaitForExit();
            }
            try
            {
                Directory.Delete(Data, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
