/*
 * Lists the choice options of the food named by the FOOD slot, one row per option. Each row shows
 * the option's name, a required marker and the choices already picked for it. The option ids are
 * captured once in the constructor, and GetView looks each option up again through the FOOD slot.
 * Picked choices come from ChoiceSelected, keyed by option id with arrays of choice ids, the same
 * shape that ChoiceDialog fills.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    class ChoiceOptionAdapter : BaseAdapter
    {
        private Context context;
        private FoodMenu foodmenu;
        private ArrayList choiceoptionitems;
        public Dictionary<int, int[]> ChoiceSelected;

        private string TAG = "MenuButtonAdapter";

        public ChoiceOptionAdapter(Context c)
        {
            context = c;
            foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
            choiceoptionitems = new ArrayList();
            ChoiceSelected = new Dictionary<int, int[]>();

            // Position N maps to the Nth ChoiceOptionID in FoodChoiceOptionList enumeration order,
            // and GetItemId returns that id.
            foreach (FoodChoiceOption fco in foodmenu.FoodList[(int)AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList.Values)
            {
                choiceoptionitems.Add(fco.ChoiceOptionID);
            }
        }

        public override int Count
        {
            get { return choiceoptionitems.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (int)choiceoptionitems[position];
        }

        public override long GetItemId(int position)
        {
            return (int)choiceoptionitems[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            LayoutInflater li = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // A recycled row is reused, so every field below is reset on each call.
            if (v == null) v = li.Inflate(Resource.Layout.Choice_config_item, null);

            v.Tag = (int)choiceoptionitems[position];

            var coptobj = foodmenu.FoodList[(int)AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList[(int)choiceoptionitems[position]];

            TextView tvoption = v.FindViewById<TextView>(Resource.Id.tvConfigOption);
            tvoption.Text = coptobj.ChoiceOptionName;

            TextView tvchoice = v.FindViewById<TextView>(Resource.Id.tvConfigChoice);
            // Cleared first because a reused row may still show another option's choices.
            tvchoice.Text = string.Empty;

            TextView tvrequire = v.FindViewById<TextView>(Resource.Id.tvConfigOptionRequire);
            if (coptobj.ChoiceRequire == true)
            {
                tvrequire.Visibility = ViewStates.Visible;
            }
            else
            {
                // Gone, unlike Invisible, frees the marker's space.
                tvrequire.Visibility = ViewStates.Gone;
            }

            if (ChoiceSelected != null && ChoiceSelected.ContainsKey((int)choiceoptionitems[position]))
            {
                int[] selectedid = ChoiceSelected[(int)choiceoptionitems[position]];
                // Joins the picked choices with ", ". Ids for "Rice" at price 0 and "Egg" at price
                // 1 give "Rice, Egg  [+$1.00]".
                foreach (int item in selectedid)
                {
                    if (tvchoice.Text.Length > 0)
                    {
                        tvchoice.Text += ", ";
                    }

                    if (coptobj.FoodChoiceList[item].ChoicePrice > 0)
                    {
                        tvchoice.Text += string.Format("{0}  [+${1:0.00}]", coptobj.FoodChoiceList[item].ChoiceName, coptobj.FoodChoiceList[item].ChoicePrice);
                    }
                    else
                    {
                        tvchoice.Text += coptobj.FoodChoiceList[item].ChoiceName;
                    }

                    // A single-choice option shows only its first stored id, even if the array
                    // holds more.
                    if (!coptobj.ChoiceMulti)
                    {
                        break;
                    }
                }

            }
            return v;
        }
    }
}
