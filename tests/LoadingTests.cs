/*
 * End-to-end tests of start-up. Each test drives the app through a Tablet harness that is set up
 * first (a server reply the test may rewrite, a licence, a stored server address), then started,
 * then fed commands. The harness returns a text dump of the current screen with its toasts,
 * intents and closed screens. The cases cover a missing server, saving the address, demo mode
 * through to login, the licence and version checks, and the options menu; one case runs the device
 * program as a process of its own.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SmileTablet.Tests
{
    public class LoadingTests
    {
        [Fact]
        public void Loading_WithNoServer_ShowsNotFoundAndOpensSetting()
        {
            using (Tablet tablet = new Tablet())
            {
                // The dump starts with the screen left showing, and earlier screens appear as
                // "closed:" lines.
                string screen = tablet.Start();

                Assert.Contains("closed: [Loading] SmileTablet | Finding Server... Not Found", screen);
                Assert.StartsWith("[Setting]", screen);
                Assert.Contains("toast: Please Check Server Address", screen);
                Assert.Contains("EditText inServerIP: 127.0.0.25", screen);
            }
        }

        [Fact]
        public void Setting_KeepsTheTypedAddress()
        {
            using (Tablet tablet = new Tablet())
            {
                // ServerIp stores an address before start, and Start("Setting") opens that screen
                // directly.
                tablet.ServerIp("demo").Start("Setting");
                Assert.Contains("EditText inServerIP: demo", tablet.Screen);

                Assert.Contains("(app ended)", tablet.Do("type inServerIP localhost", "tap btSave"));

                // Saving writes the address into the shared preferences file under the data
                // directory.
                Assert.Contains(">localhost<", File.ReadAllText(Path.Combine(tablet.Data, "shared_prefs", "com.meldedor.tablet_preferences.xml")));
                Assert.Contains("EditText inServerIP: localhost", tablet.Start("Setting"));
            }
        }

        [Fact]
        public void Loading_InDemoMode_ReachesThePinScreen()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.WithServer().Licensed().ServerIp("demo");

                string screen = tablet.Start();

                Assert.StartsWith("[MainActivity] SmileTablet\n", screen);
                Assert.Contains("closed: [Loading] SmileTablet | Menu Saved...", screen);
                Assert.Contains("LinearLayout loginBox", screen);
                // In demo mode, PIN 2222 logs in as BEN.
                Assert.Contains("toast: Welcome BEN", tablet.Do("type inPin 2222", "tap btLogin"));
                Assert.StartsWith("[MainActivity] SmileTablet - BEN ** DEMO **", tablet.Screen);
                Assert.Contains("toast: Add Fried Rice", tablet.Do("tap lbFinish", "tap btNewTogo", "tap btCancel", "item menuLayout 0", "item menuLayout 1"));
            }
            using (Tablet tablet = new Tablet())
            {
                Directory.CreateDirectory(Path.Combine(tablet.ServerIp("demo").Data, "files"));
                // This writes a menu file that cannot be read, which loading must survive.
                File.WriteAllText(Path.Combine(tablet.Data, "files", "menu.obj"), "not a menu");
                // The device program itself: an exception its worker thread does not catch ends that process.
                string exe = new Uri(typeof(SmileTablet.Device.Device).Assembly.CodeBase).LocalPath;
                // Both paths are quoted so that spaces in them do not split the arguments.
                Process device = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --data \"" + tablet.Data + "\"")
                    { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
                // Sending quit first lets the program end, which closes its output so that
                // ReadToEnd returns.
                device.StandardInput.WriteLine("quit");

                string screen = device.StandardOutput.ReadToEnd();
                device.WaitForExit();

                // Exit code 0 shows that the bad menu file did not end the process.
                Assert.Equal(0, device.ExitCode);
                Assert.StartsWith("[Loading] SmileTablet\nTextView progresstext: Loading Menu...", screen);
            }
        }

        [Fact]
        public void Loading_AgainstTheServer_PassesTheVersionCheck_ThenFindsNoLicence()
        {
            using (Tablet tablet = new Tablet())
            {
                // With no licence, the version check passes and then loading stops.
                tablet.WithServer().ServerIp("127.0.0.1");

                string screen = tablet.Start();

                Assert.Contains("TextView progresstext: License Not Found!", screen);
                // Nothing from the server is saved when the licence is missing.
                Assert.False(File.Exists(Path.Combine(tablet.Data, "files", "client.obj")));
                Assert.False(File.Exists(Path.Combine(tablet.Data, "files", "menu.obj")));
            }
        }

        [Fact]
        public void Loading_ChecksVersions_TabletTooOld_ServerTooOld()
        {
            using (Tablet tablet = new Tablet())
            {
                // Raising the server's minimum tablet version to 2 sends the user to the store
                // listing.
                tablet.WithServer(json => json.Replace("\"minTabletVersion\": 1", "\"minTabletVersion\": 2")).ServerIp("127.0.0.1");

                string screen = tablet.Start();

                Assert.Contains("intent: action=android.intent.action.VIEW data=market://details?id=com.meldedor.tablet", screen);
                Assert.Contains("toast: SmileTablet update require!!", screen);
            }
            using (Tablet tablet = new Tablet())
            {
                // Lowering this number in the reply by one makes the server too old for the
                // tablet.
                tablet.WithServer(json => json.Replace("13060325", "13060324")).ServerIp("127.0.0.1");

                string screen = tablet.Start();

                Assert.Contains("TextView progresstext: Newer Version Of Server Required! Please Contact Support.", screen);
                Assert.Contains("toast: Newer Version Of Server Required!", screen);
            }
        }

        [Fact]
        public void LoadingOptionsMenu_OpensSetting_AndExits()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.WithServer().ServerIp("127.0.0.1").Start();

                Assert.StartsWith("[Setting]", tablet.Do("menu 1"));
                // Setting has replaced the loading screen, so the app is started again.
                tablet.Start();
                Assert.Contains("(app ended)", tablet.Do("menu 2"));
            }
        }
    }
}
