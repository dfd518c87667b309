/*
 * Protobuf-net record of a discount on a ticket: the discount ID and name, the employee ID, a
 * reason, the time it was applied as a string, the flags ApplyWholeTicket and ApplyAllTicket, and
 * an active flag.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class DiscountTicket
    {
        public DiscountTicket()
        {
            
        }

        [ProtoMember(1)]
        public int DiscountTicketID { get; set; }

        /// <summary>
        /// TicketID and SettlementID are strings here, while DiscountTicketID, UserClockID,
        /// DiscountID and EmployeesID are ints.
        /// </summary>
        [ProtoMember(2)]
        public string TicketID { get; set; }

        [ProtoMember(3)]
        public string SettlementID { get; set; }

        [ProtoMember(4)]
        public int UserClockID { get; set; }

        [ProtoMember(5)]
        public int DiscountID { get; set; }

        [ProtoMember(6)]
        public string DiscountName { get; set; }

        [ProtoMember(7)]
        public int EmployeesID { get; set; }

        [ProtoMember(8)]
        public bool ApplyWholeTicket { get; set; }

        [ProtoMember(9)]
        public bool ApplyAllTicket { get; set; }

        [ProtoMember(10)]
        public string Reason { get; set; }

        [ProtoMember(11)]
        public string ApplyDateTime { get; set; }

        [ProtoMember(12)]
        public bool Active { get; set; }
       
        /// <summary>
        /// New members take tags after the existing ones, so data written before UserAmountOff and
        /// RewardsID were added still reads with its old tags.
        /// </summary>
        [ProtoMember(13)]
        public decimal UserAmountOff { get; set; }

        [ProtoMember(14)]
        public string RewardsID { get; set; }
    }
}
