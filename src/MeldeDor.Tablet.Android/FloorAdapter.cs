/*
 * Feeds a gallery of floor pictures, one for each floor in the menu's FloorList. Each picture is
 * loaded from external storage as floor-<id>.png, or from the brush drawable when that file is
 * missing. It is shown with rounded corners at a fixed size and tagged with the floor's name.
 */
using System;
using System.Collections;
using System.IO;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android;
using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    class FloorAdapter : BaseAdapter
    {
        private Context context;
        private FoodMenu foodmenu;
        /// <summary>
        /// Position N maps to the Nth FloorID in FloorList enumeration order.
        /// </summary>
        private ArrayList flooritems;

        private string TAG = "FloorAdapter";

        public FloorAdapter(Context c)
        {
            context = c;
            flooritems = new ArrayList();

            foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
            foreach (Floor floor in foodmenu.FloorList.Values)
            {
                flooritems.Add(floor.FloorID);
            }
        }

        public override int Count
        {
            get { return flooritems.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (int)flooritems[position];
        }

        public override long GetItemId(int position)
        {
            return Convert.ToInt32(flooritems[position]);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new ImageView and bitmap are made on each call; convertView is not reused.
            ImageView iv = new ImageView(context);

            Bitmap bitmap;
            // For floor id 3, the file checked is floor-3.png directly under the external storage
            // root.
            if (File.Exists(string.Format("{0}/floor-{1}.png",Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, flooritems[position])))
            {
                bitmap = BitmapFactory.DecodeFile(string.Format("{0}/floor-{1}.png", Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, flooritems[position]));
            }
            else
            {
                bitmap = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.brush);
            }

            iv.SetImageBitmap(Graphics.GetRoundedCornerBitmap(context, bitmap, 20, false, false, false, false));

            // Every picture is forced to 188 by 150 and stretched to fill that size, ignoring its
            // aspect ratio.
            iv.LayoutParameters = new Gallery.LayoutParams(188, 150); 
            iv.SetScaleType(ImageView.ScaleType.FitXy);
            iv.Tag = foodmenu.FloorList[(int)flooritems[position]].FloorName;

            bitmap.Dispose();

            return iv;
        }
    }
}
