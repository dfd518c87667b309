/*
 * Screen for entering the server address. It loads the "serverip" value from the app's default
 * shared preferences into the text box. When Save is tapped, it stores the trimmed text back under
 * the same key and closes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Widget;

namespace TeldaNor.MeldeDor.Tablet
{
    [Activity(Label = "SmileTablet Setting", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Setting : Activity
    {
        private ISharedPreferences preferences;
        private EditText inServerIP;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Setting);

            preferences = PreferenceManager.GetDefaultSharedPreferences(this);
            inServerIP = FindViewById<EditText>(Resource.Id.inServerIP);
            inServerIP.Text = preferences.GetString("serverip", string.Empty);

            Button btSave = FindViewById<Button>(Resource.Id.btSave);
            btSave.Click += btSave_Click;
        }

        void btSave_Click(object sender, EventArgs e)
        {
            ISharedPreferencesEditor editor = preferences.Edit();
            // Spaces typed around the address are dropped before saving, and an empty box saves an
            // empty string.
            editor.PutString("serverip", inServerIP.Text.Trim());
            editor.Commit();
            Finish();
        }
    }
}
