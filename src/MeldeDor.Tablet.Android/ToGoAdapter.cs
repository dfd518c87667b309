/*
 * List adapter for to-go jobs. The caller sets ToGoList, a map from job id to guest name, and then
 * calls SetData, which copies the keys in dictionary order. Each row shows the guest name, or
 * "Guest#" when the name is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace TeldaNor.MeldeDor.Tablet
{
    class ToGoAdapter : BaseAdapter
    {
        private Context context;
        private ArrayList togoitems;
        public Dictionary<string, string> ToGoList;

        public ToGoAdapter(Context c)
        {
            context = c;
            togoitems = new ArrayList();
        }

        /// <summary>
        /// ToGoList must be set first, because a null map throws here. Count and positions come
        /// only from the copied keys, so call this again whenever ToGoList changes.
        /// </summary>
        public void SetData()
        {
            togoitems.Clear();
            foreach (string jobid in ToGoList.Keys)
            {
                togoitems.Add(jobid);
            }
        }

        public override int Count
        {
            get { return togoitems.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (string)togoitems[position];
        }

        public override long GetItemId(int position)
        {
            // The job id string is parsed as a number, so a job id that is not made of digits
            // throws here.
            return Convert.ToInt64(togoitems[position]);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView tv = new TextView(context);
            tv.TextSize = 20;
            tv.SetPadding(5, 15, 5, 15);
            tv.Text = ToGoList[(string)togoitems[position]];
            if (tv.Text.Length == 0)
            {
                tv.Text = "Guest#";
            }

            return tv;
        }
    }
}
