/*
 * Supplies the list of choices for the current food's current choice option, with the food and
 * option read from app-domain data slots. The constructor captures the choice ids once. Each row
 * is a fresh TextView that shows the choice name and any surcharge. A row is highlighted when its
 * id is in SelectedItems, which the dialog using this adapter edits.
 */
using System;
using System.Linq;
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
    class ChoiceAdapter : BaseAdapter
    {
        private Context context;
        private FoodMenu foodmenu;
        private ArrayList choiceitems;
        /// <summary>
        /// Holds boxed int ChoiceIDs. Code that changes it must call NotifyDataSetChanged so the
        /// highlights are redrawn.
        /// </summary>
        public ArrayList SelectedItems;

        private string TAG = "ChoiceAdapter";

        public ChoiceAdapter(Context c)
        {
            context = c;
            foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
            choiceitems = new ArrayList();
            SelectedItems = new ArrayList();

            // The FOOD and CHOICEOPTION slots must hold ints before construction, or the unboxing
            // throws. Position N maps to the Nth ChoiceID in FoodChoiceList enumeration order.
            foreach (FoodChoice fc in foodmenu.FoodList[(int)AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList[(int)AppDomain.CurrentDomain.GetData(Current.CHOICEOPTION)].FoodChoiceList.Values)
            {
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
            // Returning the ChoiceID means item clicks report the choice id rather than the row
            // position.
            return (int)choiceitems[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView tv = new TextView(context);
            tv.TextSize = 15;
            tv.SetPadding(5, 15, 5, 15);

            if (SelectedItems.Contains((int)choiceitems[position]))        // selected item
            {
                tv.SetBackgroundColor(Color.ParseColor("#88ff0000"));
            }

            FoodChoice fc = foodmenu.FoodList[(int)AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList[(int)AppDomain.CurrentDomain.GetData(Current.CHOICEOPTION)].FoodChoiceList[(int)choiceitems[position]];
            if (fc.ChoicePrice > 0)
            {
                // For ChoiceName "Cheese" and ChoicePrice 1.5 this gives "Cheese  [+$1.50]". A
                // price of zero or less shows the name alone.
                tv.Text = string.Format("{0}  [+${1:0.00}]", fc.ChoiceName, fc.ChoicePrice);
            }
            else
            {
                tv.Text = fc.ChoiceName;
            }

            tv.Tag = fc.ChoiceID;

            return tv;
        }
    }
}
