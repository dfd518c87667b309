/*
 * A single choice with a name and alternate name, a decimal price, sorting, the ChoiceOptionID of
 * its group, a type ID and an operator string. It is stored in FoodChoiceOption.FoodChoiceList and
 * FoodMenu.FoodModifierList and serialized with protobuf-net.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class FoodChoice
    {
        /// <summary>
        /// Explicit values 0, 1 and 2; ChoiceTypeID is a plain int, so nothing here stops it
        /// holding another number.
        /// </summary>
        public enum ChoiceType
        {
            Modifiers = 0,
            Option = 1,
            Both = 2,
        }

        /// <summary>
        /// No explicit values, so the members are numbered 0 to 6 in declaration order: ChoiceID is
        /// 0 and ChoiceOperator is 6, and reordering them changes the numbers.
        /// </summary>
        public enum FoodChoiceColumns
        {
            ChoiceID,
            ChoiceName,
            ChoicePrice,
            ChoiceSorting,
            ChoiceOptionID,
            ChoiceTypeID,
            ChoiceOperator
        }

        public FoodChoice()
        {

        }

        [ProtoMember(1)]
        public int ChoiceID
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public string ChoiceName
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public string ChoiceNameAlt
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public decimal ChoicePrice
        {
            get;
            set;
        }

        [ProtoMember(5)]
        public int ChoiceSorting
        {
            get;
            set;
        }

        [ProtoMember(6)]
        public int ChoiceOptionID
        {
            get;
            set;
        }

        [ProtoMember(7)]
        public int ChoiceTypeID
        {
            get;
            set;
        }

        [ProtoMember(8)]
        public string ChoiceOperator
        {
            get;
            set;
        }
    }
}
