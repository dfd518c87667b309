/*
 * Root of the menu data: food sets, a flat food list, modifiers, floors and employees, each an
 * int-keyed dictionary, plus Login, which finds an employee by PIN.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldaNor.MeldeDor.Library.Android.Objects
{
    [ProtoContract]
    public class FoodMenu
    {
        /// <summary>
        /// Not a ProtoMember, so it is not serialized.
        /// </summary>
        String TAG = "FoodMenu";

        public FoodMenu()
        {
            FoodSetList = new Dictionary<int, FoodSet>();
            FoodList = new Dictionary<int, Food>();
            FoodModifierList = new Dictionary<int, FoodChoice>();
            // FloorList is not created here and stays null until something assigns it.
            EmployeeList = new Dictionary<int, Employee>();
        }

        [ProtoMember(1)]
        public Dictionary<int, FoodSet> FoodSetList { get; set; }

        [ProtoMember(2)]
        public Dictionary<int, Food> FoodList { get; set; }

        [ProtoMember(3)]
        public Dictionary<int, FoodChoice> FoodModifierList { get; set; }

        [ProtoMember(4)]
        public Dictionary<int, Floor> FloorList { get; set; }

        [ProtoMember(5)]
        public Dictionary<int, Employee> EmployeeList { get; set; }

        [ProtoMember(6)]
        public bool ShowFoodNumScreen { get; set; }

        /// <summary>
        /// Linear scan that returns the first employee whose ScreenPin compares equal to pin, or
        /// null when none does; with duplicate PINs the result depends on dictionary enumeration
        /// order.
        /// </summary>
        public Employee Login(string pin)
        {
            foreach (Employee e in EmployeeList.Values)
            {
                if (e.ScreenPin.CompareTo(pin) == 0)
                    return e;
            }
            return null;        
        }
    }
}
