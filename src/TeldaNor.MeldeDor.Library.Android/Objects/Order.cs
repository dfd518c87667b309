/*
 * Holds one line item of a ticket as a protobuf-net contract. Its chosen modifiers and options sit
 * in OrderChoiceList and its discounts in DiscountOrderList, both keyed by string IDs.
 * InsertOrderChoice turns a price and operator into an OrderChoice, whose ChoicePrice and
 * PriceMultiply Ticket.CalculatePrice later fold into OrderNetPrice. NewKeyID must run first,
 * because each new choice copies the current OrderID. SetFoodCommand sets the roll-up and receipt
 * flags together.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects {
    [ProtoContract]
    public class Order {
        /// <summary>
        /// Collections and text start non-null and PriceMultiply starts at 1, so code that iterates
        /// choices or appends comments on a fresh order needs no null checks.
        /// </summary>
        public Order() {
            this.OrderChoiceList = new Dictionary<string, OrderChoice>();
            this.DiscountOrderList = new Dictionary<string, DiscountOrder>();
            this.OrderComment = string.Empty;
            this.ExtraText = string.Empty;
            this.PriceMultiply = 1m;
        }

        /// <summary>
        /// Once a value is cast to an int such as OrderTypeID only the number is kept. Renaming a
        /// member is harmless, but renumbering one changes what stored values mean.
        /// </summary>
        public enum OrderTypeValue {
            _ZERO = 0,
            DineIn = 1,
            TogoWaiting = 2,
            TogoPhone = 3,
            Delivery = 4,
            GiftCard = 5,
            CashIn = 6,
            CashOut = 7,
            _EIGHT = 8,
            DontMake = 9,
        }

        /// <summary>
        /// These values, 1, 2 and 4, are shared by OrderChoice and PaymentTicket.
        /// Ticket.TicketStatusValue uses 0, 1 and 2, so casting between the two maps to different
        /// names.
        /// </summary>
        public enum OrderStatusValue {
            A = 1,
            P = 2,
            V = 4,
        }

        #region Properties
        /// <summary>
        /// Each ProtoMember number is the field's identity in serialized data. Renumbering or
        /// reusing one makes previously stored orders read into the wrong property.
        /// </summary>
        [ProtoMember(1)]
        public string OrderID { get; set; }
        [ProtoMember(2)]
        public string DisplayFoodName { get; set; }
        [ProtoMember(3)]
        public string DisplayFoodInfo { get; set; }
        [ProtoMember(4)]
        public string DisplayFoodPrice { get; set; }
        [ProtoMember(5)]
        public string JobID { get; set; }
        [ProtoMember(6)]
        public string TicketID { get; set; }
        [ProtoMember(7)]
        public string SettlementID { get; set; }
        [ProtoMember(8)]
        public int UserClockID { get; set; }
        [ProtoMember(9)]
        public int OrderTypeID { get; set; }
        [ProtoMember(10)]
        public int EmployeesID { get; set; }
        [ProtoMember(11)]
        public int ClientID { get; set; }
        [ProtoMember(12)]
        public int FoodID { get; set; }
        [ProtoMember(13)]
        public int FoodSetID { get; set; }
        [ProtoMember(14)]
        public int FoodCatID { get; set; }
        [ProtoMember(15)]
        public int RevenueClassID { get; set; }
        [ProtoMember(16)]
        public int TaxRateID { get; set; }
        [ProtoMember(17)]
        public int TaxRate2ID { get; set; }

        [ProtoMember(18)]
        public string OrderDateTime { get; set; }
        [ProtoMember(19)]
        public decimal DiscountAmount { get; set; }
        [ProtoMember(20)]
        public bool ApplyNoTax { get; set; }
        [ProtoMember(21)]
        public decimal TaxAmount { get; set; }
        [ProtoMember(22)]
        public decimal Tax2Amount { get; set; }
        [ProtoMember(23)]
        public string KitchenPrintDateTime { get; set; }
        [ProtoMember(24)]
        public string VoidReasonText { get; set; }
        [ProtoMember(25)]
        public string VoidDateTime { get; set; }
        [ProtoMember(26)]
        public int VoidReasonID { get; set; }
        [ProtoMember(27)]
        public int VoidEmployeesID { get; set; }
        [ProtoMember(28)]
        public int OrderEmployeeID { get; set; }

        [ProtoMember(29)]
        public string FoodName { get; set; }
        [ProtoMember(30)]
        public string FoodNameAlt { get; set; }
        [ProtoMember(31)]
        public decimal FoodPrice { get; set; }
        [ProtoMember(32)]
        public string OrderComment { get; set; }
        [ProtoMember(33)]
        public string ExtraText { get; set; }
        [ProtoMember(34)]
        public decimal ExtraAmount { get; set; }
        [ProtoMember(35)]
        public decimal OrderChoiceAmount { get; set; }
        [ProtoMember(36)]
        public decimal OrderNetPrice { get; set; }
        [ProtoMember(37)]
        public bool Priority { get; set; }
        [ProtoMember(38)]
        public string KitchenPrintStatus { get; set; }
        [ProtoMember(39)]
        public string HoldPrintTime { get; set; }
        /// <summary>
        /// OrderStatus holds the name of an OrderStatusValue, such as "A", and Status holds the
        /// enum itself. Ticket.InsertOrder writes both for status A but only Status for P and V.
        /// </summary>
        [ProtoMember(40)]
        public string OrderStatus { get; set; }
        [ProtoMember(41)]
        public bool InMemory { get; set; }
        [ProtoMember(42)]
        public OrderStatusValue Status { get; set; }
        [ProtoMember(43)]
        public string GuestName { get; set; }

        [ProtoMember(44)]
        public bool CanRollUp { get; set; }
        [ProtoMember(45)]
        public bool PrintOnReceipt { get; set; }
        [ProtoMember(46)]
        public bool PrintSingle { get; set; }

        [ProtoMember(47)]
        public int Ordering { get; set; }

        /// <summary>
        /// 同菜餚共用的品項
        /// </summary>
        [ProtoMember(48)]
        public int FreshItemID { get; set; }
        /// <summary>
        /// 同菜餚共用的品項扣減比例
        /// </summary>
        [ProtoMember(49)]
        public decimal FreshDeduct { get; set; }
        /// <summary>
        /// 訂單乘數
        /// </summary>
        [ProtoMember(50)]
        public decimal PriceMultiply { get; set; }
        /// <summary>
        /// 服務費
        /// </summary>
        [ProtoMember(51)]
        public decimal GratuityAmount { get; set; }
        [ProtoMember(52)]
        public decimal GratuityTax { get; set; }
        [ProtoMember(53)]
        public decimal OtherTax { get; set; }
        [ProtoMember(54)]
        public int SplitInto { get; set; }
        [ProtoMember(55)]
        public int SplitNum { get; set; }
        [ProtoMember(56)]
        public int ThirdPartyID { get; set; }
        [ProtoMember(57)]
        public string ThirdPartyName { get; set; }
        [ProtoMember(58)]
        public decimal TaxRate { get; set; }

        /// <summary>
        /// Keyed by OrderChoiceID. InsertOrderChoice adds to it, and Ticket.CalculatePrice and
        /// CopyOrder read every value.
        /// </summary>
        [ProtoMember(59)]
        public Dictionary<string, OrderChoice> OrderChoiceList { get; set; }
        [ProtoMember(60)]
        public Dictionary<string, DiscountOrder> DiscountOrderList{ get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Stores a key from Key.GetKeyID in OrderID and returns it. Ticket keys OrderList by this
        /// value, and InsertOrderChoice copies it into each choice.
        /// </summary>
        public string NewKeyID(bool usesettlement) {
            this.OrderID = Key.GetKeyID("OrderId", true);
            return this.OrderID;
        }

        public int InsertOrderChoice(OrderChoice.OrderChoiceTypeValue choicetype,
                                     int choiceid, string choicename, string choicenamealt,
                                     decimal choiceprice, string op, int prefix,
                                     OrderChoice.OrderChoiceStatusValue orderchoicestatus,
                                     int choicesort) 
        {
            // Passes a multiplier of 1, which sends the call down the operator branch of the full
            // overload.
            return InsertOrderChoice(choicetype, choiceid, choicename, choicenamealt, choiceprice,
                                     op, prefix, orderchoicestatus, choicesort, 1);
        }
        public int InsertOrderChoice(OrderChoice.OrderChoiceTypeValue choicetype,
                                     int choiceid, string choicename, string choicenamealt,
                                     decimal choiceprice, string op, int prefix,
                                     OrderChoice.OrderChoiceStatusValue orderchoicestatus,
                                     int choicesort, decimal pricemultiply)
                                                                           {
            // Builds a choice with its own key and applies either an explicit multiplier or the
            // price operator. It then stamps type, time and status, adds the choice under its
            // OrderChoiceID and returns the new number of choices.
            OrderChoice orderchoice = new OrderChoice();
            orderchoice.NewKeyID(true);
            orderchoice.OrderID = this.OrderID;
            orderchoice.ChoiceID = choiceid;
            orderchoice.ChoiceName = choicename;
            orderchoice.ChoiceNameAlt = choicenamealt;
            orderchoice.ChoicePrice = choiceprice;
            orderchoice.ChoiceSort = choicesort;
            orderchoice.ChoiceOperator = op;

            // If this is a numeric modifier, apply to total price
            if (pricemultiply != 1)
            {
                // An explicit multiplier wins: the price is kept as given and op is not applied.
                orderchoice.PriceMultiply = pricemultiply;
            }
            else if (op != null)
            {
                // (Modifier) Set price based on business rule: plus / minus / multiply / divide
                switch (op)
                {
                    case "+":
                        orderchoice.ChoicePrice = choiceprice;
                        break;
                    case "-":
                        // Example: op "-" with price 1.50 stores -1.50, which lowers the total
                        // when CalculatePrice adds it.
                        orderchoice.ChoicePrice = -choiceprice;
                        break;
                    case "*":
                        // "*" moves the value into the multiplier and zeroes the price: price 2
                        // gives PriceMultiply 2 and adds nothing.
                        orderchoice.ChoicePrice = 0;
                        orderchoice.PriceMultiply = choiceprice;
                        break;
                    case "/":
                        orderchoice.ChoicePrice = 0;
                        // "/" stores the reciprocal, so price 4 gives 0.25. A price of 0 makes the
                        // decimal division throw DivideByZeroException.
                        orderchoice.PriceMultiply = 1 / choiceprice;
                        break;
                    // For "+" and any other operator, such as the empty string CopyOrder passes,
                    // PriceMultiply keeps its default of 0, which CalculatePrice treats like 1.
                    default:
                        break;
                }
            }

            orderchoice.ChoiceTypeID = (int)choicetype;
            // The "s" format writes local time in sortable ISO 8601 form without an offset.
            orderchoice.OrderChoiceDateTime = DateTime.Now.ToString("s");
            orderchoice.PrefixID = prefix;
            // Both the status name and the enum are set, mirroring Order.OrderStatus and
            // Order.Status.
            orderchoice.OrderChoiceStatus = orderchoicestatus.ToString();
            orderchoice.Status = orderchoicestatus;
            orderchoice.InMemory = true;
            // Add throws ArgumentException on a duplicate key, so each choice relies on NewKeyID
            // giving a distinct OrderChoiceID. The return value is the list size, not an index.
            this.OrderChoiceList.Add(orderchoice.OrderChoiceID, orderchoice);
            return this.OrderChoiceList.Count;
        }

        /// <summary>
        /// Update Rolled Attribute (can roll up / will print on receipt?)
        /// </summary>
        public void SetFoodCommand(bool isfoodcommand)
        {
            if (isfoodcommand)
            {
                // Set to false since Food Commands should never be rolled up
                this.CanRollUp = false;
                this.PrintOnReceipt = false;
            }
            else
            {
                // Ordinary items get both flags true; the two flags always change together.
                this.CanRollUp = true;
                this.PrintOnReceipt = true;
            }
        }

        #endregion
    }

}
