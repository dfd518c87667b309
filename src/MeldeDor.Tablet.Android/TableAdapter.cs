/*
 * List adapter that shows the tables of one floor as plain text rows. The constructor takes the
 * food menu and floor key kept in AppDomain data, copies that floor's table ids in dictionary
 * order, and serves them by position. GetView looks each id up again for its name. When a caller
 * has filled TableStatus, it marks a table with an open job as in use, on a translucent red
 * background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    class TableAdapter : BaseAdapter
    {
        private Context context;
        private Floor floor;
        private ArrayList tableitems;
        public Dictionary<int, Floor> TableStatus;

        public TableAdapter(Context c)
        {
            context = c;
            tableitems = new ArrayList();

            FoodMenu foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
            floor = foodmenu.FloorList[(int)AppDomain.CurrentDomain.GetData(Current.FLOOR)];
            foreach (Table table in floor.TableList.Values)
            {
                tableitems.Add(table.TableID);
            }
        }

        public override int Count
        {
            get { return tableitems.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (int)tableitems[position];
        }

        public override long GetItemId(int position)
        {
            return (int)tableitems[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            int tableid = (int)tableitems[position];
            TextView tv = new TextView(context);
            tv.TextSize = 20;
            tv.SetPadding(5, 15, 5, 15);
            tv.Text = floor.TableList[tableid].TableName;

            // A table counts as in use only if the status map holds this floor and this table, and
            // the table's JobID is non-empty. A null TableStatus marks no table.
            if (TableStatus != null && TableStatus.ContainsKey(floor.FloorID) && TableStatus[floor.FloorID].TableList.ContainsKey(tableid)
                && !string.IsNullOrEmpty(TableStatus[floor.FloorID].TableList[tableid].JobID))
            {
                tv.Text += " (in use)";
                tv.SetBackgroundColor(Color.ParseColor("#88ff0000"));
            }

            return tv;
        }
    }
}
