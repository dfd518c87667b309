/*
 * Top level of the menu tree: FoodMenu.FoodSetList holds FoodSets, each FoodSet holds categories
 * in FoodCatList, and those categories hold subcategories and foods.
 */
using System.Collections.Generic;

using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class FoodSet
    {
        public FoodSet()
        {
            // Initialized so a new set always has a non-null, empty category dictionary.
            FoodCatList = new Dictionary<int, FoodCategory>();
        }

        [ProtoMember(1)]
        public int FoodSetID
        {
            get;

            set;
        }

        [ProtoMember(2)]
        public string FoodSetName
        {
            get;

            set;
        }

        [ProtoMember(3)]
        public int FoodSetSorting
        {
            get;

            set;
        }

        [ProtoMember(4)]
        public Dictionary<int, FoodCategory> FoodCatList
        {
            get;

            set;
        }
    }
}
