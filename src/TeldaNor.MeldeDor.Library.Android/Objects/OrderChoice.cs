/*
 * Holds one modifier or option attached to an order as a protobuf-net contract.
 * Order.InsertOrderChoice fills it in after NewKeyID has assigned the OrderChoiceID that keys it
 * in the order's OrderChoiceList.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects {
    [ProtoContract]
    public class OrderChoice {
        public OrderChoice() {
        }

        /// <summary>
        /// In Ticket.CalculatePrice an Option price is always added, a Modifier price only when
        /// PrefixID is 2, and a Both price never.
        /// </summary>
        public enum OrderChoiceTypeValue {
            Modifier = 0,
            Option = 1,
            Both = 2
        }

        public enum OrderChoiceStatusValue {
            A = 1,
            P = 2,
            V = 4,
        }

        [ProtoMember(1)]
        public string OrderChoiceID { get; set; }
        [ProtoMember(2)]
        public string OrderID { get; set; }
        [ProtoMember(3)]
        public int ChoiceID { get; set; }
        [ProtoMember(4)]
        public int ChoiceTypeID { get; set; }
        [ProtoMember(5)]
        public string ChoiceName { get; set; }
        [ProtoMember(6)]
        public string ChoiceNameAlt { get; set; }
        [ProtoMember(7)]
        public decimal ChoicePrice { get; set; }
        [ProtoMember(8)]
        public int ChoiceSort { get; set; }
        [ProtoMember(9)]
        public string OrderChoiceDateTime { get; set; }
        /// <summary>
        /// Holds the status name, such as "A", next to the Status enum.
        /// </summary>
        [ProtoMember(10)]
        public string OrderChoiceStatus { get; set; }
        [ProtoMember(11)]
        public int PrefixID { get; set; }
        /// <summary>
        /// A value of 0 or 1 leaves the order's price unscaled in CalculatePrice; any other
        /// positive value multiplies it.
        /// </summary>
        [ProtoMember(12)]
        public decimal PriceMultiply { get; set; }
        [ProtoMember(13)]
        public string ChoiceOperator { get; set; }
        [ProtoMember(14)]
        public bool InMemory { get; set; }
        [ProtoMember(15)]
        public OrderChoiceStatusValue Status { get; set; }


        #region Methods
        public string NewKeyID(bool usesettlement) {
            this.OrderChoiceID = Key.GetKeyID("OrderChoiceId", true);
            return this.OrderChoiceID;
        }
        #endregion
    }

}
