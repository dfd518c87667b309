/*
 * Describes one discount as a protobuf-net contract: how the amount is set (forced amount, amount
 * off, percent off), fields for dates, times and the seven weekdays, whether it covers all food,
 * and whether it is active. Each property has a fixed field tag, so renumbering a ProtoMember
 * breaks reading data written with the old numbers. The two nested enums give explicit numbers to
 * their members.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class Discount
    {
        /// <summary>
        /// Values are explicit, so reordering the members does not change the numbers stored or
        /// compared elsewhere.
        /// </summary>
        public enum DiscountActionValue
        {
            Remove = 0,
            Add = 1
        }

        public enum DiscountApplyValue
        { 
            AllTicket = 0,
            SelectedTicket = 1,
            SelectedOrder = 2,
        }

        public Discount()
        {

        }

        [ProtoMember(1)]
        public int DiscountID { get; set; }

        [ProtoMember(2)]
        public string DiscountName { get; set; }

        [ProtoMember(3)]
        public string DiscountDesc { get; set; }

        [ProtoMember(4)]
        public bool IsForceAmt { get; set; }

        [ProtoMember(5)]
        public bool IsAmtOff { get; set; }

        [ProtoMember(6)]
        public bool IsPercentOff { get; set; }

        /// <summary>
        /// Amounts here are double, while DiscountOrder and DiscountTicket hold their amounts as
        /// decimal, so moving a value between them is a conversion that can alter the last digits.
        /// </summary>
        [ProtoMember(7)]
        public double ForceAmount { get; set; }

        [ProtoMember(8)]
        public double AmountOff { get; set; }

        [ProtoMember(9)]
        public double PercentOff { get; set; }

        [ProtoMember(10)]
        public bool AllDate { get; set; }

        /// <summary>
        /// Dates and times are plain strings; nothing in this class parses them or checks their
        /// format.
        /// </summary>
        [ProtoMember(11)]
        public string StartDate { get; set; }

        [ProtoMember(12)]
        public string EndDate { get; set; }

        [ProtoMember(13)]
        public bool AllTime { get; set; }

        [ProtoMember(14)]
        public string StartTime { get; set; }

        [ProtoMember(15)]
        public string EndTime { get; set; }

        [ProtoMember(16)]
        public bool AvMonday { get; set; }

        [ProtoMember(17)]
        public bool AvTuesday { get; set; }

        [ProtoMember(18)]
        public bool AvWednesday { get; set; }

        [ProtoMember(19)]
        public bool AvThursday { get; set; }

        [ProtoMember(20)]
        public bool AvFriday { get; set; }

        [ProtoMember(21)]
        public bool AvSaturday { get; set; }

        [ProtoMember(22)]
        public bool AvSunday { get; set; }

        [ProtoMember(23)]
        public bool AllFood { get; set; }

        [ProtoMember(24)]
        public string ModifyOn { get; set; }

        [ProtoMember(25)]
        public string CreateOn { get; set; }

        [ProtoMember(26)]
        public string RequireReason { get; set; }

        [ProtoMember(27)]
        public bool Active { get; set; }
    }
}
