/*
 * A menu category that can nest: FoodCatSubList holds child categories of the same type and
 * FoodList holds the foods in it, so each FoodSet.FoodCatList is the root of a tree of categories.
 * FoodCatParent stores a parent ID as a plain int next to that nesting, and nothing here keeps the
 * two in step.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class FoodCategory
    {
        /// <summary>
        /// Column positions 0 to 3; FoodCatSorting is column 2 but ProtoMember tag 4.
        /// </summary>
        public enum FoodCategoryColumns
        {
            FoodCatID = 0,
            FoodCatName = 1,
            FoodCatSorting = 2,
            FoodCatParent = 3
        }

        public FoodCategory()
        {
            FoodCatSubList = new Dictionary<int, FoodCategory>();
            FoodList = new Dictionary<int, Food>();

            // HaveFood starts false, and this class does not set it again when FoodList changes.
            HaveFood = false;
        }

        [ProtoMember(1)]
        public int FoodCatID
        {
            get;

            set;
        }

        [ProtoMember(2)]
        public string FoodCatName
        {
            get;

            set;
        }

        [ProtoMember(3)]
        public bool Priority
        {
            get;

            set;
        }

        [ProtoMember(4)]
        public int FoodCatSorting
        {
            get;

            set;
        }

        [ProtoMember(5)]
        public int FoodCatParent
        {
            get;

            set;
        }

        [ProtoMember(6)]
        public Dictionary<int, FoodCategory> FoodCatSubList
        {
            get;

            set;
        }

        [ProtoMember(7)]
        public Dictionary<int, Food> FoodList
        {
            get;

            set;
        }

        [ProtoMember(8)]
        public bool HaveFood
        {
            get;

            set;
        }
    }
}
