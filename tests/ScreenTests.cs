/*
 * Drives the app's dialogs, options menu, order history, photo picker, back key and crash handling
 * through a Tablet, which pairs the in-process device program with its own temporary data folder
 * and usually a server process. Most tests call OpenTable first, which logs in and opens a dine-in
 * job for free table 1 with a party of 2. Each Do command returns the rendered screen as text, and
 * the tests assert on fragments of that text. The history and crash tests write history.db3 into
 * the data folder before the app starts, so the app opens that file instead of creating its own.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

namespace SmileTablet.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void EditDialogs_ChangeTheTableSizeOrTheGuestName()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                // Both lbTableShow and lbTicketShow open the size dialog, prefilled with the job's
                // current size.
                Assert.Contains("-- dialog: Table & Size\n  EditText inTableSize: 2", tablet.Do("tap lbTableShow"));
                // Clearing the field and pressing OK must keep the dialog open with an empty field
                // and show a toast.
                string screen = tablet.Do("type inTableSize", "tap btOK");
                Assert.Contains("toast: Enter the party size", screen);
                Assert.Contains("-- dialog: Table & Size\n  EditText inTableSize: \n", screen);
                // 99999999999 is beyond the 32-bit int range and is expected to give the same
                // toast as an empty field.
                Assert.Contains("toast: Enter the party size", tablet.Do("type inTableSize 99999999999", "tap btOK"));
                Assert.DoesNotContain("crash:", screen);
                tablet.Do("type inTableSize 5", "tap btOK");
                Assert.Contains("EditText inTableSize: 5", tablet.Do("tap lbTicketShow"));
                // Cancel discards the typed 7, so reopening the dialog still shows 5.
                tablet.Do("type inTableSize 7", "tap btCancel");
                Assert.Contains("EditText inTableSize: 5", tablet.Do("tap lbTicketShow"));

                // Cancel closes the open dialog. The first lbFinish leaves a job with nothing new
                // and goes to the table screen, the second switches to ToGo, and the last command
                // opens the first ToGo job, Mia's. For a ToGo job, lbTableShow opens a guest name
                // dialog instead of a size dialog.
                tablet.Do("tap btCancel", "tap lbFinish", "tap lbFinish", "item togoList 0");
                Assert.Contains("-- dialog: Guest Name\n  EditText inGuestName: Mia", tablet.Do("tap lbTableShow"));
                Assert.Contains("TextView lbTableShow: Mia Wong", tablet.Do("type inGuestName Mia Wong", "tap btOK"));
            }
        }

        [Fact]
        public void OptionsMenu_OpensHistoryAndSetting_AndExits()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                // Options menu item 2 is history, 3 is settings and 4 ends the app, and back from
                // either screen returns to MainActivity with table 1 still open.
                Assert.StartsWith("[HistoryActivity] SmileTablet Order History", tablet.Do("menu 2"));
                Assert.StartsWith("[MainActivity]", tablet.Do("back"));
                Assert.StartsWith("[Setting]", tablet.Do("menu 3"));
                Assert.StartsWith("[MainActivity]", tablet.Do("back"));
                Assert.Contains("TextView lbTableShow: Table 1", tablet.Screen);
                Assert.StartsWith("(app ended)", tablet.Do("menu 4"));
            }
        }

        [Fact]
        public void History_ShowsTheLast100ItemsNewestFirst_WithTodayOrTheDay()
        {
            using (Tablet tablet = new Tablet())
            {
                // Three days back at 9:30, so this row is not from today and shows a weekday name
                // instead of only the time.
                DateTime earlier = DateTime.Today.AddDays(-3).AddHours(9.5);
                Directory.CreateDirectory(Path.Combine(tablet.Data, "databases"));
                using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(tablet.Data, "databases", "history.db3")))
                {
                    db.Open();
                    SqliteCommand sql = db.CreateCommand();
                    // Seeds exactly 100 rows: Oldest, then Soup with the same older time, then 98
                    // Tea rows stamped now, all in the sortable "s" format. The order added below
                    // makes 101 rows, so Oldest falls off a 100-row list.
                    sql.CommandText = "CREATE TABLE history (id INTEGER PRIMARY KEY AUTOINCREMENT, tablename TEXT, foodname TEXT, foodinfo TEXT, dt TEXT); PRAGMA user_version = 1;"
                        + "INSERT INTO history VALUES(NULL, 'Table 9', 'Oldest', '', '" + earlier.ToString("s") + "');"
                        + "INSERT INTO history VALUES(NULL, 'Table 9', 'Soup', 'Large', '" + earlier.ToString("s") + "');"
                        + string.Concat(Enumerable.Repeat("INSERT INTO history VALUES(NULL, 'Table 8', 'Tea', '', '" + DateTime.Now.ToString("s") + "');", 98));
                    sql.ExecuteNonQuery();
                }
                tablet.OpenTable();

                string screen = tablet.Do("item menuLayout 1", "item menuLayout 0", "menu 2");

                // The order just placed lists first, as #0, ahead of the seeded Tea rows, and
                // today's rows show only HH:mm.
                Assert.Matches(@"ListView lvHistory\n  #0: \d\d:\d\d \| Table 1 \| Green Tea\n  #1: \d\d:\d\d \| Table 8 \| Tea\n", screen);
                // Soup is the oldest row still shown and lands at #99, with an en-US short weekday
                // and 09:30, and food info appended as a fourth field when it is not empty.
                Assert.Contains("  #99: " + earlier.ToString("ddd HH:mm", new CultureInfo("en-US")) + " | Table 9 | Soup | Large\n", screen);
                Assert.DoesNotContain("#100:", screen);
                Assert.DoesNotContain("Oldest", screen);
            }
        }

        [Fact]
        public void Photo_OpensTheImagePicker()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                // The device records the intent the tap sends rather than opening a picker, so the
                // test checks its action and MIME type.
                Assert.Contains("intent: action=android.intent.action.GET_CONTENT type=image/*", tablet.Do("tap lbPhoto"));
            }
        }

        [Fact]
        public void BackKey_ClosesTheDrawer_LeavesFoodSetsAndTheMenu_AndSwitchesScreens()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();
                // On the table screen, back toggles to the ToGo list, and a second back toggles
                // back.
                Assert.Contains("LinearLayout togoLayout", tablet.Do("back"));
                Assert.Contains("RelativeLayout tableLayout", tablet.Do("back"));

                tablet.Do("item tableArea 0", "tap btOK", "item menuLayout 0", "tap btDrawerToggle");
                // With a category open and the drawer open, back first only closes the drawer. The
                // category path survives, and the next back leaves the category.
                Assert.Contains("SlidingDrawer drawerMain [closed]", tablet.Do("back"));
                Assert.Contains("TextView lbCategory: Lunch ::  > Mains", tablet.Screen);
                Assert.Contains("TextView lbCategory: Lunch :: \n", tablet.Do("back"));
                // Back from a food set returns to the main menu layout, and no food set layout
                // remains.
                tablet.Do("tap lbFoodSet", "back");
                Assert.Contains("RelativeLayout menuMainLayout", tablet.Screen);
                Assert.DoesNotContain("foodsetLayout", tablet.Screen);
            }
        }

        [Fact]
        public void UncaughtError_IsReportedToTheServer_AndEndsTheApp()
        {
            using (Tablet tablet = new Tablet())
            {
                Directory.CreateDirectory(Path.Combine(tablet.Data, "databases"));
                // Plain text in place of a SQLite file: the app starts and opens the table, and
                // the failure appears only once an order writes a history row.
                File.WriteAllText(Path.Combine(tablet.Data, "databases", "history.db3"), "a damaged order history");
                tablet.OpenTable();

                string screen = tablet.Do("item menuLayout 0", "item menuLayout 1");

                Assert.Contains("crash: Mono.Data.Sqlite.SqliteException", screen);
                Assert.StartsWith("(app ended)", screen);
                // The crash goes to errors.log in the data folder, with the SQLite message and the
                // failing method.
                string log = File.ReadAllText(tablet.ErrorLog);
                Assert.Contains("file is not a database", log);
                Assert.Contains("MainActivity.InsertHistory", log);
            }
        }
    }
}
