/*
 * One menu item: name and alternate name, decimal price, sorting, FoodSetID and FoodCatID, revenue
 * and tax rate IDs, kitchen printing flags, and the choice option groups offered with it. Food
 * objects appear in FoodCategory.FoodList and FoodMenu.FoodList and are serialized with
 * protobuf-net.
 */
using System.Collections.Generic;

using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class Food
    {
        /// <summary>
        /// Column positions for a subset of the properties; these numbers are separate from the
        /// ProtoMember tags, e.g. FoodSorting is column 4 but tag 8, and FoodSetID is column 5 but
        /// tag 9.
        /// </summary>
        public enum FoodColumns
        {
            FoodID = 0,
            FoodName = 1,
            FoodPrice = 2,
            FoodShowOption = 3,
            FoodSorting = 4,
            FoodSetID = 5,
            FoodCatID = 6,
        }

        public Food()
        {
            // Initialized so a new Food starts with an empty, non-null option dictionary that
            // callers can add to directly.
            this.FoodChoiceOptionList = new Dictionary<int, FoodChoiceOption>();
        }

        [ProtoMember(1)]
        public int FoodID
        {
            get;

            set;
        }

        [ProtoMember(2)]
        public string FoodName
        {
            get;

            set;
        }

        [ProtoMember(3)]
        public string FoodNameAlt
        {
            get;

            set;
        }

        [ProtoMember(4)]
        public decimal FoodPrice
        {
            get;

            set;
        }

        [ProtoMember(5)]
        public bool FoodShowOption
        {
            get;

            set;
        }

        [ProtoMember(6)]
        public string FoodPDANumber
        {
            get;

            set;
        }

        [ProtoMember(7)]
        public bool Priority
        {
            get;

            set;
        }

        [ProtoMember(8)]
        public int FoodSorting
        {
            get;

            set;
        }

        [ProtoMember(9)]
        public int FoodSetID
        {
            get;

            set;
        }

        [ProtoMember(10)]
        public int FoodCatID
        {
            get;

            set;
        }

        [ProtoMember(11)]
        public int RevenueClassID
        {
            get;

            set;
        }

        /// <summary>
        /// Two separate tax rate IDs are stored; both are plain ints and nothing here checks them
        /// against any list of rates.
        /// </summary>
        [ProtoMember(12)]
        public int TaxRateID
        {
            get;

            set;
        }

        [ProtoMember(13)]
        public int TaxRate2ID
        {
            get;

            set;
        }

        [ProtoMember(14)]
        public bool PrintToKitchen
        {
            get;

            set;
        }

        [ProtoMember(15)]
        public bool IsCommand
        {
            get;

            set;
        }

        [ProtoMember(16)]
        public bool PrintSingle
        {
            get;

            set;
        }

        [ProtoMember(17)]
        public Dictionary<int, FoodChoiceOption> FoodChoiceOptionList
        {
            get;

            set;
        }
    }
}
