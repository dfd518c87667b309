/*
 * Unit tests for the order model. They cover how a ticket totals its orders and how a job labels
 * orders for display and numbers tickets. They also cover how an order is copied, how the menu
 * matches a login PIN, and the size a bitmap helper returns. Orders and tickets are built in
 * memory through NewOrder and TicketOf and priced through Ticket.CalculatePrice, and the pricing
 * tests trace that method with worked sums. The assembly attribute runs tests one at a time, and
 * CopyOrder_CopiesChoicesUnderNewKeys sets process-wide AppDomain values that any test running
 * alongside it would also see.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using TeldaNor.MeldeDor.Library.Android;
using TeldaNor.MeldeDor.Library.Android.Objects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmileTablet.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Makes an unsent order: InMemory true marks it as one that CalculatePrice prices from its
        /// food price and choices, unlike the sent order in the second test, whose stored net price
        /// is kept.
        /// </summary>
        static Order NewOrder(string name, decimal price)
        {
            Order order = new Order { FoodName = name, FoodPrice = price, InMemory = true, HoldPrintTime = "0" };
            // NewKeyID gives the order its OrderID, which TicketOf uses as the list key and
            // InsertOrderChoice copies onto each choice.
            order.NewKeyID(true);
            return order;
        }

        static Ticket TicketOf(params Order[] orders)
        {
            Ticket ticket = new Ticket();
            ticket.NewKeyID(true);
            foreach (Order order in orders)
            {
                ticket.OrderList.Add(order.OrderID, order);
            }
            return ticket;
        }

        [Fact]
        public void CalculatePrice_AddsOptionsAddModifiersAndExtras_ThenMultiplies()
        {
            Order order = NewOrder("Steak", 10m);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 1, "Large", "", 1.50m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 0);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Modifier, 2, "Add Egg", "", 0.75m, "+", 2, OrderChoice.OrderChoiceStatusValue.A, 0);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Modifier, 3, "No Salt", "", 2m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 0);
            order.ExtraAmount = 0.25m;
            Ticket ticket = TicketOf(order);

            // The total is 10 + 1.50 (Large) + 0.75 (Add Egg, counted once despite quantity 2) +
            // 0.25 extra = 12.50; the "No Salt" modifier adds nothing although it is priced 2.
            Assert.Equal(12.50m, ticket.CalculatePrice());
            Assert.Equal("$12.50", order.DisplayFoodPrice);

            // The "*" choice with 2 doubles the total; Triple, priced 0 but given a multiplier of
            // 3 in the last argument, triples it, so 12.50 * 2 * 3 = 75.
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 4, "Double", "", 2m, "*", 1, OrderChoice.OrderChoiceStatusValue.A, 0);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 5, "Triple", "", 0m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 0, 3m);
            Assert.Equal(75m, ticket.CalculatePrice());
            // OrderChoiceAmount keeps 1.50 + 0.75 = 2.25, so neither the multiplying choices nor
            // the extra are in it.
            Assert.Equal(2.25m, order.OrderChoiceAmount);
        }

        [Fact]
        public void CalculatePrice_SkipsVoided_KeepsSentPrices_RoundsToCents_LessDiscounts()
        {
            Order small = NewOrder("Tea", 1.005m);
            Order discounted = NewOrder("Cake", 2m);
            discounted.DiscountAmount = 0.50m;
            Order voided = NewOrder("Wine", 100m);
            voided.Status = Order.OrderStatusValue.V;
            Order sent = NewOrder("Soup", 9m);
            // A sent order: its stored net price of 4 is used instead of recomputing from 9.
            sent.InMemory = false;
            sent.OrderNetPrice = 4m;
            Ticket ticket = TicketOf(small, discounted, voided, sent);

            // The voided wine is skipped and the tea's half cent goes up, not to even: 1.01 + 2 +
            // 4 = 7.01 subtotal, less the 0.50 discount = 6.51.
            Assert.Equal(6.51m, ticket.CalculatePrice());
            Assert.Equal(7.01m, ticket.SubTotal);
            Assert.Equal(0.50m, ticket.DiscountAmount);
            Assert.Equal(4m, sent.OrderNetPrice);
        }

        [Fact]
        public void InsertOrderChoice_AppliesOperators()
        {
            Order order = NewOrder("Pizza", 8m);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 1, "Cheese", "", 1m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 5);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 2, "No Ham", "", 1m, "-", 1, OrderChoice.OrderChoiceStatusValue.A, 6);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 3, "Double", "", 2m, "*", 1, OrderChoice.OrderChoiceStatusValue.A, 7);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 4, "Triple", "", 5m, "*", 1, OrderChoice.OrderChoiceStatusValue.A, 8, 3m);
            // The last argument is the sort value; the fifth insert returns 5, equal to the number
            // of choices now held.
            int count = order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 5, "Quarter", "", 4m, "/", 1, OrderChoice.OrderChoiceStatusValue.A, 9);

            OrderChoice[] choices = order.OrderChoiceList.Values.ToArray();
            Assert.Equal(5, count);
            // Operators are folded into stored fields: "+" keeps the price and "-" negates it. "*"
            // and "/" zero the price and store a multiplier (2, and 1 / 4 = 0.25), but an explicit
            // multiplier such as Triple's 3 is stored as given and its 5 stays a price to add.
            Assert.Equal(new[] { 1m, -1m, 0m, 5m, 0m }, choices.Select(c => c.ChoicePrice));
            Assert.Equal(new[] { 0m, 0m, 2m, 3m, 0.25m }, choices.Select(c => c.PriceMultiply));
            Assert.Equal(new[] { "+", "-", "*", "*", "/" }, choices.Select(c => c.ChoiceOperator));
            Assert.Equal(new[] { 5, 6, 7, 8, 9 }, choices.Select(c => c.ChoiceSort));
            Assert.All(choices, c => Assert.Equal(order.OrderID, c.OrderID));
            Assert.Equal(5, choices.Select(c => c.OrderChoiceID).Distinct().Count());
            // (8 + 1 - 1 + 5) * 2 * 3 / 4
            Assert.Equal(19.50m, TicketOf(order).CalculatePrice());

            Order halved = NewOrder("Tea", 8m);
            halved.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 1, "Half", "", 2m, "/", 1, OrderChoice.OrderChoiceStatusValue.A, 1);
            halved.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 2, "Double", "", 2m, "*", 1, OrderChoice.OrderChoiceStatusValue.A, 2);
            // Multipliers combine regardless of insertion order: 8 * 0.5 * 2 = 8.
            Assert.Equal(8m, TicketOf(halved).CalculatePrice());
        }

        [Fact]
        public void BindFoodList_ShowsOrderTypes_Hold_Choices_Comment_Extra()
        {
            // The job's own order type is 1; orders of that type get no tag from BindFoodList and
            // orders of other types do.
            Job job = new Job { OrderTypeID = 1 };
            Order dontmake = NewOrder("Soup", 1m);
            // Type 9 is tagged "<Don't Make>" after one space and type 2 "<Togo>" after two; the
            // exact spacing is asserted.
            dontmake.OrderTypeID = 9;
            Order togo = NewOrder("Rice", 1m);
            togo.OrderTypeID = 2;
            Order held = NewOrder("Steak", 1m);
            held.OrderTypeID = 1;
            // A sortable local timestamp 30 minutes ahead is expected to show as "HOLD 30 mins".
            held.HoldPrintTime = DateTime.Now.AddMinutes(30).ToString("s");
            held.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 1, "Large", "", 0m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 0);
            held.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Modifier, 2, "No Salt", "", 0m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 0);
            held.OrderComment = "hot";
            held.ExtraText = "egg";
            held.ExtraAmount = 1m;
            Order unlimited = NewOrder("Tea", 1m);
            unlimited.HoldPrintTime = "-1";
            Order voided = NewOrder("Wine", 1m);
            voided.HoldPrintTime = "-1";
            // A voided order shows no info even with a hold set.
            voided.Status = Order.OrderStatusValue.V;
            Ticket ticket = TicketOf(dontmake, togo, held, unlimited, voided);
            job.TicketList.Add(ticket.TicketID, ticket);

            job.BindFoodList(ticket.TicketID);

            Assert.Equal("Soup <Don't Make>", dontmake.DisplayFoodName);
            Assert.Equal("Rice  <Togo>", togo.DisplayFoodName);
            Assert.Equal("Steak", held.DisplayFoodName);
            // The info joins the hold text and choice names with commas, then adds the comment and
            // the extra with its price on lines of their own.
            Assert.Equal("HOLD 30 mins, Large, No Salt\nCmt: hot\nExtra: egg=$1.00", held.DisplayFoodInfo);
            Assert.Equal("HOLD Unlimit", unlimited.DisplayFoodInfo);
            Assert.Equal("", voided.DisplayFoodInfo);
            Assert.Equal("", dontmake.DisplayFoodInfo);

            // Rebinding under type 2 moves the tags: Rice loses its tag, and Steak, of type 1, now
            // reads "<DineIn>".
            job.OrderTypeID = 2;
            job.BindFoodList(ticket.TicketID);
            Assert.Equal("Steak  <DineIn>", held.DisplayFoodName);
            Assert.Equal("Rice", togo.DisplayFoodName);
        }

        [Fact]
        public void CopyOrder_CopiesChoicesUnderNewKeys()
        {
            // CopyOrder takes the copy's ClientID and OrderEmployeeID from these process-wide
            // AppDomain values.
            AppDomain.CurrentDomain.SetData("clientid", 7);
            AppDomain.CurrentDomain.SetData("currentemployee", new Employee { EmployeesID = 3 });
            Order order = NewOrder("Steak", 10m);
            order.OrderComment = "rare";
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 1, "Large", "", 1.50m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 0);
            order.InsertOrderChoice(OrderChoice.OrderChoiceTypeValue.Option, 2, "Triple", "", 0m, "+", 1, OrderChoice.OrderChoiceStatusValue.A, 0, 3m);
            Ticket ticket = TicketOf(order);

            string copyid = ticket.CopyOrder(order.OrderID);

            Order copy = ticket.OrderList[copyid];
            Assert.NotEqual(order.OrderID, copyid);
            Assert.Equal(2, ticket.OrderList.Count);
            Assert.Equal(new[] { "Large", "Triple" }, copy.OrderChoiceList.Values.Select(c => c.ChoiceName));
            // Choices are copied by name and order but under new keys, each pointing at the copy.
            Assert.Empty(copy.OrderChoiceList.Keys.Intersect(order.OrderChoiceList.Keys));
            Assert.All(copy.OrderChoiceList.Values, c => Assert.Equal(copyid, c.OrderID));
            Assert.Equal("rare", copy.OrderComment);
            Assert.Equal(7, copy.ClientID);
            Assert.Equal(3, copy.OrderEmployeeID);
            Assert.True(copy.InMemory);
            // The expected side is evaluated first, so CalculatePrice has run before the copy's
            // net price is read; each of the two equal orders costs (10 + 1.50) * 3 = 34.50 of the
            // 69.00 total.
            Assert.Equal(ticket.CalculatePrice() / 2, copy.OrderNetPrice);
        }

        [Fact]
        public void InsertTicket_NumbersNewTicketsFromMaxTicket()
        {
            Job job = new Job { JobID = "5", MaxTicket = 2, OrderTypeID = 1 };
            Ticket fresh = new Ticket { TicketID = "a" };
            Ticket numbered = new Ticket { TicketID = "b", TicketNumber = 7 };
            Ticket paid = new Ticket { TicketID = "c" };

            // An active unnumbered ticket takes MaxTicket + 1 = 3 and raises MaxTicket to 3; a
            // ticket already numbered 7 keeps 7 and leaves MaxTicket at 3.
            job.InsertTicket(fresh, Ticket.TicketStatusValue.A);
            job.InsertTicket(numbered, Ticket.TicketStatusValue.A);
            // A paid ticket is left unnumbered and gets no JobID, and MaxTicket stays 3.
            Assert.Equal(3, job.InsertTicket(paid, Ticket.TicketStatusValue.P));

            Assert.Equal(3, fresh.TicketNumber);
            Assert.Equal(7, numbered.TicketNumber);
            Assert.Equal(0, paid.TicketNumber);
            Assert.Equal(3, job.MaxTicket);
            Assert.Equal("5", fresh.JobID);
            Assert.Equal(1, fresh.OrderTypeID);
            Assert.Null(paid.JobID);
        }

        [Fact]
        public void FoodMenu_Login_FindsEmployeeByPin()
        {
            FoodMenu menu = new FoodMenu();
            menu.EmployeeList.Add(1, new Employee { EmployeesID = 1, ScreenName = "Ann", ScreenPin = "1111" });
            menu.EmployeeList.Add(2, new Employee { EmployeesID = 2, ScreenName = "Bob", ScreenPin = "2222" });

            // Login matches the whole PIN: an unknown PIN, or a prefix of a known one, gives null.
            Assert.Equal("Bob", menu.Login("2222").ScreenName);
            Assert.Null(menu.Login("3333"));
            Assert.Null(menu.Login("222"));
        }

        [Fact]
        public void GetRoundedCornerBitmap_KeepsTheInputSize()
        {
            Bitmap input = Bitmap.CreateBitmap(188, 150, Bitmap.Config.Argb8888);

            Bitmap output = Graphics.GetRoundedCornerBitmap(new TestContext(), input, 20, true, false, false, true);

            Assert.NotSame(input, output);
            Assert.Equal(188, output.Width);
            Assert.Equal(150, output.Height);
        }

        class TestContext : Context
        {
        }
    }
}
