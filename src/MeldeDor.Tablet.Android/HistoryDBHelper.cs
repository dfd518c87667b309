/*
 * Opens the local SQLite file history.db3 at version 1 through SQLiteOpenHelper. OnCreate builds
 * the single history table the first time the file is created.
 */
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;

namespace TeldaNor.MeldeDor.Tablet
{
	public class HistoryDBHelper : SQLiteOpenHelper
	{
		private static string DBNAME = "history.db3";
		private static int DBVERSION = 1;
		public static string TABLENAME = "history";
		
		public HistoryDBHelper(Context context) : base(context, DBNAME, null,  DBVERSION)
		{
			
		}
		
		public override void OnCreate(SQLiteDatabase db)
		{
			// This column order fixes the cursor indexes that HistoryAdapter reads.
			db.ExecSQL("CREATE TABLE " + TABLENAME + " (id INTEGER PRIMARY KEY AUTOINCREMENT, tablename TEXT, foodname TEXT, foodinfo TEXT, dt TEXT);");
		}
		
		public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
		{
			
		}
	}
}
