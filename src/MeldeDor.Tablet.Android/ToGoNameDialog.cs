/*
 * Dialog for a to-go guest name, which SetName prefills. OK stores the trimmed text in TableName,
 * sets SelectOnly and dismisses. Cancel only dismisses and leaves both fields unchanged, so
 * SelectOnly, false on a fresh dialog, tells the two outcomes apart.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace TeldaNor.MeldeDor.Tablet
{
    class ToGoNameDialog : Dialog
    {
        Context context;
        EditText inGuestName;
        public string TableName;
        public bool SelectOnly;

        public ToGoNameDialog(Context c) : base(c)
        {
            context = c;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            View v = inflater.Inflate(Resource.Layout.ToGoNameDialog, null);

            AddContentView(v, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent));
            this.SetCanceledOnTouchOutside(false);

            inGuestName = (EditText)v.FindViewById(Resource.Id.inGuestName);
            TextView btOK = (TextView)v.FindViewById(Resource.Id.btOK);
            btOK.Click += btOK_Click;
            TextView btCancel = (TextView)v.FindViewById(Resource.Id.btCancel);
            btCancel.Click += btCancel_Click;
        }

        public void SetName(string name)
        {
            TableName = name;
            inGuestName.Text = name;
        }

        void btOK_Click(object sender, EventArgs e)
        {
            TableName = inGuestName.Text.Trim();
            SelectOnly = true;
            Dismiss();
        }

        void btCancel_Click(object sender, EventArgs e)
        {
            Dismiss();
        }
    }
}
