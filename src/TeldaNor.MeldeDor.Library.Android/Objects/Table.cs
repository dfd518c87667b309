/*
 * Describes a dining table as a protobuf-net contract with no behaviour. It holds a name, sort
 * position and icon for display, a JobID string, and flags for the serviced, locked and held
 * states.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects {
    [ProtoContract]
    public class Table {
        public Table() {
        }

        [ProtoMember(1)]
        public int TableID { get; set; }
        [ProtoMember(2)]
        public string TableName { get; set; }
        [ProtoMember(3)]
        public int TableSorting { get; set; }
        [ProtoMember(4)]
        public string TableIcon { get; set; }
        [ProtoMember(5)]
        public string JobID { get; set; }
        [ProtoMember(6)]
        public bool Serviced { get; set; }
        [ProtoMember(7)]
        public bool Locked { get; set; }
        [ProtoMember(8)]
        public bool Holded { get; set; }
    }
}
