/*
 * Builds a copy of a bitmap with rounded corners. A rounded-rectangle mask is drawn on a
 * transparent canvas, and the chosen quadrants are then filled back to square corners. The input
 * is painted through the mask with SrcIn, so only pixels under the mask survive.
 */
using Android.Content;
using Android.Graphics;

namespace TeldaNor.MeldeDor.Library.Android {
    public class Graphics {
        public Graphics() {
        }

        public static Bitmap GetRoundedCornerBitmap(Context context, Bitmap input, int pixels, bool squareTL, bool squareTR, bool squareBL, bool squareBR) {
            int w = input.Width;
            int h = input.Height;

            Bitmap output = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(output);

            float densityMultiplier = context.Resources.DisplayMetrics.Density;

            Color color = Color.ParseColor("#ff424242");
            Paint paint = new Paint();
            Rect rect = new Rect(0, 0, w, h);

            RectF rectF = new RectF(rect);

            // make sure that our rounded corner is scaled appropriately
            float roundPx = pixels * densityMultiplier;

            paint.AntiAlias = true;
            // Clearing to fully transparent leaves the areas outside the mask empty in the result.
            canvas.DrawARGB(0, 0, 0, 0);
            paint.Color = color;
            // The radius is scaled by screen density: pixels 8 on a density-2 screen gives a 16 px
            // corner radius.
            canvas.DrawRoundRect(rectF, roundPx, roundPx, paint);

            if (squareTL) {
                // Each flag fills one quadrant to cover its curve. w / 2 is integer division, so
                // for w = 101 the left half ends at 50.
                canvas.DrawRect(0, 0, w / 2, h / 2, paint);
            }
            if (squareTR) {
                canvas.DrawRect(w / 2, 0, w, h / 2, paint);
            }
            if (squareBL) {
                canvas.DrawRect(0, h / 2, w / 2, h, paint);
            }
            if (squareBR) {
                canvas.DrawRect(w / 2, h / 2, w, h, paint);
            }

            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            canvas.DrawBitmap(input, 0, 0, paint);

            // Only the canvas is released; the returned bitmap and the input stay with the caller.
            canvas.Dispose();
            return output;
        }
    }
}
