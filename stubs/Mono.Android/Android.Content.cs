// Stand-in for Android.Content (and the small Android.Content.*, Preferences, Provider, Net, Util
// namespaces) of the Android host (see README). Files and preferences live in the device's data folder.
// Plain stand-ins: WiFi reports a device address from a setting, the Android id is a fixed value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";

        static readonly Resources resources = new Resources();

        public Resources Resources { get { return resources; } }

        public PackageManager PackageManager { get { return new PackageManager(); } }

        public ContentResolver ContentResolver { get { return new ContentResolver(); } }

        public Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
            {
                return new Views.LayoutInflater(this);
            }
            // Every service name other than the layout inflater and "wifi" gives null in this
            // stub, unlike Android, which also returns its other system services.
            return name == "wifi" ? new Net.Wifi.WifiManager() : null;
        }

        public Stream OpenFileInput(string name) => File.OpenRead(Host.DataPath("files", name));

        public Stream OpenFileOutput(string name, FileCreationMode mode) => File.Create(Host.DataPath("files", name));
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) => value = pkg + "/" + cls;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";

        internal string action, data, type, component;

        public Intent(string action) => this.action = action;

        public Intent SetData(Net.Uri data)
        {
            this.data = data.ToString();
            return this;
        }

        public Intent SetType(string type)
        {
            this.type = type;
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            this.component = component.ToString();
            return this;
        }

        public override string ToString()
        {
            string s = "action=" + action;
            s += data == null ? "" : " data=" + data;
            s += type == null ? "" : " type=" + type;
            return s + (component == null ? "" : " component=" + component);
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();
    }

    /// <summary>
    /// Edit returns this same object, so all editors share one set of pending edits, unlike
    /// Android, which gives a new editor on each call.
    /// </summary>
    class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string path;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        readonly Dictionary<string, string> edits = new Dictionary<string, string>();

        internal SharedPreferences(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {
                // Only string entries are read from the file, so entries of other types are lost
                // when Commit rewrites it, unlike Android, which keeps them.
                foreach (XElement e in XDocument.Load(path).Root.Elements("string"))
                {
                    values[(string)e.Attribute("name")] = e.Value;
                }
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
            {
                string v;
                return values.TryGetValue(key, out v) ? v : defValue;
            }
        }

        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            lock (values)
            {
                edits[key] = value;
            }
            return this;
        }

        public bool Commit()
        {
            lock (values)
            {
                foreach (var e in edits)
                {
                    values[e.Key] = e.Value;
                }
                edits.Clear();
                var map = new XElement("map", values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value)));
                File.WriteAllText(path, "<?xml version='1.0' encoding='utf-8' standalone='yes' ?>\n" + map + "\n");
            }
            // Always returns true, and a failed write throws instead, unlike Android, where Commit
            // returns false when the write fails.
            return true;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum PackageInfoFlags
    {
        None = 0
    }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; internal set; }
        public string VersionName { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The package name is ignored, and the manifest is always read, unlike Android, which
        /// throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            XElement m = Host.Manifest;
            XNamespace a = Host.AndroidNs;
            return new PackageInfo
            {
                VersionCode = (int?)m.Attribute(a + "versionCode") ?? 0,
                VersionName = (string)m.Attribute(a + "versionName")
            };
        }
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum ScreenLayout
    {
        SizeLarge = 3,
        SizeMask = 15
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// The screen size is always large here, unlike Android, which reports the device's own
        /// size.
        /// </summary>
        public ScreenLayout ScreenLayout { get { return ScreenLayout.SizeLarge; } }
    }

    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        static Content.SharedPreferences preferences;

        public static Content.ISharedPreferences GetDefaultSharedPreferences(Content.Context context)
        {
            lock (typeof(PreferenceManager))
            {
                string name = (string)Host.Manifest.Attribute("package") + "_preferences.xml";
                return preferences ?? (preferences = new Content.SharedPreferences(Host.DataPath("shared_prefs", name)));
            }
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        // A plain stand-in: every device reports the same Android id.
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(Content.ContentResolver resolver, string name) => name == AndroidId ? "5eedf00d1ab1e7ab" : null;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new Uri { value = uriString };
    }
}

namespace Android.Net.Wifi
{
    // A plain stand-in: the address comes from the device's setting (default 127.0.0.1).
    public class WifiInfo : Java.Lang.Object
    {
        public int IpAddress { get; internal set; }
    }

    public class WifiManager : Java.Lang.Object
    {
        public WifiInfo ConnectionInfo => new WifiInfo { IpAddress = BitConverter.ToInt32(System.Net.IPAddress.Parse(Host.IpAddress).GetAddressBytes(), 0) };
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;
    }

    // The log goes nowhere.
    public static class Log
    {
        public static int Verbose(string tag, string msg) => 0;

        public static int Debug(string tag, string msg) => 0;

        public static int Error(string tag, string msg) => 0;
    }
}
