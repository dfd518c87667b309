/*
 * A named floor with a background path string and its tables in an int-keyed dictionary,
 * serialized with protobuf-net as an entry of FoodMenu.FloorList.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class Floor
    {
        public Floor()
        {
            // Created here so a new Floor never has a null TableList.
            TableList = new Dictionary<int, Table>();            
        }

        [ProtoMember(1)]
        public int FloorID
        {
            get;

            set;
        }

        [ProtoMember(2)]
        public string FloorName
        {
            get;

            set;
        }

        [ProtoMember(3)]
        public string FloorBGPath
        {
            get;

            set;
        }

        [ProtoMember(4)]
        public Dictionary<int, Table> TableList
        {
            get;

            set;
        }
    }
}
