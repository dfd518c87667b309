/*
 * Launcher screen that finds the order server, checks versions, gets a client ID and loads the
 * food menu, all on a pool thread, before it opens MainActivity. The address comes from the
 * "serverip" preference, or is guessed from the WiFi address on first run. The value "demo" skips
 * the network and reads the cached menu.obj instead. Results are shared with later screens through
 * AppDomain data slots keyed by Current constants, and the client ID and raw menu bytes are also
 * saved to the private files client.obj and menu.obj. Most failures set the progress text, maybe
 * show a toast or open Setting, and return without starting MainActivity.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Threading;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using ProtoBuf;

using Android.Content.PM;
using Android.Net;
using Android.Preferences;

using Android.Util;
using Android.Net.Wifi;
using Android.Provider;
using System.Security.Cryptography;
using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    /// <summary>
    /// NoHistory drops this activity once another one starts, so Back from MainActivity does not
    /// return to the loading screen.
    /// </summary>
    [Activity(Label = "SmileTablet", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class Loading : Activity
    {
        /// <summary>
        /// Lowest server version that Ready may return; any lower value stops loading.
        /// </summary>
        private static int REQUIRESERVERVERSION = 13060325;
        private TextView progresstext;
        private ISharedPreferences preferences;
        private string TAG = "SMILETABLET";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.loading);
            this.InitializeComponent();

            progresstext.Text = "Starting...";

            // This blocks the UI thread for 800 ms before the background work is queued.
            Thread.Sleep(800);
            // All network and file work runs on a pool thread, so every view change below goes
            // through RunOnUiThread.
            ThreadPool.QueueUserWorkItem(new WaitCallback(bgWorker_DoWork));
        }

        private void InitializeComponent()
        {
            this.preferences = PreferenceManager.GetDefaultSharedPreferences(this);
            this.progresstext = this.FindViewById<TextView>(Resource.Id.progresstext);
        }

        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            // Item IDs 1 and 2 must match the cases in OnOptionsItemSelected.
            menu.Add(0, 1, 1, "Setting");
            menu.Add(0, 2, 2, "Exit");

            return true;
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case 1:
                    this.StartActivity(typeof(Setting));
                    return true;

                case 2:
                    this.Finish();
                    return true;

                default:

                    return base.OnOptionsItemSelected(item);
            }
        }

        // This method is run on another thread.
        void bgWorker_DoWork(object obj)
        {
            try
            {

                RunOnUiThread(() => { progresstext.Text = "Finding Server..."; });

                // Saves this app's version code under Current.VERSION for other screens.
                AppDomain.CurrentDomain.SetData(Current.VERSION, this.PackageManager.GetPackageInfo("com.meldedor.tablet", 0).VersionCode);
                string serverip = string.Empty;

                TeldaNor.MeldeDor.Tablet.MeldeDorServer.CoreTabletService service = new TeldaNor.MeldeDor.Tablet.MeldeDorServer.CoreTabletService();

                try
                {
                    serverip = preferences.GetString("serverip", string.Empty);
                    // An empty preference means no address was ever set, so one is guessed and
                    // saved for the next launch.
                    if (serverip.Length == 0)
                    {
                        WifiManager wifiManager = (Android.Net.Wifi.WifiManager)GetSystemService("wifi");
                        int ip = wifiManager.ConnectionInfo.IpAddress;
                        string strServerIP = String.Format("{0:D}.{1:D}.{2:D}.{3}", (ip & 0xff), (ip >> 8 & 0xff), (ip >> 16 & 0xff), "25");

                        Log.Verbose(TAG, String.Format("Server Address: {0}", strServerIP));

                        serverip = strServerIP;
                        ISharedPreferencesEditor editor = preferences.Edit();
                        editor.PutString("serverip", strServerIP);
                        editor.Commit();
                    }

                    int port = -1;
                    if (serverip != "demo")
                    {
                        try
                        {
                            try
                            {

                                // The preference may hold "host:number". IndexOf > 0 requires text
                                // before the colon. The host is trimmed only after the number
                                // converts to Int16, so a bad or too-large number leaves the colon
                                // part in serverip.
                                if (serverip.IndexOf(':') > 0)
                                {
                                    port = Convert.ToInt16(serverip.Substring(serverip.IndexOf(':') + 1));
                                    serverip = serverip.Substring(0, serverip.IndexOf(':'));
                                }
                            }
                            catch
                            {
                                port = -1;
                            }


                            // The URL always uses port 9098. The number after the colon is never
                            // part of it.
                            service.Url = string.Format("http://{0}:9098/Tablet", serverip);

                            PackageInfo pInfo = this.PackageManager.GetPackageInfo("com.meldedor.tablet", 0);


                            // Sends the app's version code; the reply is the server's version,
                            // checked against two rules below.
                            int serverVersion = service.Ready(pInfo.VersionCode);

                            // A reply of exactly 10 opens this app's Play Store page in the store
                            // app and stops loading.
                            if (serverVersion == 10)
                            {
                                Intent intent = new Intent(Intent.ActionView);
                                intent.SetData(Android.Net.Uri.Parse("market://details?id=com.meldedor.tablet"));
                                intent.SetComponent(new ComponentName("com.android.vending",
                                    "com.google.android.finsky.activities.MainActivity"));
                                StartActivity(intent);

                                RunOnUiThread(() => { Toast.MakeText(this, "SmileTablet update require!!", ToastLength.Long).Show(); });

                                return;
                            }
                            else if (serverVersion < Loading.REQUIRESERVERVERSION)
                            {

                                RunOnUiThread(() => { progresstext.Text = "Newer Version Of Server Required! Please Contact Support."; });
                                RunOnUiThread(() => { Toast.MakeText(this, "Newer Version Of Server Required!", ToastLength.Long).Show(); });

                                return;
                            }


                            RunOnUiThread(() => { progresstext.Text = "Finding Server... Found " + serverip; });
                            Thread.Sleep(500);

                            // The address is published only after both version checks pass.
                            AppDomain.CurrentDomain.SetData(Current.SERVERIP, serverip);

                            pInfo.Dispose();
                        }
                        catch (WebException ex)
                        {
                            // Failures are told apart by words in the exception message, and the
                            // first match wins. Only "route to host", "refused" and the general
                            // catch open Setting.
                            if (ex.Message.IndexOf("unreachable") >= 0)
                            {
                                RunOnUiThread(() => { progresstext.Text = "Connection Error... Check WiFi"; });
                                Thread.Sleep(500);

                                RunOnUiThread(() => { Toast.MakeText(this, "Please check your WiFi network", ToastLength.Long).Show(); });
                            }
                            else if (ex.Message.IndexOf("route to host") >= 0)
                            {
                                RunOnUiThread(() => { progresstext.Text = "Finding Server... Not Found"; });
                                Thread.Sleep(1000);
                                ////Set Intent
                                StartActivity(typeof(Setting));
                                RunOnUiThread(() => { Toast.MakeText(this, "Please Set Server Address", ToastLength.Long).Show(); });
                            }

                            else if (ex.Message.IndexOf("refused") >= 0)
                            {
                                RunOnUiThread(() => { progresstext.Text = "Finding Server... Not Found"; });
                                Thread.Sleep(1000);
                                ////Set Intent
                                StartActivity(typeof(Setting));
                                RunOnUiThread(() => { Toast.MakeText(this, "Please Check Server Address", ToastLength.Long).Show(); });
                            }
                            else if (ex.Message.IndexOf("timed out") >= 0)
                            {
                                RunOnUiThread(() => { progresstext.Text = "Finding Server... Out Of Service"; });
                                Thread.Sleep(500);

                                RunOnUiThread(() => { Toast.MakeText(this, "Please check Server was started", ToastLength.Long).Show(); });
                            }
                            else
                            {
                                RunOnUiThread(() => { progresstext.Text = "Connection Error... Unknown error"; });
                            }

                            serverip = preferences.GetString("serverip", string.Empty);
                            return;
                        }

                        catch
                        {
                            // Any other exception from the connection step lands here, including
                            // failures in launching the store page.
                            RunOnUiThread(() => { progresstext.Text = "Finding Server... Unknown error"; });
                            Thread.Sleep(1000);
                            ////Set Intent
                            StartActivity(typeof(Setting));
                            RunOnUiThread(() => { Toast.MakeText(this, "Please Set Server Address and check your WiFi network", ToastLength.Long).Show(); });

                            serverip = preferences.GetString("serverip", string.Empty);
                            return;
                        }

                        int tmpclientID = -1;

                        // A positive number from "host:number" is used as the client ID as is, and
                        // GetClientID is not called.
                        if (port > 0)
                        {
                            tmpclientID = port;
                        }
                        else
                        {
                            string androidID = Android.Provider.Settings.Secure.GetString(this.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
                            // Keeps the last six characters, upper-cased. A shorter ID throws
                            // here, and the outer catch only logs it.
                            androidID = androidID.Substring(androidID.Length - 6).ToUpper();

                            AppDomain.CurrentDomain.SetData(Current.ID, androidID);


                            string hashString = string.Empty;
                            using (MD5 md5Hash = new MD5CryptoServiceProvider())
                            {
                                // The hash covers "ID@host" with the port already removed.
                                // BitConverter.ToString gives sixteen hex pairs joined by hyphens,
                                // and these are sent with the ID so the server can check them.
                                Byte[] hashByte = System.Text.Encoding.Default.GetBytes(string.Format("{0}@{1}", androidID, serverip));
                                hashString = BitConverter.ToString(md5Hash.ComputeHash(hashByte));
                            }

                            // This call is outside the inner try, so a failure here is only logged
                            // and the progress text keeps its last message.
                            tmpclientID = service.GetClientID(androidID, hashString);
                        }


                        // Zero or a negative reply shows "License Not Found!" and stops.
                        if (tmpclientID > 0)
                        {
                            AppDomain.CurrentDomain.SetData(Current.CLIENT, tmpclientID);

                            Stream outStreamC = this.OpenFileOutput("client.obj", FileCreationMode.Private);

                            // Only the low byte is stored, so an ID of 300 is written as 44.
                            byte[] clientbin = new byte[] { (byte)tmpclientID };
                            outStreamC.WriteByte(clientbin[0]);

                            outStreamC.Close();
                            outStreamC.Dispose();

                        }
                        else
                        {
                            RunOnUiThread(() => { progresstext.Text = "License Not Found!"; });
                            return;
                        }
                    }
                    else
                    {
                        // In demo mode this URL is never called, because the menu below comes from
                        // the cached file.
                        service.Url = "http://127.0.0.1";
                    }


                }
                catch (Java.Lang.Exception ex)
                {
                    // Only Java exceptions are caught here; .NET exceptions reach the outer catch.
                    Log.Error(TAG, String.Format("Finding Server Error: {0}", ex.Message));
                    return;
                }

                Thread.Sleep(500);
                RunOnUiThread(() => { progresstext.Text = "Loading Menu..."; });

                FoodMenu menu;

                if (serverip != "demo")
                {
                    try
                    {
                        byte[] _bytes = service.GetFoodMenu();

                        // The bytes are parsed as a protobuf FoodMenu before they are written, so
                        // menu.obj only ever holds a menu that parsed.
                        MemoryStream ms = new MemoryStream(_bytes);

                        menu = Serializer.Deserialize<FoodMenu>(ms);

                        Thread.Sleep(500);
                        RunOnUiThread(() => { progresstext.Text = "Menu Loaded..."; });

                        string filepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

                        RunOnUiThread(() => { progresstext.Text = filepath; });

                        // This overwrites the cache that demo mode reads.
                        Stream outStreamM = this.OpenFileOutput("menu.obj", FileCreationMode.Private);
                        outStreamM.Write(_bytes, 0, _bytes.Length);

                        outStreamM.Close();
                        outStreamM.Dispose();

                    }
                    catch (WebException)
                    {
                        RunOnUiThread(() => { progresstext.Text = "Connection Error... Check WiFi"; });
                        Thread.Sleep(1000);

                        return;
                    }
                    catch
                    {
                        RunOnUiThread(() => { progresstext.Text = "Loading Menu... Error"; });
                        Thread.Sleep(1000);
                        return;
                    }
                }
                else
                {
                    // menu.obj exists only if an earlier online run saved it. Otherwise the open
                    // throws, the outer catch logs it, and loading stops.
                    using (Stream inStreamM = this.OpenFileInput("menu.obj"))
                    {
                        menu = Serializer.Deserialize<FoodMenu>(inStreamM);
                    }

                    Thread.Sleep(500);
                    RunOnUiThread(() => { progresstext.Text = "Menu Loaded..."; });
                }

                // Later screens read the parsed menu from Current.MENU.
                AppDomain.CurrentDomain.SetData(Current.MENU, menu);
                Thread.Sleep(500);
                RunOnUiThread(() => { progresstext.Text = "Menu Saved..."; });

                service.Dispose();
                Thread.Sleep(500);
                // startmain runs on the UI thread and is reached only when every step above
                // succeeded.
                RunOnUiThread(() => { startmain(); });
            }
            catch (Exception ex)
            {
                // Any exception here is only logged. The screen stays on its last progress message
                // and MainActivity is not started.
                Log.Debug(TAG, String.Format("BGWORKER Error: {0}", ex.Message));
            }
        }

        private void startmain()
        {
            this.StartActivity(typeof(MainActivity));
        }

    }
}
