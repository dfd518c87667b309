/*
 * Lists every food modifier in the menu's FoodModifierList as plain text rows. Rows whose ChoiceID
 * is a key in SelectedItems are highlighted.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    class FoodModifierAdapter : BaseAdapter
    {
        private Context context;
        private FoodMenu foodmenu;
        private ArrayList choiceitems;
        /// <summary>
        /// Keyed by ChoiceID. Only the keys decide highlighting; the values are not read here.
        /// </summary>
        public Dictionary<int, int> SelectedItems;

        private string TAG = "FoodModifierAdapter";

        public FoodModifierAdapter(Context c)
        {
            context = c;
            foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
            choiceitems = new ArrayList();
            SelectedItems = new Dictionary<int, int>();

            foreach (FoodChoice fc in foodmenu.FoodModifierList.Values)
            {
                // Position N maps to the Nth ChoiceID in FoodModifierList enumeration order, and
                // GetItemId returns that id.
                choiceitems.Add(fc.ChoiceID);
            }
        }

        public override int Count
        {
            get { return choiceitems.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (int)choiceitems[position];
        }

        public override long GetItemId(int position)
        {
            return (int)choiceitems[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new TextView is made on each call, so a redraw after a selection change picks up
            // the current SelectedItems.
            TextView tv = new TextView(context);
            tv.TextSize = 15;
            tv.SetPadding(5, 10, 5, 5);

            if (SelectedItems.ContainsKey((int)choiceitems[position]))        // selected item
            {
                tv.SetBackgroundColor(Color.ParseColor("#88ff0000"));
            }
            else
            {
                tv.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }

            // Unlike ChoiceAdapter, no surcharge is shown here, only the name.
            tv.Text = foodmenu.FoodModifierList[(int)choiceitems[position]].ChoiceName;

            return tv;
        }
    }
}
