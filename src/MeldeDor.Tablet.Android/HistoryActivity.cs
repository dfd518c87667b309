/*
 * Shows up to the 100 newest history rows, newest first. The database and cursor are opened in
 * OnStart and closed in OnStop, so the adapter has a live cursor only between those calls.
 * HistoryAdapter reads columns by index, in the table's column order: 0 id, 1 tablename, 2
 * foodname, 3 foodinfo, 4 dt.
 */
using System;
using TeldaNor.MeldeDor.Library.Android.Objects;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace TeldaNor.MeldeDor.Tablet
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait,
		NoHistory = true,
		Label = "SmileTablet Order History")]
	public class HistoryActivity : Activity
	{
		ListView lvHistory;

		HistoryDBHelper historydb;
		
		public HistoryActivity ()
		{
			
		}
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.HistoryActivity);
			
			InitializeComponent();
		}
		
		protected override void OnStart ()
		{
			historydb = new HistoryDBHelper(this);
			SQLiteDatabase db = historydb.ReadableDatabase;
			// Selects all columns with no filter, ordered by "id DESC" and limited to "100" rows.
			ICursor cursor = db.Query(HistoryDBHelper.TABLENAME, null, null, null, null, null, "id DESC", "100");
			
			// The cursor must be assigned before the adapter goes to the ListView, because Count
			// reads it straight away.
			HistoryAdapter adapter = new HistoryAdapter(this);
			adapter.cursor = cursor;
			lvHistory.Adapter = adapter;
			
			base.OnStart ();
		}
		
		protected override void OnStop ()
		{
			((HistoryAdapter) lvHistory.Adapter).cursor.Close();
			// The cursor is closed before its helper.
			historydb.Close();
			base.OnStop ();
		}
		
		void InitializeComponent ()
		{
			lvHistory = FindViewById<ListView>(Resource.Id.lvHistory);
		}
		
		
	}
	
	public class HistoryAdapter : BaseAdapter
	{
		Context context;
		string TAG = "HistoryAdapter";
		
		public ICursor cursor;

		public HistoryAdapter(Context c)
		{
			this.context = c;
		}
		
		public override int Count
		{
			get
			{
				return cursor.Count;
			}
		}
		
		public override Java.Lang.Object GetItem(int position)
		{
			cursor.MoveToPosition(position);
			// Column 2 is foodname, so the item is the food name text.
			return cursor.GetString(2);
		}
		
		public override long GetItemId(int position)
		{
			cursor.MoveToPosition(position);
			return cursor.GetInt(0);
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			LayoutInflater layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			View view = layoutInflater.Inflate(Resource.Layout.HistoryItemControl, parent, false);
			TextView value_TableName = view.FindViewById<TextView>(Resource.Id.lbHistoryItem_tablename);
			TextView value_FoodName = view.FindViewById<TextView>(Resource.Id.lbHistoryItem_name);
			TextView value_FoodInfo = view.FindViewById<TextView>(Resource.Id.lbHistoryItem_info);
			TextView value_OrderDateTime = view.FindViewById<TextView>(Resource.Id.lbHistoryItem_time);
			
			cursor.MoveToPosition(position);
			value_TableName.Text = cursor.GetString(1);
			value_FoodName.Text = cursor.GetString(2);
			value_FoodInfo.Text = cursor.GetString(3);
			// The dt text is parsed with Convert.ToDateTime, so it has to be in a form the current
			// culture accepts.
			DateTime dt = Convert.ToDateTime(cursor.GetString(4));
			
			// Entries from today show only the time, for example "14:05". Older ones add the
			// abbreviated weekday, for example "Tue 14:05".
			if(dt.Date == DateTime.Today)
			{
				value_OrderDateTime.Text = dt.ToString("HH:mm");
			}
			else
			{
				value_OrderDateTime.Text = dt.ToString("ddd HH:mm");
			}
			
			return view;
		}
	}
}
