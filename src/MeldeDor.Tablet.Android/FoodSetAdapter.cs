/*
 * Supplies one tile per food set in the shared menu. The constructor takes a snapshot of the set
 * ids once, so the adapter does not reflect later menu changes. GetItem, GetItemId and each row's
 * Tag all carry the food set id.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
	class FoodSetAdapter : BaseAdapter 
	{
		Context context;
		FoodMenu foodmenu;
		ArrayList foodsetitems;
		string TAG = "FoodSetAdapter";
		
		public FoodSetAdapter(Context c)
		{
			context = c;
			foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
			foodsetitems = new ArrayList();
			
			foreach(FoodSet foodset in foodmenu.FoodSetList.Values)
			{
				foodsetitems.Add(foodset.FoodSetID);
			}
		}

		public override int Count
		{
			get
			{
				return this.foodsetitems.Count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return (int)foodsetitems[position];
		}

		public override long GetItemId(int position)
		{
			return (int)foodsetitems[position];
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View row = convertView;
			// Reuses a recycled row when the list offers one and inflates a new one only
			// otherwise. The fields below are reset on every call, so stale content is
			// overwritten.
			if(row==null)
			{
				LayoutInflater layoutInflater = (LayoutInflater)context.GetSystemService(global::Android.Content.Context.LayoutInflaterService);
				row = layoutInflater.Inflate(Resource.Layout.FoodSetItemControl, null);
			}
			
			LinearLayout container = row.FindViewById<LinearLayout>(Resource.Id.ItemSetContainer);
			TextView value = row.FindViewById<TextView>(Resource.Id.ItemSetControl_text);
			container.SetBackgroundColor(Android.Graphics.Color.ParseColor("#88cc6600"));
			
			row.SetMinimumWidth(120);
			row.SetMinimumHeight(120);
			
			row.Tag = (int)foodsetitems[position];
			value.Text = foodmenu.FoodSetList[(int)foodsetitems[position]].FoodSetName;
			// Longer names get smaller text. Example: a 10-character name uses size 15, while a
			// 5-character name uses size 20.
			if(value.Text.Length > 8)
			{
				value.TextSize = 15;
			}
			else
			{
				value.TextSize = 20;
			}
			
			return row;
		}

		
	}
}
