/*
 * Asks for a quantity. Each quantity label stores its Tag text as Quantity and closes the dialog,
 * while Cancel closes it and leaves Quantity unchanged.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;

namespace TeldaNor.MeldeDor.Tablet
{
    class QuantityDialog : Dialog
    {
        Context context;
        public int Quantity;

        public QuantityDialog(Context c) : base(c)
        {
            context = c;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            View v = inflater.Inflate(Resource.Layout.quantity_layout, null);

            AddContentView(v, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent));
            this.SetCanceledOnTouchOutside(false);

            // Event binding
            TextView btCancel = (TextView)v.FindViewById(Resource.Id.btCancel);
            btCancel.Click += btCancel_Click;
            TextView lbQuantity1 = (TextView)v.FindViewById(Resource.Id.lbQuantity1);
            lbQuantity1.Click += lbQuantity_Click;
            
            TextView lbQuantity2 = (TextView)v.FindViewById(Resource.Id.lbQuantity2);
            lbQuantity2.Click += lbQuantity_Click;
            
            TextView lbQuantity3 = (TextView)v.FindViewById(Resource.Id.lbQuantity3);
            lbQuantity3.Click += lbQuantity_Click;
            
            TextView lbQuantity4 = (TextView)v.FindViewById(Resource.Id.lbQuantity4);
            lbQuantity4.Click += lbQuantity_Click;
            
            TextView lbQuantity5 = (TextView)v.FindViewById(Resource.Id.lbQuantity5);
            lbQuantity5.Click += lbQuantity_Click;
            
            TextView lbQuantity6 = (TextView)v.FindViewById(Resource.Id.lbQuantity6);
            lbQuantity6.Click += lbQuantity_Click;
            
            TextView lbQuantity7 = (TextView)v.FindViewById(Resource.Id.lbQuantity7);
            lbQuantity7.Click += lbQuantity_Click;
            
            TextView lbQuantity8 = (TextView)v.FindViewById(Resource.Id.lbQuantity8);
            lbQuantity8.Click += lbQuantity_Click;
            
            TextView lbQuantity9 = (TextView)v.FindViewById(Resource.Id.lbQuantity9);
            lbQuantity9.Click += lbQuantity_Click;
            
            TextView lbQuantityextra = (TextView)v.FindViewById(Resource.Id.lbQuantityextra);
            lbQuantityextra.Click += lbQuantity_Click;
        }

        void lbQuantity_Click(object sender, EventArgs e)
        {
            TextView tx = (TextView)sender;
            // Convert.ToInt32 throws FormatException if the Tag is not numeric text.
            Quantity = Convert.ToInt32(tx.Tag.ToString());
            Dismiss();
        }

        void btCancel_Click(object sender, EventArgs e)
        {
            Dismiss();
        }
    }
}
