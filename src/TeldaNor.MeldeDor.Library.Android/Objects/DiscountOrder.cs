/*
 * Protobuf-net record that ties a DiscountID, DiscountName and decimal DiscountAmount to string
 * OrderID and TicketID values, with an int DiscountTicketID of the same type as DiscountTicket's
 * key.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]    
    public class DiscountOrder
    {
        public DiscountOrder()
        {

        }

        [ProtoMember(1)]
        public int DiscountOrderID { get; set; }

        [ProtoMember(2)]
        public int DiscountTicketID { get; set; }

        [ProtoMember(3)]
        public string OrderID { get; set; }

        [ProtoMember(4)]
        public string TicketID { get; set; }

        [ProtoMember(5)]
        public string SettlementID { get; set; }

        [ProtoMember(6)]
        public int UserClockID { get; set; }

        [ProtoMember(7)]
        public int DiscountID { get; set; }

        [ProtoMember(8)]
        public string DiscountName { get; set; }

        /// <summary>
        /// Decimal, unlike the double amounts in Discount; converting between the two can change
        /// the last digits.
        /// </summary>
        [ProtoMember(9)]
        public decimal DiscountAmount { get; set; }    
           
        [ProtoMember(10)]
        public bool Active { get; set; }       

        [ProtoMember(11)]
        public bool InMemory { get; set; }       
    }
}
