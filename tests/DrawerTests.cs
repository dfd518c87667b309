/*
 * Drives the app through the device's text commands to check the order drawer: opening and closing
 * it, selecting orders, paging tickets, editing unsent orders by long press, and the First Course,
 * Hold, Repeat and Delete actions. Each test starts its own Tablet in a using block and asserts on
 * printed screen text. Most begin from table 2 with two earlier orders and two new ones. In the
 * expected text, [checked] marks a selected row, [underlined] a first-course one, [struck] a void
 * one, and NEW an order not yet sent.
 */
using System.Linq;
using TeldaNor.MeldeDor.Library.Android.Objects;
using Xunit;

namespace SmileTablet.Tests
{
    public class DrawerTests
    {
        // Table 2's job, with a new Fried Rice (a kitchen food) and a new Green Tea (a drink), drawer open.
        static void OpenTable2WithNewOrders(Tablet tablet)
        {
            tablet.LogIn();
            // item on a grid or list clicks the entry at that position, so tableArea 1 picks the
            // second table; the two menuLayout paths, with lbHome between them, add the two foods,
            // and the last tap opens the drawer.
            tablet.Do("item tableArea 1", "item menuLayout 0", "item menuLayout 1", "tap lbHome", "item menuLayout 1", "item menuLayout 0", "tap btDrawerToggle");
        }

        [Fact]
        public void Drawer_Toggles_SelectsOrders_EnablesTheirActions_AndFlagsUnsentOnes()
        {
            using (Tablet tablet = new Tablet())
            {
                OpenTable2WithNewOrders(tablet);
                Assert.Contains("SlidingDrawer drawerMain [open]", tablet.Screen);
                Assert.Contains("Button btDrawerToggle: Orders [selected]", tablet.Screen);
                Assert.Contains("TextView lbLastOrder: 04 : Green Tea", tablet.Screen);
                // The six spaces before each #n come from the device's printer: items sit one
                // level, two spaces, below their list, here a list printed at depth two.
                Assert.Contains("#0: 01: Beef Noodle Soup | Thin, Egg | $10.50\n      #1: 02: Green Tea | $2.00\n      #2: 03: Fried Rice | NEW | $8.00\n      #3: 04: Green Tea | NEW | $2.00", tablet.Part("lbDrawerOrder"));
                Assert.Contains("Button btDelete: Delete [disabled]", tablet.Screen);

                // An item tap toggles the row's selection: the first shows [checked] and enables
                // the four action buttons, the second clears both.
                tablet.Do("item lbDrawerOrder 2");
                Assert.Contains("#2: 03: Fried Rice [checked] | NEW", tablet.Screen);
                foreach (string button in new[] { "btSetFirstCourse: First Course\n", "btHoldOrder: Hold\n", "btRepeat: Repeat\n", "btDelete: Delete\n" })
                {
                    Assert.Contains(button, tablet.Screen);
                }
                tablet.Do("item lbDrawerOrder 2");
                // No [checked] between the name and NEW: the second tap deselected the row, so
                // Hold falls back to disabled.
                Assert.Contains("#2: 03: Fried Rice | NEW", tablet.Screen);
                Assert.Contains("Button btHoldOrder: Hold [disabled]", tablet.Screen);

                Assert.Contains("SlidingDrawer drawerMain [closed]", tablet.Do("tap btDrawerToggle"));
                // The trailing \n checks that no marker, such as [selected], follows the button
                // text once the drawer is closed.
                Assert.Contains("Button btDrawerToggle: Orders\n", tablet.Screen);
            }
        }

        [Fact]
        public void Tickets_PreviousAndNext_ShowEachTicketsOrders()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();
                tablet.Do("tap btDrawerToggle", "tap lbNextTicket", "item tableArea 1", "tap lbPreTicket");
                // Table 2 has two tickets, so the counter reads n / 2.
                Assert.Contains("TextView lbTicketShowBottom: 1 / 2", tablet.Screen);

                tablet.Do("tap lbNextTicket");
                Assert.Contains("TextView lbTicketShowBottom: 2 / 2", tablet.Screen);
                Assert.Contains("TextView lbTotal: Total: $8.00", tablet.Screen);
                // Cola is void: the strikethrough span marks both its name and price, and the
                // $8.00 total counts only the Fried Rice, not Cola's $2.50.
                Assert.Contains("#0: 01: Fried Rice | $8.00\n      #1: 02: Cola [struck] | VOID | $2.50 [struck]", tablet.Part("lbDrawerOrder"));
                // Next on the last ticket stays at 2 / 2.
                Assert.Contains("TextView lbTicketShowBottom: 2 / 2", tablet.Do("tap lbNextTicket"));

                tablet.Do("tap lbPreTicket");
                Assert.Contains("TextView lbTicketShowBottom: 1 / 2", tablet.Screen);
                Assert.Contains("#0: 01: Beef Noodle Soup | Thin, Egg | $10.50", tablet.Part("lbDrawerOrder"));

                // Whatever was selected on the first ticket, the second ticket's orders stay as
                // they were after Delete.
                tablet.Do("item lbDrawerOrder 0", "tap lbNextTicket", "tap btDelete");
                Assert.Contains("#0: 01: Fried Rice | $8.00\n      #1: 02: Cola [struck]", tablet.Part("lbDrawerOrder"));

                // The new Green Tea is opened for editing by a long press, the ticket is switched
                // while it is open, and OK saves it; the expected #2 row shows it landed on ticket
                // 1.
                tablet.Do("tap lbPreTicket", "tap btDrawerToggle", "item menuLayout 1", "item menuLayout 0", "tap btDrawerToggle", "hold lbDrawerOrder 2",
                    "tap btDrawerToggle", "tap lbNextTicket", "tap btDrawerToggle", "tap btChoiceOK", "tap btDrawerToggle");
                Assert.Contains("TextView lbTicketShowBottom: 1 / 2", tablet.Screen);
                Assert.Contains("#2: 03: Green Tea | NEW | $2.00", tablet.Part("lbDrawerOrder"));

                tablet.Do("tap lbFinish", "tap lbNextTicket");
                Assert.Contains("TextView lbTicketShowBottom: 1 / 1", tablet.Screen);
                Assert.DoesNotContain("#0:", tablet.Part("lbDrawerOrder"));

                // A custom hold of 0 minutes is entered and the table is reopened after lbFinish.
                tablet.Do("item tableArea 1", "tap lbNextTicket", "tap btDrawerToggle", "item menuLayout 0", "item menuLayout 1", "tap btDrawerToggle", "item lbDrawerOrder 2",
                    "tap btHoldOrder", "type holdtimedialog_custom 0", "tap holdtimedialog_btok", "tap lbFinish", "item tableArea 1", "tap lbNextTicket");
                // Matching this exact text means the row carries neither NEW nor a HOLD label: the
                // name runs straight to the price.
                Assert.Contains("#2: 03: Fried Rice | $8.00", tablet.Part("lbDrawerOrder"));
            }
        }

        [Fact]
        public void LongPress_OpensAnUnsentOrderForEditing_AndOKUpdatesIt()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.LogIn();
                tablet.Do("item tableArea 1", "item menuLayout 0", "item menuLayout 0", "item menuLayout 0", "item choiceChoiceList 0", "tap choiceBTOK",
                    "tap lbModifier", "item FoodModifierDialog_ListView 0", "tap btOK", "tap btChoiceOK", "tap btDrawerToggle");

                // A long press on a sent order leaves the menu screen in place instead of opening
                // the editor.
                Assert.Contains("RelativeLayout menuMainLayout", tablet.Do("hold lbDrawerOrder 0"));

                // On an unsent order the long press closes the drawer and opens the food's choice
                // screen with its current Noodle choice.
                string screen = tablet.Do("hold lbDrawerOrder 2");
                Assert.Contains("SlidingDrawer drawerMain [closed]", screen);
                Assert.Contains("TextView lbFoodName: Beef Noodle Soup", screen);
                Assert.Contains("#0: Noodle | Required | Thin\n", tablet.Part("lbChoiceGroup"));

                tablet.Do("item lbChoiceGroup 0", "item choiceChoiceList 2", "tap choiceBTOK", "tap btChoiceOK", "tap btDrawerToggle");
                // The edit replaces row #2 in place; no #3 row appears, so no new order was added.
                Assert.Contains("#2: 03: Beef Noodle Soup | NEW | Rice Noodle, No Onion | $10.00", tablet.Part("lbDrawerOrder"));
                Assert.DoesNotContain("#3:", tablet.Part("lbDrawerOrder"));

                // Cancel leaves row #2 as edited before, and a Fried Rice added afterwards takes
                // the next number, 04.
                tablet.Do("hold lbDrawerOrder 2", "tap btChoiceCancel", "tap lbHome", "item menuLayout 0", "item menuLayout 1", "tap btDrawerToggle");
                Assert.Contains("#2: 03: Beef Noodle Soup | NEW | Rice Noodle, No Onion | $10.00\n      #3: 04: Fried Rice | NEW | $8.00", tablet.Part("lbDrawerOrder"));

                tablet.Do("hold lbDrawerOrder 3", "tap lbModifier", "item FoodModifierDialog_ListView 0", "tap btOK", "tap btChoiceOK", "tap btDrawerToggle");
                // Opening the order again and pressing OK with no change keeps the No Onion
                // modifier added just before.
                tablet.Do("hold lbDrawerOrder 3", "tap btChoiceOK", "tap btDrawerToggle");
                Assert.Contains("#3: 04: Fried Rice | NEW | No Onion | $8.00", tablet.Part("lbDrawerOrder"));
            }
        }

        [Fact]
        public void FirstCourse_TogglesThePriorityOfSelectedUnsentOrders()
        {
            using (Tablet tablet = new Tablet())
            {
                OpenTable2WithNewOrders(tablet);

                // Row #1 is an earlier order without NEW; only the unsent #2 gets [underlined],
                // and neither row shows [checked] afterwards, so the action cleared the selection
                // and First Course is disabled again.
                tablet.Do("item lbDrawerOrder 1", "item lbDrawerOrder 2", "tap btSetFirstCourse");
                Assert.Contains("#1: 02: Green Tea | $2.00\n      #2: 03: Fried Rice [underlined] | NEW", tablet.Part("lbDrawerOrder"));
                Assert.Contains("Button btSetFirstCourse: First Course [disabled]", tablet.Screen);

                // A second First Course on the same row removes the underline: the action toggles.
                tablet.Do("item lbDrawerOrder 2", "tap btSetFirstCourse");
                Assert.Contains("#2: 03: Fried Rice | NEW", tablet.Part("lbDrawerOrder"));
            }
        }

        [Fact]
        public void Hold_TimesNoHoldUnlimitedAndCustomMinutes()
        {
            using (Tablet tablet = new Tablet())
            {
                OpenTable2WithNewOrders(tablet);

                // Both rows are selected, yet the expected text has HOLD only on the Fried Rice
                // row; the Green Tea row after it has none.
                tablet.Do("item lbDrawerOrder 2", "item lbDrawerOrder 3", "tap btHoldOrder", "tap lbHoldTimeDialog_minute3");
                Assert.Contains("#2: 03: Fried Rice | NEW | HOLD 30 mins | $8.00\n      #3: 04: Green Tea | NEW | $2.00", tablet.Part("lbDrawerOrder"));
                Assert.Contains("Button btHoldOrder: Hold [disabled]", tablet.Screen);

                tablet.Do("item lbDrawerOrder 2", "tap btHoldOrder", "tap lbHoldTimeDialog_btselect2");
                Assert.Contains("#2: 03: Fried Rice | NEW | HOLD Unlimit | $8.00", tablet.Screen);

                // OK with the custom field empty, and then with non-numeric text, only shows the
                // toast; a number like 20 is accepted as minutes.
                tablet.Do("item lbDrawerOrder 2", "tap btHoldOrder", "tap holdtimedialog_btok");
                Assert.Contains("toast: Click hold time button or enter custom minute", tablet.Screen);
                Assert.Contains("toast: Click hold time button or enter custom minute", tablet.Do("type holdtimedialog_custom ten", "tap holdtimedialog_btok"));
                tablet.Do("type holdtimedialog_custom 20", "tap holdtimedialog_btok");
                Assert.Contains("#2: 03: Fried Rice | NEW | HOLD 20 mins | $8.00", tablet.Screen);

                // btselect1 removes the hold: the row goes back to name, NEW and price.
                tablet.Do("item lbDrawerOrder 2", "tap btHoldOrder", "tap lbHoldTimeDialog_btselect1");
                Assert.Contains("#2: 03: Fried Rice | NEW | $8.00", tablet.Screen);

                // Cancel keeps the row selected, so [checked] is still shown.
                tablet.Do("item lbDrawerOrder 2", "tap btHoldOrder", "tap holdtimedialog_btcancel");
                Assert.Contains("#2: 03: Fried Rice [checked] | NEW | $8.00", tablet.Screen);
            }
        }

        [Fact]
        public void Repeat_CopiesTheSelectedOrders_AndCancelCopiesNothing()
        {
            using (Tablet tablet = new Tablet())
            {
                OpenTable2WithNewOrders(tablet);

                tablet.Do("item lbDrawerOrder 2", "tap btRepeat");
                Assert.Contains("-- dialog: Please Select Quantity", tablet.Screen);
                tablet.Do("tap btCancel");
                Assert.DoesNotContain("#4:", tablet.Part("lbDrawerOrder"));

                // Quantity 3 adds three copies as #4 to #6. Total: 10.50 + 2.00 + 8.00 + 2.00 + 3
                // × 8.00 = 46.50.
                tablet.Do("tap btRepeat", "tap lbQuantity3");
                Assert.Contains("#4: 05: Fried Rice | NEW | $8.00\n      #5: 06: Fried Rice | NEW | $8.00\n      #6: 07: Fried Rice | NEW | $8.00", tablet.Part("lbDrawerOrder"));
                Assert.DoesNotContain("#7:", tablet.Part("lbDrawerOrder"));
                Assert.Contains("TextView lbTotal: Total: $46.50", tablet.Screen);
                Assert.Contains("Button btRepeat: Repeat [disabled]", tablet.Screen);

                // Row #7 follows the seven rows #0 to #6, so it is the order just added for guest
                // 2; Repeat with quantity 1 adds one copy, and lbFinish saves the job.
                tablet.Do("tap lbGuestUp", "item menuLayout 0", "item lbDrawerOrder 7", "tap btRepeat", "tap lbQuantity1", "tap lbFinish");
                // The job read back from the service for table 2 holds 2 orders for guest "2": the
                // one added plus its copy.
                Assert.Equal(2, Tablet.Read<Job>(Tablet.Service().GetTableJob(2)).TicketList.Values.SelectMany(t => t.OrderList.Values).Count(o => o.GuestName == "2"));
            }
        }

        [Fact]
        public void Delete_RemovesSelectedUnsentOrders_ButNotSentOrTheOneBeingEdited()
        {
            using (Tablet tablet = new Tablet())
            {
                OpenTable2WithNewOrders(tablet);

                // Rows #0 and #3 are selected, but only the unsent #3 is removed. Total: 10.50 +
                // 2.00 + 8.00 = 20.50.
                tablet.Do("item lbDrawerOrder 0", "item lbDrawerOrder 3", "tap btDelete");
                Assert.Contains("#0: 01: Beef Noodle Soup | Thin, Egg | $10.50\n      #1: 02: Green Tea | $2.00\n      #2: 03: Fried Rice | NEW | $8.00", tablet.Part("lbDrawerOrder"));
                Assert.DoesNotContain("#3:", tablet.Part("lbDrawerOrder"));
                Assert.Contains("TextView lbTotal: Total: $20.50", tablet.Screen);
                Assert.Contains("Button btDelete: Delete [disabled]", tablet.Screen);

                // A Beef Noodle Soup with the first choice is added as #3 and then opened for
                // editing by the long press.
                tablet.Do("tap lbHome", "item menuLayout 0", "item menuLayout 0", "item menuLayout 0", "item choiceChoiceList 0", "tap choiceBTOK", "tap btChoiceOK", "hold lbDrawerOrder 3");
                tablet.Do("tap btDrawerToggle", "item lbDrawerOrder 3", "tap btDelete");
                // Deleting the order that is open for editing is refused with a toast, and its row
                // stays.
                Assert.Contains("toast: Could not delete 'Beef Noodle Soup'. This order is openning.", tablet.Screen);
                Assert.Contains("#3: 04: Beef Noodle Soup | NEW | Thin | $9.50", tablet.Part("lbDrawerOrder"));
            }
        }
    }
}
