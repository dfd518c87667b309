/*
 * Handles uncaught Java exceptions by sending the message and stack trace to the server's
 * SaveError call. The host comes from the SERVERIP slot. The process is then ended in the finally
 * block.
 */
using System;

using Android.Content;

using TeldaNor.MeldeDor.Library.Android;

namespace TeldaNor.MeldeDor.Tablet
{
    public class ErrorReport : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
	{
		private Context context;

        public ErrorReport(Context c)
		{
			this.context = c;
		}

        #region IUncaughtExceptionHandler Members

		public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e)
		{
			// A failure while reporting is not caught here, but the finally block still exits.
			try
			{
				MeldeDorServer.CoreTabletService ws = new MeldeDorServer.CoreTabletService();
				ws.Url = string.Format("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData(Current.SERVERIP));

				String error = e.Message + "\n" + e.StackTrace;
				ws.SaveError(error);
				ws.Dispose();
			}
			finally
			{
				// Reported: the process ends, as it would without this handler.
				Java.Lang.JavaSystem.Exit(10);
			}
		}
		#endregion
	}
}
