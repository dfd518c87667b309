/*
 * A group of choices offered with a food and held in Food.FoodChoiceOptionList; ChoiceRequire and
 * ChoiceMulti are flags on the group, and FoodChoiceList holds its FoodChoice entries, serialized
 * with protobuf-net.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]    
    public class FoodChoiceOption
    {
        /// <summary>
        /// Column positions 0 to 4; they skip ChoiceOptionNameAlt, so ChoiceRequire is column 2 but
        /// tag 4.
        /// </summary>
        public enum FoodChoiceOptionColumns
        { 
            ChoiceOptionID = 0,
            ChoiceOptionName = 1,
            ChoiceRequire = 2,
            ChoiceMulti = 3,
            ChoiceSorting = 4
        }
       

        public FoodChoiceOption()
        {
            // Created here so a new option group can take choices without a null check.
            FoodChoiceList = new Dictionary<int, FoodChoice>();
        }

        [ProtoMember(1)]
        public int ChoiceOptionID
        {
            get;

            set;
        }

        [ProtoMember(2)]
        public string ChoiceOptionName
        {
            get;

            set;
        }

        [ProtoMember(3)]
        public string ChoiceOptionNameAlt
        {
            get;

            set;
        }

        [ProtoMember(4)]
        public bool ChoiceRequire
        {
            get;

            set;
        }

        [ProtoMember(5)]
        public bool ChoiceMulti
        {
            get;

            set;
        }

        [ProtoMember(6)]
        public int ChoiceSorting
        {
            get;

            set;
        }

        [ProtoMember(7)]
        public Dictionary<int, FoodChoice> FoodChoiceList
        {
            get;

            set;
        }
    }
}
