/*
 * Records one payment against a ticket as a protobuf-net contract with no behaviour of its own. It
 * holds the amount, its split across cash, credit, check, gift certificate and third-party
 * tenders, change given, card details and tip. It also holds the ticket, job and settlement it
 * belongs to. Ticket keeps these records in PaymentTicketList under a string key.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects {
    [ProtoContract]
    public class PaymentTicket {
        public PaymentTicket() {
        }

        /// <summary>
        /// Uses 1, 2 and 4 like the order status enums, not the 0, 1 and 2 of
        /// Ticket.TicketStatusValue.
        /// </summary>
        public enum TicketPaymentStatusValue {
            A = 1,
            P = 2,
            V = 4,
        }

        /// <summary>
        /// PaymentTypeID is a plain int, so stored payments carry only these numbers; renumbering a
        /// member changes their meaning.
        /// </summary>
        public enum PaymentTypeValue {
            _ZERO = 0,
            Cash = 1,
            Credit = 2,
            Check = 3,
            GiftCer = 4,
        }

        /// <summary>
        /// Each ProtoMember number identifies the field in serialized data and must stay fixed for
        /// stored payments to read back correctly.
        /// </summary>
        [ProtoMember(1)]
        public string TicketPaymentID { get; set; }
        [ProtoMember(2)]
        public int ReceiptNumber { get; set; }
        [ProtoMember(3)]
        public string PaymentDatetime { get; set; }
        [ProtoMember(4)]
        public decimal TotalAmount { get; set; }
        [ProtoMember(5)]
        public int PaymentTypeID { get; set; }
        [ProtoMember(6)]
        public string PaymentTypeName { get; set; }
        [ProtoMember(7)]
        public decimal PayCash { get; set; }
        [ProtoMember(8)]
        public decimal PayCredit { get; set; }
        [ProtoMember(9)]
        public decimal PayCheck { get; set; }
        [ProtoMember(10)]
        public decimal PayGiftCer { get; set; }
        [ProtoMember(11)]
        public decimal PayThirdParty { get; set; }
        [ProtoMember(12)]
        public decimal PayChange { get; set; }
        [ProtoMember(13)]
        public string Description { get; set; }
        [ProtoMember(14)]
        public int CCDisplaySeq { get; set; }
        [ProtoMember(15)]
        public string CCCardCompany { get; set; }
        [ProtoMember(16)]
        public string CCCardName { get; set; }
        [ProtoMember(17)]
        public string CCCardInfo { get; set; }
        /// <summary>
        /// Kept as a string, so leading zeros in the last four digits survive.
        /// </summary>
        [ProtoMember(18)]
        public string CCLastFour { get; set; }
        [ProtoMember(19)]
        public string CCCardExp { get; set; }
        [ProtoMember(20)]
        public string CCTroutD { get; set; }
        [ProtoMember(21)]
        public string CCTipDateTime { get; set; }
        [ProtoMember(22)]
        public decimal CCTip { get; set; }
        [ProtoMember(23)]
        public string CCVoidDateTime { get; set; }
        [ProtoMember(24)]
        public string TicketID { get; set; }
        [ProtoMember(25)]
        public string JobID { get; set; }
        [ProtoMember(26)]
        public string SettlementID { get; set; }
        [ProtoMember(27)]
        public int UserClockID { get; set; }
        [ProtoMember(28)]
        public int OrderTypeID { get; set; }
        [ProtoMember(29)]
        public int ClientID { get; set; }
        [ProtoMember(30)]
        public int EmployeesID { get; set; }
        [ProtoMember(31)]
        public int GiftCerTID { get; set; }
        [ProtoMember(32)]
        public int ThirdPartyID { get; set; }
        /// <summary>
        /// Holds the status name next to the Status enum, as Order does.
        /// </summary>
        [ProtoMember(33)]
        public string TicketPaymentStatus { get; set; }
        [ProtoMember(34)]
        public TicketPaymentStatusValue Status { get; set; }
    }

}
