/*
 * Shows a text field with OK and Cancel buttons, and an outside touch never closes it. OK
 * dismisses and disposes the dialog. The Cancel button only dismisses, because Dismiss does not
 * raise CancelEvent. A back-key cancel raises CancelEvent, whose handler disposes the dialog.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using TeldaNor.MeldeDor.Library.Android.Objects;
using TeldaNor.MeldeDor.Library.Android;

namespace TeldaNor.MeldeDor.Tablet
{
    class RemoveDialog : Dialog
    {
        Context context;
        public DrawerAdapter draweradpt;
        public Job CurrentJob;
        EditText inManagerPWD;

        public RemoveDialog(Context c) : base(c)
        {
            context = c;
            InitializeComponent();
        }

        void InitializeComponent()
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            View v = inflater.Inflate(Resource.Layout.remove_dialog, null);

            AddContentView(v, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent));
            this.SetCanceledOnTouchOutside(false);
            this.CancelEvent +=  RemoveDialog_Cancel;

            inManagerPWD = (EditText)v.FindViewById(Resource.Id.txManagerPWD);
            TextView btOK = (TextView)v.FindViewById(Resource.Id.btOK);
            btOK.Click += btOK_Click;
            TextView btCancel = (TextView)v.FindViewById(Resource.Id.btCancel);
            btCancel.Click += btCancel_Click;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            this.Dismiss();
            Dispose();
        }

        void btCancel_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }

        void RemoveDialog_Cancel(object sender, EventArgs e)
        {
            Dispose();
        }
    }
}
