/*
 * Employee login record serialized with protobuf-net; FoodMenu.Login finds an employee by
 * comparing ScreenPin with the entered pin.
 */
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class Employee
    {
        public Employee()
        {
        }

        [ProtoMember(1)]
        public int EmployeesID
        {
            get;

            set;
        }

        [ProtoMember(2)]
        public string ScreenName
        {
            get;

            set;
        }

        /// <summary>
        /// Must be non-null for every employee in FoodMenu.EmployeeList, since Login calls
        /// CompareTo on it.
        /// </summary>
        [ProtoMember(3)]
        public string ScreenPin
        {
            get;

            set;
        }

        [ProtoMember(4)]
        public int ManagementLevelID
        {
            get;

            set;
        }
    }
}
