/*
 * Dialog that asks for the party size, which SetSize prefills. OK accepts only text that parses as
 * an integer; otherwise a toast asks again and the dialog stays open. It then sets Size,
 * SelectOnly and DialogResult and dismisses. Cancel sets DialogResult to false and dismisses,
 * leaving Size and SelectOnly as they were.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace TeldaNor.MeldeDor.Tablet
{
    class TableSizeDialog : Dialog
    {
        Context context;
        EditText inTableSize;
        public int Size;
        public bool SelectOnly;
        public bool DialogResult;

        public TableSizeDialog(Context c) : base(c)
        {
            context = c;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            View v = inflater.Inflate(Resource.Layout.TableSizeDialog, null);

            AddContentView(v, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent));
            this.SetCanceledOnTouchOutside(false);

            inTableSize = (EditText)v.FindViewById(Resource.Id.inTableSize);
            TextView btOK = (TextView)v.FindViewById(Resource.Id.btOK);
            btOK.Click += btOK_Click;
            TextView btCancel = (TextView)v.FindViewById(Resource.Id.btCancel);
            btCancel.Click += btCancel_Click;
        }

        public void SetSize(int size, bool newtable)
        {
            Size = size;
            inTableSize.Text = size.ToString();
        }

        void btOK_Click(object sender, EventArgs e)
        {
            int size;
            if (!int.TryParse(inTableSize.Text, out size))
            {
                Toast.MakeText(context, "Enter the party size", ToastLength.Short).Show();
                return;
            }
            Size = size;
            SelectOnly = true;
            DialogResult = true;
            Dismiss();
        }

        void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = false;
            Dismiss();
        }
    }
}
