/*
 * A job groups tickets under one JobID along with the table, party, employee, order type,
 * settlement and gratuity details they share. InsertTicket adds a ticket to TicketList under its
 * TicketID; for status A it first copies the job fields onto the ticket and numbers it from
 * MaxTicket. BindFoodList then works on a ticket already in TicketList: after CalculatePrice it
 * rebuilds each order's DisplayFoodName and DisplayFoodInfo from the order's fields and the
 * current time, and it updates KitchenPrintStatus for held orders.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class Job
    {
        public Job()
        {
            // Keyed by the ticket ID string; created here so InsertTicket can add to it on a new
            // Job.
            this.TicketList = new Dictionary<string, Ticket>();
        }

        [ProtoMember(1)]
        public string JobID
        {
            get;

            set;
        }

        [ProtoMember(2)]
        public int TableID
        {
            get;

            set;
        }

        [ProtoMember(3)]
        public int CustomerID
        {
            get;

            set;
        }

        [ProtoMember(4)]
        public string GuestType
        {
            get;

            set;
        }

        [ProtoMember(5)]
        public string TableName
        {
            get;

            set;
        }

        [ProtoMember(6)]
        public int PartySize
        {
            get;

            set;
        }

        [ProtoMember(7)]
        public string JobCreateOn
        {
            get;

            set;
        }

        [ProtoMember(8)]
        public string JobPaidOn
        {
            get;

            set;
        }

        [ProtoMember(9)]
        public int EmployeesID
        {
            get;

            set;
        }

        [ProtoMember(10)]
        public int ClientID
        {
            get;

            set;
        }

        [ProtoMember(11)]
        public int OrderTypeID
        {
            get;

            set;
        }

        [ProtoMember(12)]
        public string SettlementID
        {
            get;

            set;
        }

        [ProtoMember(13)]
        public int UserClockID
        {
            get;

            set;
        }

        [ProtoMember(14)]
        public bool ApplyGratuity
        {
            get;

            set;
        }

        [ProtoMember(15)]
        public int GratuityID
        {
            get;

            set;
        }

        [ProtoMember(16)]
        public bool ApplyNoTax
        {
            get;

            set;
        }

        [ProtoMember(17)]
        public int ReopenCount
        {
            get;

            set;
        }

        [ProtoMember(18)]
        public string JobStatus
        {
            get;

            set;
        }

        [ProtoMember(19)]
        public decimal GraguityPercentage
        {
            get;

            set;
        }

        [ProtoMember(20)]
        public int ThirdPartyID
        {
            get;

            set;
        }

        [ProtoMember(21)]
        public string ThirdPartyname
        {
            get;

            set;
        }

        /// <summary>
        /// Highest ticket number handed out by InsertTicket; it only grows when a ticket arrives
        /// with TicketNumber 0.
        /// </summary>
        [ProtoMember(22)]
        public int MaxTicket
        {
            get;

            set;
        }

        [ProtoMember(23)]
        public Dictionary<string, Ticket> TicketList
        {
            get;

            set;
        }

        /// <summary>
        /// Sets JobID to an empty string; this method does not generate a new ID.
        /// </summary>
        public void NewKeyID(bool usesettle)
        {
            this.JobID = string.Empty;
        }

        /// <summary>
        /// Returns TicketList.Count after the insert. Dictionary.Add throws ArgumentException for a
        /// TicketID already present; in the A branch the ticket has already been changed, and
        /// MaxTicket may already have been raised, before that throw.
        /// </summary>
        public int InsertTicket(Ticket ticket, Ticket.TicketStatusValue ticketstatus)
        {
            if (ticketstatus == Ticket.TicketStatusValue.A)
            {
                ticket.JobID = this.JobID;
                ticket.SettlementID = this.SettlementID;
                ticket.OrderTypeID = this.OrderTypeID;
                ticket.EmployeesID = this.EmployeesID;
                ticket.UserClockID = this.UserClockID;
                // Gratuity is copied only when the job applies it; otherwise the ticket keeps the
                // ApplyGratuity and GratuityID it already had.
                if (this.ApplyGratuity)
                {
                    ticket.ApplyGratuity = this.ApplyGratuity;
                    ticket.GratuityID = this.GratuityID;
                }
                ticket.ApplyNoTax = this.ApplyNoTax;
                // Only unnumbered tickets get a number: with MaxTicket 3, a ticket with
                // TicketNumber 0 becomes 4 and MaxTicket becomes 4, while a ticket arriving as 7
                // keeps 7 and MaxTicket stays 3.
                if (ticket.TicketNumber == 0)
                {
                    ticket.TicketNumber = this.MaxTicket + 1;
                    this.MaxTicket = this.MaxTicket + 1;
                }
                ticket.Status = Ticket.TicketStatusValue.A;
                this.TicketList.Add(ticket.TicketID, ticket);
            }
            else
            {
                // Statuses P and V add the ticket with only its status changed and copy no job
                // fields; any other status adds nothing and returns the count unchanged.
                if (ticketstatus == Ticket.TicketStatusValue.P)
                {
                    ticket.Status = Ticket.TicketStatusValue.P;
                    this.TicketList.Add(ticket.TicketID, ticket);
                }
                else if (ticketstatus == Ticket.TicketStatusValue.V)
                {
                    ticket.Status = Ticket.TicketStatusValue.V;
                    this.TicketList.Add(ticket.TicketID, ticket);
                }
            }


            return this.TicketList.Count;
        }

        /// <summary>
        /// Throws KeyNotFoundException if ticketid is not in TicketList; CalculatePrice runs before
        /// any display text is built.
        /// </summary>
        public void BindFoodList(string ticketid)
        {
            this.TicketList[ticketid].CalculatePrice();
            // Read once, so every order on the ticket is measured against the same moment.
            DateTime now = DateTime.Now;
            foreach (Order order in this.TicketList[ticketid].OrderList.Values)
            {
                // Reset from FoodName on each call, so calling again does not pile up suffixes.
                order.DisplayFoodName = order.FoodName;
                // DontMake orders are marked whatever the job type; otherwise a dine-in job marks
                // only TogoWaiting orders, and any other job order type marks only DineIn orders.
                if (order.OrderTypeID == (int)Order.OrderTypeValue.DontMake)
                {
                    order.DisplayFoodName = order.DisplayFoodName + " <Don't Make>";
                }
                else if (this.OrderTypeID == (int)Order.OrderTypeValue.DineIn)
                {
                    if (order.OrderTypeID == (int)Order.OrderTypeValue.TogoWaiting)
                    {
                        order.DisplayFoodName = order.DisplayFoodName + "  <Togo>";
                    }
                }
                else
                {
                    if (order.OrderTypeID == (int)Order.OrderTypeValue.DineIn)
                    {
                        order.DisplayFoodName = order.DisplayFoodName + "  <DineIn>";
                    }
                }

                order.DisplayFoodInfo = string.Empty;
                // Hold handling is skipped for orders with status V and when HoldPrintTime is "0";
                // an order whose KitchenPrintStatus is already "P" gets no hold text either.
                if ((order.Status != Order.OrderStatusValue.V) && (order.HoldPrintTime != "0"))
                {
                    if ((order.KitchenPrintStatus != "P"))
                    {
                            // A HoldPrintTime that fails to parse lands in the empty catch, which
                            // leaves DisplayFoodInfo empty and KitchenPrintStatus unchanged.
                            try
                            {
                                if (order.HoldPrintTime == "-1")
                                {
                                    order.DisplayFoodInfo = "HOLD Unlimit";
                                }
                                else
                                {
                                    // Any other value is parsed as a date and time in the current
                                    // culture, and the minutes are rounded to the nearest whole
                                    // number: a hold at 10:30 seen at 10:20:20 is 9.67 minutes
                                    // away and shows as "HOLD 10 mins".
                                    DateTime holdtime = Convert.ToDateTime(order.HoldPrintTime);
                                    int minutes = Convert.ToInt32(holdtime.Subtract(now).TotalMinutes);
                                    // With under one minute left, including a time already passed,
                                    // an order not in memory gets KitchenPrintStatus "T" and no
                                    // hold text, while an in-memory order shows "HOLD 0 mins" and
                                    // keeps its status.
                                    if (minutes < 1)
                                    {
                                        if (!order.InMemory)
                                        {
                                            order.KitchenPrintStatus = "T";
                                        }
                                        else
                                        {
                                            order.DisplayFoodInfo = "HOLD 0 mins";
                                        }
                                    }
                                    else
                                    {
                                        // With time left, an order not in memory is set to "W",
                                        // and the hold text is shown either way.
                                        if (!order.InMemory)
                                        {
                                            order.KitchenPrintStatus = "W";
                                        }
                                        order.DisplayFoodInfo = string.Format("HOLD {0} mins", minutes);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    // Runs for every order, held or not: choice names are joined with ", " after
                    // any hold text, giving for example "HOLD 5 mins, Large, No ice".
                    foreach (OrderChoice choice in order.OrderChoiceList.Values)
                    {
                        if (order.DisplayFoodInfo.Length == 0)
                        {
                            order.DisplayFoodInfo = choice.ChoiceName;
                        }
                        else
                        {
                            order.DisplayFoodInfo = order.DisplayFoodInfo + ", " + choice.ChoiceName;
                        }
                    }
                    // OrderComment and ExtraText are read through Length, so they must be
                    // non-null; each starts a new line, so info with no hold text and no choices
                    // begins with a line break.
                    if (order.OrderComment.Length > 0)
                    {
                        order.DisplayFoodInfo = order.DisplayFoodInfo + string.Format("\nCmt: {0}", order.OrderComment);
                    }
                    if (order.ExtraText.Length > 0)
                    {
                        // ExtraAmount is formatted with two decimals, so 2.5 becomes "2.50", using
                        // the current culture's decimal separator.
                        order.DisplayFoodInfo = order.DisplayFoodInfo + string.Format("\nExtra: {0}=${1}", order.ExtraText, order.ExtraAmount.ToString("0.00"));
                    }
                }
            }
        
        #region Enum
        public enum GuestTypeValue
        {
            D = 0,
            CX = 1,
            CR = 2
        }

        public enum JobStatusValue
        {
            A = 0,
            P = 1,
            V = 2
        }
        #endregion
    }
}
