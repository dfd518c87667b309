/*
 * Covers the waiter's path from PIN login, through the floor and table screens and dine-in and
 * ToGo jobs, to finishing a job, as the device renders it and as the server stores it. Each test
 * builds its own Tablet, whose disposal ends the server process and deletes the data folder, so no
 * state crosses between tests. Server-side checks fetch the job for a table through Tablet.Service
 * and decode it from protobuf with Tablet.Read. ServerFails replaces the running server with a
 * listener on the same address that answers every request with a SOAP fault, which drives the
 * error paths.
 */
using System;
using System.IO;
using System.Linq;
using ProtoBuf;
using TeldaNor.MeldeDor.Library.Android.Objects;
using Xunit;

namespace SmileTablet.Tests
{
    public class TableTests
    {
        [Fact]
        public void PinPad_TypesAndClears_ThenLogsInAClockedInEmployee()
        {
            using (Tablet tablet = new Tablet())
            {
                // WithServer must come first, because Licensed fetches the food menu from the
                // running server; Start must come last, so the app finds the menu, client and
                // server address files already written.
                tablet.WithServer().Licensed().Start("MainActivity");
                // Digit keys append to the PIN field, and the C key empties it.
                Assert.Contains("EditText inPin: 12\n", tablet.Do("tap btdigit1", "tap btdigit2"));
                Assert.Contains("EditText inPin: \n", tablet.Do("tap btdigitc"));

                // PIN 1111 belongs to a clocked-in employee in the server's restaurant data, whose
                // name then shows in the title and the welcome toast.
                string screen = tablet.Do("tap btdigit1", "tap btdigit1", "tap btdigit1", "tap btdigit1", "tap btLogin");

                Assert.StartsWith("[MainActivity] SmileTablet - ANNA\n", screen);
                Assert.Contains("toast: Welcome ANNA", screen);
                Assert.Contains("RelativeLayout tableLayout", screen);
                Assert.DoesNotContain("loginBox", screen);
            }
        }

        [Fact]
        public void Login_RefusesEmptyWrongAndNotClockedInPins()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.WithServer().Licensed().Start("MainActivity");

                // An empty PIN is ignored silently: no toast, and the login box stays.
                string screen = tablet.Do("tap btLogin");
                Assert.Contains("LinearLayout loginBox", screen);
                Assert.DoesNotContain("toast:", screen);

                // 3333 is known but not clocked in; the PIN field is cleared, and the title
                // carries no name.
                screen = tablet.Do("type inPin 3333", "tap btLogin");
                Assert.Contains("toast: Please Clock-In at the terminal first.", screen);
                Assert.Contains("EditText inPin: \n", screen);
                Assert.StartsWith("[MainActivity] SmileTablet\n", screen);

                screen = tablet.Do("type inPin 9999", "tap btLogin");
                Assert.Contains("toast: Log In Failed", screen);
                Assert.Contains("LinearLayout loginBox", screen);

                // From here every server call gets a SOAP fault, and the toast appends its fault
                // string to the failure text.
                tablet.ServerFails();
                screen = tablet.Do("type inPin 1111", "tap btLogin");
                Assert.Contains("toast: Log In Failed: Server was unable to process request.", screen);
                Assert.Contains("LinearLayout loginBox", screen);
            }
        }

        [Fact]
        public void Tables_ShowTheFloorsAndTableStatus_AndAnotherFloor()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();

                // Part returns the view's line plus the more deeply indented lines under it, so
                // these checks stay within one list. Floor 0 starts selected.
                Assert.Contains("#0: (Main Hall) [selected]\n    #1: (Patio)", tablet.Part("glTopLevel"));
                Assert.Contains("TextView lbFloorName: Main Hall", tablet.Screen);
                // Only table 2 is occupied; it shows "(in use)" and a background colour, and the
                // free tables show just their names.
                Assert.Contains("#0: 1\n    #1: 2 (in use) [bg #88ff0000]\n    #2: 3\n", tablet.Part("tableArea"));

                tablet.Do("item glTopLevel 1");
                Assert.Contains("TextView lbFloorName: Patio", tablet.Screen);
                Assert.Contains("#0: P1\n    #1: P2\n    #2: P3", tablet.Part("tableArea"));
            }
        }

        [Fact]
        public void FreeTable_OpensANewDineInJob_AskingThePartySize()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();

                // A free table opens a new job with a size dialog defaulting to 2. lbFinish reads
                // Cancel while the job has nothing in it.
                string screen = tablet.Do("item tableArea 0");
                Assert.Contains("-- dialog: Table Size\n  EditText inTableSize: 2", screen);
                Assert.Contains("TextView lbTableShow: Table 1", screen);
                Assert.Contains("TextView lbFinish: Cancel", screen);
                Assert.Contains("#0: Mains", tablet.Part("menuLayout"));

                tablet.Do("type inTableSize 4", "tap btOK");
                Assert.Contains("EditText inTableSize: 4", tablet.Do("tap lbTableShow"));
            }
        }

        [Fact]
        public void OccupiedTable_OpensItsJobWithTicketsOrdersAndTotal()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();

                // Table 2 already has a job, so no dialog appears; opening the drawer lists its
                // orders.
                tablet.Do("item tableArea 1", "tap btDrawerToggle");

                Assert.Contains("TextView lbTableShow: Table 2", tablet.Screen);
                Assert.Contains("#0: 01: Beef Noodle Soup | Thin, Egg | $10.50\n      #1: 02: Green Tea | $2.00", tablet.Part("lbDrawerOrder"));
                Assert.Contains("TextView lbTicketShowBottom: 1 / 2", tablet.Screen);
                // The total adds the two orders: 10.50 + 2.00 = 12.50.
                Assert.Contains("TextView lbTotal: Total: $12.50", tablet.Screen);
            }
        }

        [Fact]
        public void ToGo_ListsOpenJobs_NewTogoAsksTheGuestName_AndOpensAJob()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();

                // On the table screen, lbFinish switches to the ToGo list and then reads "<Table"
                // as the way back.
                tablet.Do("tap lbFinish");
                Assert.Contains("#0: Mia", tablet.Part("togoList"));
                Assert.Contains("TextView lbFinish: <Table", tablet.Screen);

                string screen = tablet.Do("tap btNewTogo");
                Assert.Contains("-- dialog: Guest Name\n  EditText inGuestName: \n", screen);
                Assert.Contains("TextView lbTableShowTop: ToGo", screen);
                // Confirming an empty guest name leaves a generated name starting with "Guest#".
                Assert.Contains("TextView lbTableShow: Guest#", tablet.Do("tap btOK"));

                tablet.Do("tap lbFinish", "item togoList 0", "tap btDrawerToggle");
                Assert.Contains("TextView lbTableShow: Mia", tablet.Screen);
                Assert.Contains("#0: 01: Fried Rice | $8.00\n      #1: 02: Green Tea | $2.00", tablet.Part("lbDrawerOrder"));
            }
        }

        [Fact]
        public void Finish_SendsTheJob_AndShowsTheTableOccupiedOrTheToGoJobListed()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                // The two menu taps add one Green Tea; lbFinish then sends the job and returns to
                // the table screen with no dialog or alert left.
                tablet.Do("item menuLayout 1", "item menuLayout 0", "tap lbFinish");

                Assert.Contains("#0: 1 (in use)", tablet.Part("tableArea"));
                Assert.DoesNotContain("-- ", tablet.Screen);
                Job job = Tablet.Read<Job>(Tablet.Service().GetTableJob(1));
                Order order = job.TicketList.Values.Single().OrderList.Values.Single();
                Assert.Equal("Table 1", job.TableName);
                Assert.Equal(2, job.PartySize);
                // The saved job carries client 1, the number Licensed writes into client.obj, and
                // the order is no longer marked in memory once it has been sent.
                Assert.Equal(1, job.ClientID);
                Assert.Equal("Green Tea", order.FoodName);
                Assert.False(order.InMemory);

                // A second finished ToGo job, for Zoe, lists after Mia's existing one.
                tablet.Do("tap lbFinish", "tap btNewTogo", "type inGuestName Zoe", "tap btOK", "item menuLayout 1", "item menuLayout 1", "tap lbFinish");
                Assert.Contains("#0: Mia\n    #1: Zoe", tablet.Part("togoList"));
            }
        }

        [Fact]
        public void Finish_WithNothingNew_ReturnsWithoutSending()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                tablet.Do("tap lbFinish");

                // Table 1 stays free, and the screen is back on the table view with its ">ToGo"
                // label.
                Assert.Contains("#0: 1\n", tablet.Part("tableArea"));
                Assert.Contains("TextView lbFinish: >ToGo", tablet.Screen);
                // The server's job for table 1 still has client 0, so nothing was sent.
                Assert.Equal(0, Tablet.Read<Job>(Tablet.Service().GetTableJob(1)).ClientID);
            }
        }

        [Fact]
        public void Finish_RefusedByTheServer_SaysTheTableIsInUse()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();
                tablet.Do("item tableArea 2", "tap btOK", "item menuLayout 1", "item menuLayout 0");
                // Another client, number 2, saves its own job for table 3 directly on the server
                // while this tablet's job there is still unsent.
                Job other = new Job { JobID = string.Empty, TableID = 3, OrderTypeID = 1, ClientID = 2 };
                using (MemoryStream ms = new MemoryStream())
                {
                    Serializer.Serialize(ms, other);
                    Assert.True(Tablet.Service().SaveOrder(Convert.ToBase64String(ms.ToArray())));
                }

                string screen = tablet.Do("tap lbFinish");

                // The server refuses the save, and the tablet shows an alert rather than
                // overwriting. OK returns to table 3's job, and the server keeps client 2's job.
                Assert.Contains("-- alert: \n  message: Could not save order. Table is in use.\n  buttons: OK", screen);
                Assert.Contains("TextView lbTableShow: Table 3", tablet.Do("button OK"));
                Assert.Equal(2, Tablet.Read<Job>(Tablet.Service().GetTableJob(3)).ClientID);
            }
        }

        [Fact]
        public void Finish_WhenTheServerFails_SaysSo_AndNothingCrashes()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();
                tablet.Do("item menuLayout 1", "item menuLayout 0");
                tablet.ServerFails();

                string screen = tablet.Do("tap lbFinish");

                // The doubled backslash matches a literal backslash-n in the alert text, not a
                // line break.
                Assert.Contains("-- alert: \n  message: Could not save order. Error:\\nServer was unable to process request.", screen);
                Assert.DoesNotContain("crash:", screen);
            }
            // A second Tablet is needed here, because the first one's server has already been
            // replaced by the failing listener.
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();
                tablet.Do("tap lbFinish", "tap btNewTogo", "tap btOK", "item menuLayout 1", "item menuLayout 0");
                tablet.ServerFails();

                Assert.Contains("message: Could not save order. Error:\\nServer was unable to process request.", tablet.Do("tap lbFinish"));
                // After the failed save, the only order is deleted, so the next lbFinish has
                // nothing to send and goes straight to reloading the ToGo list, which fails
                // against the faulting server.
                tablet.Do("button OK", "tap btDrawerToggle", "item lbDrawerOrder 0", "tap btDelete");
                Assert.Contains("-- alert: Error\n  message: Loading Togo Job Failed", tablet.Do("tap lbFinish"));
                // Dismissing that alert and finishing again tries to load the table screen, which
                // also fails with an alert, and neither failure crashes the app.
                Assert.Contains("-- alert: Error\n  message: Loading Table Failed", tablet.Do("button OK", "tap lbFinish"));
                Assert.DoesNotContain("crash:", tablet.Screen);
            }
        }

        [Fact]
        public void Finish_SwitchesBetweenTheTableAndToGoScreens()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();

                // lbFinish toggles between the two screens, and only one of the layouts is on
                // screen at a time.
                Assert.Contains("LinearLayout togoLayout", tablet.Do("tap lbFinish"));
                Assert.DoesNotContain("tableLayout", tablet.Screen);
                Assert.Contains("RelativeLayout tableLayout", tablet.Do("tap lbFinish"));
                Assert.Contains("TextView lbFinish: >ToGo", tablet.Screen);
            }
        }

        [Fact]
        public void LogOut_ReturnsToThePinScreen()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();
                // An order is selected in the drawer before logging out, so the Delete button is
                // enabled when the menu is used.
                tablet.Do("item menuLayout 0", "item menuLayout 1", "tap btDrawerToggle", "item lbDrawerOrder 0");

                // Options menu item 1 logs out.
                string screen = tablet.Do("menu 1");

                Assert.StartsWith("[MainActivity] SmileTablet\n", screen);
                Assert.Contains("LinearLayout loginBox", screen);
                Assert.Contains("TextView lbFinish: Hi!", screen);
                Assert.Contains("TextView lbTableShow: \n", screen);
                // Logging out clears the job labels and the selection, so Delete ends up disabled.
                Assert.Contains("Button btDelete: Delete [disabled]", screen);
            }
        }
    }
}
