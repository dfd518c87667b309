/*
 * Collects the orders, ticket discounts and payments of one check and computes its totals.
 * InsertOrder stamps ticket-level IDs and the current employee onto an order and files it in
 * OrderList by OrderID. CopyOrder clones an order and its choices through Order.InsertOrderChoice,
 * then passes the clone to InsertOrder. CalculatePrice recomputes each in-memory, non-void order's
 * OrderNetPrice from its choices, then sums all non-void orders into the ticket totals.
 * OrderingMax is the shared counter that gives in-memory orders their position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects {
    [ProtoContract]
    public class Ticket {

        /// <summary>
        /// Numbered 0, 1 and 2, unlike the 1, 2 and 4 of the order, choice and payment status
        /// enums, so cast values do not line up by name.
        /// </summary>
        public enum TicketStatusValue {
            A = 0,
            P = 1,
            V = 2,
        }

        public Ticket() {
            this.OrderList = new Dictionary<string, Order>();
            this.DiscountTicketList = new Dictionary<int, DiscountTicket>();
            this.PaymentTicketList = new Dictionary<string, PaymentTicket>();
        }

        #region Properties
        [ProtoMember(1)]
        public string TicketID { get; set; }
        [ProtoMember(2)]
        public string JobID { get; set; }
        [ProtoMember(3)]
        public string SettlementID { get; set; }
        [ProtoMember(4)]
        public int OrderTypeID { get; set; }

        // Managing Employee
        [ProtoMember(5)]
        public int EmployeesID { get; set; }
        [ProtoMember(6)]
        public int UserClockID { get; set; }

        [ProtoMember(7)]
        public int TicketNumber { get; set; }
        [ProtoMember(8)]
        public int PrintCount { get; set; }
        [ProtoMember(9)]
        public decimal SubTotal { get; set; }
        [ProtoMember(10)]
        public decimal DeliveryCharge { get; set; }
        [ProtoMember(11)]
        public decimal MinimumOrderCharge { get; set; }
        [ProtoMember(12)]
        public decimal GratuityCharge { get; set; }
        [ProtoMember(13)]
        public decimal CCTransactionFee { get; set; }
        [ProtoMember(14)]
        public decimal OtherCharge { get; set; }
        /// <summary>
        /// SUM of OrderList (passed void order)
        /// </summary>
        [ProtoMember(15)]
        public decimal DiscountAmount { get; set; }
        [ProtoMember(16)]
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// Grandtotal is net amount should receive from customer
        /// </summary>
        [ProtoMember(17)]
        public decimal GrandTotal { get; set; }
        /// <summary>
        /// 是否客用 GratuityAmount % (Gratuity Fee)
        /// </summary>
        [ProtoMember(18)]
        public bool ApplyGratuity { get; set; }
        [ProtoMember(19)]
        public int GratuityID { get; set; }
        [ProtoMember(20)]
        public bool ApplyNoTax { get; set; }
        // Third Party Info
        [ProtoMember(21)]
        public int ThirdPartyID { get; set; }
        [ProtoMember(22)]
        public string ThirdPartyName { get; set; }
        /// <summary>
        /// Nullable, so that having no fixed third-party tax is distinct from a fixed tax of zero.
        /// </summary>
        [ProtoMember(23)]
        public decimal? ThirdPartyFixTax { get; set; }
        [ProtoMember(24)]
        public decimal ThirdPartyTip { get; set; }

        [ProtoMember(25)]
        public string TicketStatus { get; set; }
        [ProtoMember(26)]
        public decimal GratuityPercent { get; set; }
        [ProtoMember(27)]
        public TicketStatusValue Status { get; set; }
        /// <summary>
        /// Keyed by the OrderID an order had when it was added. Changing OrderID afterwards does
        /// not move the entry; ReArrangeOrder re-keys by the current value.
        /// </summary>
        [ProtoMember(28)]
        public Dictionary<string, Order> OrderList { get; set; }
        [ProtoMember(29)]
        public Dictionary<int, DiscountTicket> DiscountTicketList { get; set; }
        [ProtoMember(30)]
        public Dictionary<string, PaymentTicket> PaymentTicketList { get; set; }

        /// <summary>
        /// Has no ProtoMember, so it is not serialized and is 0 on a deserialized ticket.
        /// InsertOrder advances it for each in-memory order.
        /// </summary>
        public int OrderingMax { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Sets TicketID to "0" and returns it. InsertOrder copies TicketID into each status-A
        /// order at insert time, so orders added before TicketID changes keep the old value.
        /// </summary>
        public string NewKeyID(bool usesettlement) {
            this.TicketID = "0";
            return this.TicketID;
        }

        /// <summary>
        /// Files an order according to the status and returns the number of orders held. A status
        /// outside A, P and V adds nothing and returns the unchanged count.
        /// </summary>
        public int InsertOrder(Order order, Order.OrderStatusValue orderstatus) {
            if (order.InMemory) {
                // Chained assignment: with OrderingMax 3 the order gets Ordering 4 and OrderingMax
                // becomes 4. Orders not in memory keep their own Ordering and do not advance the
                // counter.
                order.Ordering = this.OrderingMax = this.OrderingMax + 1;
            }
            switch (orderstatus) {
                case Order.OrderStatusValue.A:
                    // Only status A stamps the ticket's job, ticket, settlement, employee, clock
                    // and tax-exemption values onto the order, overwriting what it carried.
                    order.JobID = this.JobID;
                    order.TicketID = this.TicketID;
                    order.SettlementID = this.SettlementID;
                    order.EmployeesID = this.EmployeesID;
                    order.UserClockID = this.UserClockID;
                    order.ApplyNoTax = this.ApplyNoTax;
                    if (order.OrderEmployeeID == 0) {
                        // Reads the employee stored under "currentemployee" in the AppDomain. If
                        // nothing is stored there, the cast yields null and reading EmployeesID
                        // throws NullReferenceException.
                        Employee e = (Employee)AppDomain.CurrentDomain.GetData("currentemployee");
                        order.OrderEmployeeID = e.EmployeesID;
                    }
                    order.OrderStatus = Order.OrderStatusValue.A.ToString();
                    order.Status = Order.OrderStatusValue.A;
                    // Add throws ArgumentException if an order with the same OrderID is already
                    // present, so inserting one order twice fails.
                    this.OrderList.Add(order.OrderID, order);
                    break;
                case Order.OrderStatusValue.P:
                    // P and V set only the Status enum and keep the order's own OrderStatus string
                    // and IDs.
                    order.Status = Order.OrderStatusValue.P;
                    this.OrderList.Add(order.OrderID, order);
                    break;
                case Order.OrderStatusValue.V:
                    order.Status = Order.OrderStatusValue.V;
                    this.OrderList.Add(order.OrderID, order);
                    break;
                default:
                    break;
            }
            return this.OrderList.Count;
        }

        /// <summary>
        /// Copy selected orderID with all modifiers and add to OrderList
        /// </summary>
        /// <param name="orderid"></param>
        /// <returns> new orderid </returns>
        public string CopyOrder(string orderid) {
            // Each OrderList[orderid] lookup throws KeyNotFoundException if orderid is absent. The
            // first lookup comes after a new key has been drawn for the copy.
            Order order = new Order();
            order.NewKeyID(true);
            order.DisplayFoodName = this.OrderList[orderid].DisplayFoodName;
            order.DisplayFoodInfo = this.OrderList[orderid].DisplayFoodInfo;
            order.DisplayFoodPrice = this.OrderList[orderid].DisplayFoodPrice;
            order.UserClockID = this.OrderList[orderid].UserClockID;
            order.OrderTypeID = this.OrderList[orderid].OrderTypeID;
            order.GuestName = this.OrderList[orderid].GuestName;
            order.EmployeesID = this.OrderList[orderid].EmployeesID;
            // ClientID comes from ClientConfig rather than the source order, and OrderDateTime is
            // the time of copying.
            order.ClientID = ClientConfig.GetClientID();
            order.FoodID = this.OrderList[orderid].FoodID;
            order.FoodSetID = this.OrderList[orderid].FoodSetID;
            order.FoodCatID = this.OrderList[orderid].FoodCatID;
            order.RevenueClassID = this.OrderList[orderid].RevenueClassID;
            order.TaxRateID = this.OrderList[orderid].TaxRateID;
            order.OrderDateTime = DateTime.Now.ToString("s");
            order.DiscountAmount = this.OrderList[orderid].DiscountAmount;
            order.ApplyNoTax = this.OrderList[orderid].ApplyNoTax;
            order.TaxAmount = this.OrderList[orderid].TaxAmount;
            order.Tax2Amount = 0;
            order.KitchenPrintDateTime = this.OrderList[orderid].KitchenPrintDateTime;
            order.VoidReasonText = string.Empty;
            order.VoidDateTime = string.Empty;
            // OrderEmployeeID 0 makes InsertOrder fill in the current employee. Void details are
            // cleared, and KitchenPrintStatus restarts at "W".
            order.OrderEmployeeID = 0;
            order.FoodName = this.OrderList[orderid].FoodName;
            order.FoodNameAlt = this.OrderList[orderid].FoodNameAlt;
            order.FoodPrice = this.OrderList[orderid].FoodPrice;
            order.OrderComment = this.OrderList[orderid].OrderComment;
            order.ExtraText = this.OrderList[orderid].ExtraText;
            order.ExtraAmount = this.OrderList[orderid].ExtraAmount;
            order.OrderChoiceAmount = this.OrderList[orderid].OrderChoiceAmount;
            order.OrderNetPrice = this.OrderList[orderid].OrderNetPrice;
            order.Priority = this.OrderList[orderid].Priority;
            order.KitchenPrintStatus = "W";
            order.HoldPrintTime = this.OrderList[orderid].HoldPrintTime;
            order.OrderStatus = Order.OrderStatusValue.A.ToString();
            order.InMemory = true;
            order.Status = Order.OrderStatusValue.A;
            order.CanRollUp = this.OrderList[orderid].CanRollUp;
            order.PrintOnReceipt = this.OrderList[orderid].PrintOnReceipt;
            order.PrintSingle = this.OrderList[orderid].PrintSingle;
            // Fields not set here, among them TaxRate2ID and the fresh-item, gratuity, split and
            // third-party fields, keep the defaults of a new Order.
            order.PriceMultiply = this.OrderList[orderid].PriceMultiply;

            // InsertOrder reassigns this same value and advances OrderingMax, because InMemory is
            // true: with OrderingMax 5 both give 6.
            order.Ordering = this.OrderingMax + 1;

            // Add Choices
            foreach (OrderChoice oc in this.OrderList[orderid].OrderChoiceList.Values) {
                // Each choice is re-added with an empty operator and its stored price and
                // multiplier. So a "-" choice already holding -1.50 stays -1.50, and a "*" choice
                // keeps price 0 with its multiplier. All copies get status A and new
                // OrderChoiceIDs.
                order.InsertOrderChoice((OrderChoice.OrderChoiceTypeValue)oc.ChoiceTypeID,
                                        oc.ChoiceID, oc.ChoiceName, oc.ChoiceNameAlt, oc.ChoicePrice, string.Empty, oc.PrefixID,
                                        OrderChoice.OrderChoiceStatusValue.A, oc.ChoiceSort, oc.PriceMultiply);
            }
            foreach (DiscountOrder d in this.OrderList[orderid].DiscountOrderList.Values) {
            }
            // The status is A, so the copy receives the ticket's IDs and tax flag like a freshly
            // entered order.
            this.InsertOrder(order, order.Status);
            return order.OrderID;
        }

        /// <summary>
        /// price = foodprice + choiceresults
        /// </summary>
        /// <returns></returns>
        public decimal CalculatePrice() {
            // Totals are rebuilt from scratch on every call, replacing values an earlier call
            // stored on the ticket.
            decimal subtotal = 0;
            decimal discountamount = 0;
            decimal taxamount = 0;
            decimal gratuityfee = 0;
            decimal gratuitypct = 0;
            decimal charges = 0;
            decimal deliverycharge = 0;
            decimal minimumordercharge = 0;
            decimal grandtotal = 0;
            decimal taxableamount = 0;

            #region Apply Gratuity Fee (Customer Sign Credit Card)
            if (this.ApplyGratuity) {
            }
            #endregion Apply Gratuity Fee

            #region Calculate Subtotal, DiscountAmount, Tax

            // Don't just use OrderNetPrice, because OrderChoiceList may be different
            foreach (Order order in this.OrderList.Values) {
                // Void orders are skipped. Orders not in memory keep their stored OrderNetPrice,
                // which the second loop still sums.
                if (order.Status != Order.OrderStatusValue.V && order.InMemory) {
                    decimal choiceamount = 0;
                    decimal ordernetprice = 0;                    
                    // Resetting to 1 before folding in the choices keeps repeated calls from
                    // compounding multipliers.
                    order.PriceMultiply = 1;

                    foreach (OrderChoice choice in order.OrderChoiceList.Values) {
                        // Calculate price of this order (plus modifiers in memory list)

                        // Add modifier prices to FoodPrice 

                        // Modifiers and Options
                        if (choice.ChoiceTypeID == (int)OrderChoice.OrderChoiceTypeValue.Option) {
                            choiceamount = choiceamount + choice.ChoicePrice;
                        }
                        // Command Modifiers (11=Size)
                        else if (choice.ChoiceTypeID == (int)OrderChoice.OrderChoiceTypeValue.Modifier && choice.PrefixID == 2) {
                            choiceamount = choiceamount + choice.ChoicePrice;
                        }

                        // Set Price Multiply (lets you recalculate every time)
                        if (choice.PriceMultiply > 0 && choice.PriceMultiply != 1) {
                            // First Multiply (*)
                            if (order.PriceMultiply > 0) {
                                // Multipliers of 0 or 1 are skipped and the rest multiply
                                // together, so choices with 2 and 0.5 leave PriceMultiply at 1.
                                order.PriceMultiply = order.PriceMultiply * choice.PriceMultiply;
                            }
                            // Be Replaced (=)
                            else {
                                order.PriceMultiply = choice.PriceMultiply;
                            }
                        }
                    }
                    order.OrderChoiceAmount = choiceamount;
                    // Example: FoodPrice 10, an option at 2, ExtraAmount 0 and one choice
                    // multiplier of 1.5 give (10 + 2 + 0) × 1.5 = 18.
                    ordernetprice = (order.FoodPrice + choiceamount + order.ExtraAmount) * order.PriceMultiply;
                    order.OrderNetPrice = ordernetprice;
                    // Formatted as en-US currency whatever the device culture, so 18 becomes
                    // $18.00.
                    order.DisplayFoodPrice = ordernetprice.ToString("C", CultureInfo.CreateSpecificCulture("en-US"));
                }
            }
            // Calculate Tickets
            foreach (Order order in this.OrderList.Values) {
                // Every non-void order counts here, in memory or not. Order discounts are summed
                // separately and subtracted only in the grand total.
                if (order.Status != Order.OrderStatusValue.V) {
                    grandtotal = order.OrderNetPrice - order.DiscountAmount;
                    taxableamount = order.OrderNetPrice;
                    discountamount = discountamount + order.DiscountAmount;
                    subtotal = subtotal + order.OrderNetPrice;
                }
            }
            // Rounding to cents uses AwayFromZero, so 12.345 becomes 12.35 and -12.345 becomes
            // -12.35, rather than banker's rounding.
            subtotal = decimal.Round(subtotal, 2, MidpointRounding.AwayFromZero);
            discountamount = decimal.Round(discountamount, 2, MidpointRounding.AwayFromZero);
            charges = decimal.Round(charges, 2, MidpointRounding.AwayFromZero);
            taxamount = decimal.Round(taxamount, 2, MidpointRounding.AwayFromZero);
            deliverycharge = decimal.Round(deliverycharge, 2, MidpointRounding.AwayFromZero);
            minimumordercharge = decimal.Round(minimumordercharge, 2, MidpointRounding.AwayFromZero);
            // Charges, tax, delivery and minimum charge are not accumulated in this method and
            // stay 0. The grand total therefore equals subtotal minus discounts: 18.00 − 2.00 =
            // 16.00.
            grandtotal = decimal.Round(subtotal - discountamount
                                                + charges + taxamount + deliverycharge + minimumordercharge, 2, MidpointRounding.AwayFromZero);

            // The ticket totals, including the zero tax, gratuity and charge values, are written
            // back before the grand total is returned.
            this.SubTotal = subtotal;
            this.DiscountAmount = discountamount;
            this.TaxAmount = taxamount;
            this.GratuityPercent = gratuitypct;
            this.GratuityCharge = gratuityfee;
            this.DeliveryCharge = deliverycharge;
            this.MinimumOrderCharge = minimumordercharge;
            this.GrandTotal = grandtotal;

            #endregion Calculate Subtotal, DiscountAmount, Tax

            return grandtotal;
        }

        /// <summary>
        /// Rebuild OrderList as a new dictionary holding the same orders
        /// </summary>
        public void ReArrangeOrder() {
            // Builds the new dictionary from each order's current OrderID, in the existing
            // enumeration order. Two orders sharing an OrderID make Add throw ArgumentException.
            Dictionary<string, Order> newlist = new Dictionary<string, Order>();
            foreach (Order order in this.OrderList.Values) {
                newlist.Add(order.OrderID, order);
            }
            // Clearing the old dictionary before replacing it also empties it for any other code
            // still holding that reference.
            this.OrderList.Clear();
            this.OrderList = newlist;
        }

        #endregion
    }

}
