/*
 * Produces a hold value in HoldFor and then dismisses itself. A preset label gives "0", "-1" or
 * the local time its Tag's minutes from now. OK gives the local time a custom number of minutes
 * ahead. Times use the sortable "s" format, for example 2000-01-01T10:30:00.
 */
using System;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android.Objects;

using System.Xml.Serialization;

namespace TeldaNor.MeldeDor.Tablet
{
	class HoldTimeDialog : Dialog
	{
		Context context;
		
		EditText inHoldCustom;
		
		public string HoldFor;

		public bool DialogResult = false;	
		
		public HoldTimeDialog(Context c) : base(c)
		{
			this.context = c;
			
			InitializeComponent();
		}
		
		void InitializeComponent()
		{
			LayoutInflater layoutInflater = (LayoutInflater)context.GetSystemService(global::Android.Content.Context.LayoutInflaterService);
			View holdcontainer = layoutInflater.Inflate(Resource.Layout.HoldTimeDialog, null);			
			AddContentView(holdcontainer, new ViewGroup.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.MatchParent));
			SetCanceledOnTouchOutside(false);

			DialogResult = false;
			
			TextView btOK = holdcontainer.FindViewById<TextView>(Resource.Id.holdtimedialog_btok);
			btOK.Click += new EventHandler(btOK_Click);
			TextView btCancel = holdcontainer.FindViewById<TextView>(Resource.Id.holdtimedialog_btcancel);
			btCancel.Click += new EventHandler(btCancel_Click);
			
			
			TextView lbHour_1 = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_hour1);
			lbHour_1.Click += new EventHandler(lbTime_Click);
			TextView lbHour_2 = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_hour2);
			lbHour_2.Click += new EventHandler(lbTime_Click);
			TextView lbHour_3 = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_hour3);
			lbHour_3.Click += new EventHandler(lbTime_Click);
			TextView lbMinute_10 = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_minute1);
			lbMinute_10.Click += new EventHandler(lbTime_Click);
			TextView lbMinute_15 = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_minute2);
			lbMinute_15.Click += new EventHandler(lbTime_Click);
			
			TextView lbMinute_30 = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_minute3);
			lbMinute_30.Click += new EventHandler(lbTime_Click);
			TextView lbMinute_45 = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_minute4);
			lbMinute_45.Click += new EventHandler(lbTime_Click);
			
			TextView lbNoHold = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_btselect1);
			lbNoHold.Click += new EventHandler(lbTime_Click);
			TextView lbUnlimit = holdcontainer.FindViewById<TextView>(Resource.Id.lbHoldTimeDialog_btselect2);
			lbUnlimit.Click += new EventHandler(lbTime_Click);
			
			inHoldCustom = holdcontainer.FindViewById<EditText>(Resource.Id.holdtimedialog_custom);
			
		}
		
		void lbTime_Click(object sender, EventArgs e)
		{
			TextView lb = (TextView)sender;
			
			DateTime dt = DateTime.Now;
			
			HoldFor = "0";
			// Tags "0" and "-1" are passed through as they are. Any other Tag must parse as an
			// integer number of minutes.
			if(lb.Tag.ToString() == "0")
			{
				HoldFor =  "0";
			}
			else
			if(lb.Tag.ToString() == "-1")
			{
				HoldFor = "-1";
			}
			else
			{
				// Example: at 10:00:00 a tag of "30" gives a time ending in T10:30:00.
				HoldFor = dt.AddMinutes(Convert.ToInt32(lb.Tag.ToString())).ToString("s");
			}
			DialogResult = true;
			Dismiss();
		}

		void btOK_Click (object sender, EventArgs e)
		{
			DateTime dt = DateTime.Now;
			
			int minutes;
			// Text that is not an integer shows a hint and keeps the dialog open, with
			// DialogResult unchanged.
			if(!int.TryParse(inHoldCustom.Text, out minutes))
			{
				Toast.MakeText(context, "Click hold time button or enter custom minute", ToastLength.Short).Show();
				return;
			}
			HoldFor = dt.AddMinutes(minutes).ToString("s");
			DialogResult = true;
			Dismiss();
		}
		
		void btCancel_Click (object sender, EventArgs e)
		{
			DialogResult = false;
			Dismiss();
		}
		
	}
}
