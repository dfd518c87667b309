/*
 * Shows the orders on the current ticket of a Job as a checkable list grouped by guest name.
 * SetData must run before the list is drawn and again whenever the job changes. It rebuilds the
 * order ids in guest order, keeps or drops the selection depending on whether the ticket changed,
 * and writes a summary into lb. Each row shows a number, food name, not-sent flag, option text and
 * price. Void orders are struck through and priority orders underlined. SelectedItems holds order
 * id strings and drives the check marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    class DrawerAdapter : BaseAdapter
    {
        private Context context;

        /// <summary>
        /// Set only by SetData. GetView dereferences it, so SetData must be called first.
        /// </summary>
        private Job Job;
        private ArrayList guestitems;
        private ArrayList orderitems;
        /// <summary>
        /// Sorted by guest name as strings, so a guest named "10" comes before "2".
        /// </summary>
        private SortedDictionary<string, ArrayList> groupitems;

        public ArrayList SelectedItems;
        /// <summary>
        /// Summary label written by SetData. It must be assigned before SetData receives a job.
        /// </summary>
        public TextView lb;

        /// <summary>
        /// The ticket the listed orders belong to. It is compared with the TICKET slot to decide
        /// whether the selection survives a reload.
        /// </summary>
        private string ticketid;

        private string TAG = "DrawerAdapter";

        public DrawerAdapter(Context c)
        {
            context = c;

            guestitems = new ArrayList();
            orderitems = new ArrayList();
            groupitems = new SortedDictionary<string, ArrayList>();
            SelectedItems = new ArrayList();
        }

        public override int Count
        {
            get
            {
                return orderitems.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (string)orderitems[position];
        }

        public override long GetItemId(int position)
        {
            // Order ids are strings, so they must be numeric for Convert.ToInt64. A non-numeric id
            // throws FormatException.
            return Convert.ToInt64(orderitems[position]);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // A new row is inflated on each call; convertView is not reused.
            View view = inflater.Inflate(Resource.Layout.DrawerListItem, parent, false);

            CheckedTextView ctvFoodName = view.FindViewById<CheckedTextView>(Resource.Id.tvOrderFoodName);

            TextView tvSendFlag = view.FindViewById<TextView>(Resource.Id.tvSendFlag);
            TextView tvOption = view.FindViewById<TextView>(Resource.Id.tvOrderOption);
            TextView tvPrice = view.FindViewById<TextView>(Resource.Id.tvOrderPrice);

            // Void status wins over priority, so a void priority order is struck through, not
            // underlined.
            if (Job.TicketList[ticketid].OrderList[(string)orderitems[position]].Status == Order.OrderStatusValue.V)
            {
                // Row numbers are position plus one in two digits, so position 0 with "Burger"
                // reads "01: Burger".
                SpannableString spanned = new SpannableString(string.Format("{0:00}: {1}", position + 1, Job.TicketList[ticketid].OrderList[(string)orderitems[position]].DisplayFoodName));
                spanned.SetSpan(new StrikethroughSpan(), 0, spanned.Length(), 0);
                ctvFoodName.SetText(spanned, TextView.BufferType.Normal);
                spanned.Dispose();
            }
            else if (Job.TicketList[ticketid].OrderList[(string)orderitems[position]].Priority == true)
            {
                SpannableString spanned = new SpannableString(string.Format("{0:00}: {1}", position + 1, Job.TicketList[ticketid].OrderList[(string)orderitems[position]].DisplayFoodName));
                spanned.SetSpan(new UnderlineSpan(), 0, spanned.Length(), 0);
                ctvFoodName.SetText(spanned, TextView.BufferType.Normal);
                spanned.Dispose();
            }
            else
            {
                ctvFoodName.Text = string.Format("{0:00}: {1}", position + 1, Job.TicketList[ticketid].OrderList[(string)orderitems[position]].DisplayFoodName);
            }

            if (Job.TicketList[ticketid].OrderList[(string)orderitems[position]].InMemory)
            {
                tvSendFlag.Visibility = ViewStates.Visible;
            }
            else
            {
                tvSendFlag.Visibility = ViewStates.Invisible;
            }

            // The length includes the number prefix, so "01: Chicken Curry" at 17 characters drops
            // to size 12.
            if (ctvFoodName.Text.Length > 15)
            {
                ctvFoodName.TextSize = 12;
            }

            // A void order shows its price struck through and VOID in place of its option text.
            if (Job.TicketList[ticketid].OrderList[(string)orderitems[position]].Status == Order.OrderStatusValue.V)
            {
                SpannableString spanned = new SpannableString(Job.TicketList[ticketid].OrderList[(string)orderitems[position]].DisplayFoodPrice);
                spanned.SetSpan(new StrikethroughSpan(), 0, spanned.Length(), 0);
                tvPrice.SetText(spanned, TextView.BufferType.Normal);
                tvOption.Text = "VOID";
                spanned.Dispose();
            }
            else
            {
                tvOption.Text = Job.TicketList[ticketid].OrderList[(string)orderitems[position]].DisplayFoodInfo;
                tvPrice.Text = Job.TicketList[ticketid].OrderList[(string)orderitems[position]].DisplayFoodPrice;
            }

            if (SelectedItems.Contains(orderitems[position]))
            {
                ctvFoodName.Checked = true;
            }
            else
            {
                ctvFoodName.Checked = false;
            }


            return view;
        }

        public void SetData(Job cjob)
        {
            this.Job = cjob;
            guestitems.Clear();
            groupitems.Clear();
            orderitems.Clear();

            // The selection is kept only when the job is non-null and the TICKET slot still names
            // the ticket listed last time. On the first call ticketid is null, so a set slot
            // differs and the selection is cleared.
            if (cjob == null || ticketid != (string)AppDomain.CurrentDomain.GetData(Current.TICKET))
            {
                SelectedItems.Clear();
            }

            if (cjob != null)
            {
                ticketid = (string)AppDomain.CurrentDomain.GetData(Current.TICKET);

                // sort by guest name
                foreach (Order item in Job.TicketList[ticketid].OrderList.Values)
                {
                    // Blank guest names are written back as "1" on the Order itself, so those
                    // orders group with guest "1".
                    if (item.GuestName == null || item.GuestName.Length == 0)
                    {
                        item.GuestName = "1";
                    }

                    if (!groupitems.ContainsKey(item.GuestName))
                    {
                        groupitems.Add(item.GuestName, new ArrayList());
                    }

                    groupitems[item.GuestName].Add(item.OrderID);
                }

                // Groups are appended in sorted name order, and orders within a group in OrderList
                // enumeration order. Groups of 2 and 3 orders give guestitems 0 and 2.
                foreach (ArrayList gitem in groupitems.Values)
                {
                    orderitems.AddRange(gitem);
                    guestitems.Add(orderitems.Count - gitem.Count);
                }

                // The summary describes the last row in this grouped order. Large screens get one
                // line and others two, with line breaks in DisplayFoodInfo flattened to spaces,
                // for example "05 : Burger Extra cheese".
                if (orderitems.Count == 0)
                {
                    lb.Text = string.Empty;
                }
                else if ((context.Resources.Configuration.ScreenLayout & ScreenLayout.SizeMask) == ScreenLayout.SizeLarge)
                {
                    lb.SetText(string.Format("{0:00} : {1} {2}", orderitems.Count, Job.TicketList[ticketid].OrderList[(string)orderitems[orderitems.Count - 1]].DisplayFoodName, Job.TicketList[ticketid].OrderList[(string)orderitems[orderitems.Count - 1]].DisplayFoodInfo.Replace("\n", " ")), TextView.BufferType.Normal);
                }
                else
                {
                    lb.SetText(string.Format("{0:00} : {1}\n{2}", orderitems.Count, Job.TicketList[ticketid].OrderList[(string)orderitems[orderitems.Count - 1]].DisplayFoodName, Job.TicketList[ticketid].OrderList[(string)orderitems[orderitems.Count - 1]].DisplayFoodInfo.Replace("\n", " ")), TextView.BufferType.Normal);
                }
            }
        }
    }
}
