/*
 * Backs a grid of menu buttons with an Android adapter whose entries are int pairs {kind, id}:
 * kind 0 is a category and kind 1 is a food. The constructor reads the menu and the current food
 * set from AppDomain data. It builds a home list for every food set. SetHome and SetItems replace
 * the shown list and call NotifyDataSetChanged so GetView redraws each button.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.App;
using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    public class MenuButtonAdapter : BaseAdapter
    {
        Context context;
        FoodMenu foodmenu;
        /// <summary>
        /// Entries currently shown, each an int[2] {kind, id}; Count, GetItemId and GetView index
        /// into it directly.
        /// </summary>
        ArrayList catfooditems;
        Dictionary<int, ArrayList> homeitems;
        // 0- category, 1- food
        string TAG = "MenuButtonAdapter";

        public MenuButtonAdapter(Context c)
        {
            context = c;
            foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
            catfooditems = new ArrayList();
            homeitems = new Dictionary<int, ArrayList>();
            // Unboxing cast: a missing FOODSET entry throws here rather than defaulting.
            int foodset = (int)AppDomain.CurrentDomain.GetData(Current.FOODSET);

            foreach (FoodSet fs in foodmenu.FoodSetList.Values)
            {
                // Two food sets with the same FoodSetID share one list, and their subcategories
                // are appended together.
                if (!homeitems.ContainsKey(fs.FoodSetID))
                {
                    homeitems.Add(fs.FoodSetID, new ArrayList());
                }

                if (fs.FoodCatList.Count > 0)
                {
                    // A home list holds the subcategories of the set's first category; a set with
                    // no categories keeps an empty list.
                    foreach (FoodCategory fc2 in fs.FoodCatList[0].FoodCatSubList.Values)
                    {
                        homeitems[fs.FoodSetID].Add(new int[] { 0, fc2.FoodCatID });
                    }
                }
            }
            // A shallow copy, so the Clear in SetHome and SetItems never empties the stored home
            // list. It throws if the current food set has no entry.
            catfooditems = (ArrayList)homeitems[foodset].Clone();
        }

        public override int Count
        {
            get
            {
                return catfooditems.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            // Only the id half is returned, so the category pair {0, 5} and the food pair {1, 5}
            // give the same item id.
            return ((int[])catfooditems[position])[1];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            if (v == null)
            {
                LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                v = inflater.Inflate(Resource.Layout.menubtn_layout, null);
            }

            LinearLayout ll = (LinearLayout)v.FindViewById(Resource.Id.foodbg);
            TextView tx = (TextView)v.FindViewById(Resource.Id.textView1);

            // The view carries its {kind, id} pair in Tag.
            v.Tag = (int[])catfooditems[position];
            if (((int[])catfooditems[position])[0] == 0)
            {
                int catid = ((int[])catfooditems[position])[1];
                // Category names come from the current food set's FoodCatList by id.
                tx.Text = foodmenu.FoodSetList[(int)AppDomain.CurrentDomain.GetData(Current.FOODSET)].FoodCatList[catid].FoodCatName;
                tx.SetTextColor(Color.ParseColor("#ffffff"));
                ll.SetBackgroundColor(Color.ParseColor("#99000000"));
            }
            else
            {
                int foodid = ((int[])catfooditems[position])[1];
                // The PDA number is prefixed to the food name only when ShowFoodNumScreen is set.
                if (foodmenu.ShowFoodNumScreen)
                {
                    tx.Text = string.Format("{0} {1}", foodmenu.FoodList[foodid].FoodPDANumber, foodmenu.FoodList[foodid].FoodName);
                }
                else
                {
                    tx.Text = foodmenu.FoodList[foodid].FoodName;
                }
                tx.SetTextColor(Color.ParseColor("#000000"));
                ll.SetBackgroundColor(Color.ParseColor("#330000ff"));
            }

            // Text shrinks with label length and is larger on large screens. A 16-character name
            // gets 16 or 12, a 7-character one gets 20 or 16, and a 6-character one gets 22 or 20.
            if ((this.context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) == Android.Content.Res.ScreenLayout.SizeLarge)
            {
                if (tx.Text.Length > 8)
                {
                    tx.TextSize = 16f;
                }
                else if (tx.Text.Length > 6)
                {
                    tx.TextSize = 20f;
                }
                else
                {
                    tx.TextSize = 22f;
                }
            }
            else
            {
                if (tx.Text.Length > 8)
                {
                    tx.TextSize = 12f;
                }
                else if (tx.Text.Length > 6)
                {
                    tx.TextSize = 16f;
                }
                else
                {
                    tx.TextSize = 20f;
                }
            }

            return v;
        }

        public void SetHome()
        {
            catfooditems.Clear();
            catfooditems = (ArrayList)homeitems[(int)AppDomain.CurrentDomain.GetData(Current.FOODSET)].Clone();
            // Trigger the rendering
            NotifyDataSetChanged();
        }

        public void SetItems(int catid)
        {
            catfooditems.Clear();
            // Subcategories are added before foods, so categories lead the list. This throws if
            // catid is not in the current food set.
            FoodCategory fc = foodmenu.FoodSetList[(int)AppDomain.CurrentDomain.GetData(Current.FOODSET)].FoodCatList[catid];
            foreach (FoodCategory fc2 in fc.FoodCatSubList.Values)
            {
                catfooditems.Add(new int[] { 0, fc2.FoodCatID });
            }

            foreach (Food f in fc.FoodList.Values)
            {
                catfooditems.Add(new int[] { 1, f.FoodID });
            }

            // Trigger the rendering
            NotifyDataSetChanged();
        }

    }
}
