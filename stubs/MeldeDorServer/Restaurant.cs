// A stand-in for the restaurant's MeldeDor POS server (which can't be had), for the SmileTablet app:
// the restaurant of its JSON data file, turned into the objects the tablet reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TeldaNor.MeldeDor.Library.Android.Objects;

namespace MeldeDorServer
{
    public class Restaurant
    {
        public int ServerVersion;
        public int MinTabletVersion;
        public List<Category> FoodSets;
        public List<Option> Options;
        public List<Item> Modifiers;
        public List<Room> Floors;
        public List<Staff> Employees;
        public List<OpenJob> OpenJobs;

        public class Item
        {
            public int Id;
            public string Name;
            public decimal Price;
        }

        // A food set (with the hours it runs) or a category
        public class Category : Item
        {
            public List<int> Hours = new List<int>();
            public List<Category> Categories = new List<Category>();
            public List<Dish> Foods = new List<Dish>();
        }

        public class Dish : Item
        {
            public bool Kitchen;
            public bool ShowOption;
            public List<int> Options = new List<int>();
        }

        public class Option : Item
        {
            public bool Required;
            public bool Multi;
            public List<Item> Choices;
        }

        public class Room : Item
        {
            public List<Item> Tables;
        }

        public class Staff : Item
        {
            public string Pin;
            public int ClockId;
        }

        public class OpenJob : Item
        {
            public int OrderType;
            public int Table;
            public string Guest;
            public int PartySize;
            public int Employee;
            public int Client;
            public List<OpenTicket> Tickets;
        }

        public class OpenTicket : Item
        {
            public List<OpenOrder> Orders;
        }

        // Choices: order choice id -> the food's option choice id
        public class OpenOrder : Item
        {
            public int Food;
            public bool Void;
            public Dictionary<int, int> Choices = new Dictionary<int, int>();
        }

        public static Restaurant Load(string path)
        {
            return JsonConvert.DeserializeObject<Restaurant>(File.ReadAllText(path));
        }

        public FoodMenu BuildMenu()
        {
            FoodMenu menu = new FoodMenu();
            foreach (Category set in FoodSets)
            {
                FoodSet foodset = new FoodSet { FoodSetID = set.Id, FoodSetName = set.Name };
                FoodCategory root = new FoodCategory { FoodCatName = set.Name };
                foodset.FoodCatList.Add(0, root);
                AddCategories(menu, foodset, root, set.Categories);
                menu.FoodSetList.Add(set.Id, foodset);
            }
            foreach (Item modifier in Modifiers)
            {
                menu.FoodModifierList.Add(modifier.Id, Choice(modifier, 0, 0));
            }
            menu.FloorList = BuildFloors(new Dictionary<int, string>());
            foreach (Staff staff in Employees)
            {
                menu.EmployeeList.Add(staff.Id, new Employee { EmployeesID = staff.Id, ScreenName = staff.Name, ScreenPin = staff.Pin });
            }
            return menu;
        }

        private void AddCategories(FoodMenu menu, FoodSet foodset, FoodCategory parent, List<Category> categories)
        {
            foreach (Category category in categories)
            {
                FoodCategory foodcat = new FoodCategory { FoodCatID = category.Id, FoodCatName = category.Name, FoodCatParent = parent.FoodCatID };
                foodcat.HaveFood = category.Foods.Count > 0;
                foodset.FoodCatList.Add(category.Id, foodcat);
                parent.FoodCatSubList.Add(category.Id, foodcat);
                AddCategories(menu, foodset, foodcat, category.Categories);
                foreach (Dish dish in category.Foods)
                {
                    Food food = new Food { FoodID = dish.Id, FoodName = dish.Name, FoodPrice = dish.Price, FoodShowOption = dish.ShowOption };
                    food.FoodSetID = foodset.FoodSetID;
                    food.FoodCatID = category.Id;
                    food.PrintToKitchen = dish.Kitchen;
                    foreach (int optionid in dish.Options)
                    {
                        Option option = Options.Find(o => o.Id == optionid);
                        FoodChoiceOption fco = new FoodChoiceOption { ChoiceOptionID = option.Id, ChoiceOptionName = option.Name };
                        fco.ChoiceRequire = option.Required;
                        fco.ChoiceMulti = option.Multi;
                        foreach (Item choice in option.Choices)
                        {
                            fco.FoodChoiceList.Add(choice.Id, Choice(choice, 1, option.Id));
                        }
                        food.FoodChoiceOptionList.Add(option.Id, fco);
                    }
                    foodcat.FoodList.Add(dish.Id, food);
                    menu.FoodList.Add(dish.Id, food);
                }
            }
        }

        private static FoodChoice Choice(Item choice, int type, int optionid)
        {
            FoodChoice fc = new FoodChoice { ChoiceID = choice.Id, ChoiceName = choice.Name, ChoicePrice = choice.Price };
            fc.ChoiceOptionID = optionid;
            fc.ChoiceTypeID = type;
            fc.ChoiceOperator = "+";
            return fc;
        }

        // The floors with their tables; tableJobs gives each occupied table's open job id.
        public Dictionary<int, Floor> BuildFloors(Dictionary<int, string> tableJobs)
        {
            Dictionary<int, Floor> floors = new Dictionary<int, Floor>();
            foreach (Room data in Floors)
            {
                Floor floor = new Floor { FloorID = data.Id, FloorName = data.Name };
                foreach (Item item in data.Tables)
                {
                    string jobid = tableJobs.ContainsKey(item.Id) ? tableJobs[item.Id] : string.Empty;
                    floor.TableList.Add(item.Id, new Table { TableID = item.Id, TableName = item.Name, JobID = jobid });
                }
                floors.Add(data.Id, floor);
            }
            return floors;
        }

        // The open jobs of the data file: sent orders of the menu's foods. lastKey: their highest id.
        public List<Job> BuildJobs(FoodMenu menu, out long lastKey)
        {
            List<Job> jobs = new List<Job>();
            lastKey = 0;
            foreach (OpenJob data in OpenJobs)
            {
                Job job = new Job { JobID = data.Id.ToString(), OrderTypeID = data.OrderType, TableID = data.Table, TableName = data.Guest };
                foreach (Floor floor in menu.FloorList.Values)
                {
                    if (floor.TableList.ContainsKey(data.Table))
                    {
                        job.TableName = "Table " + floor.TableList[data.Table].TableName;
                    }
                }
                job.PartySize = data.PartySize;
                job.EmployeesID = data.Employee;
                job.ClientID = data.Client;
                lastKey = Math.Max(lastKey, data.Id);
                foreach (OpenTicket ticketdata in data.Tickets)
                {
                    Ticket ticket = new Ticket { TicketID = ticketdata.Id.ToString(), JobID = job.JobID };
                    lastKey = Math.Max(lastKey, ticketdata.Id);
                    foreach (OpenOrder orderdata in ticketdata.Orders)
                    {
                        Food food = menu.FoodList[orderdata.Food];
                        Order order = new Order { OrderID = orderdata.Id.ToString(), JobID = job.JobID, TicketID = ticket.TicketID };
                        order.OrderTypeID = job.OrderTypeID;
                        order.EmployeesID = job.EmployeesID;
                        order.FoodID = food.FoodID;
                        order.FoodSetID = food.FoodSetID;
                        order.FoodCatID = food.FoodCatID;
                        order.FoodName = food.FoodName;
                        order.FoodPrice = food.FoodPrice;
                        order.KitchenPrintStatus = "P";
                        order.HoldPrintTime = "0";
                        order.OrderStatus = orderdata.Void ? "V" : "A";
                        order.Status = orderdata.Void ? Order.OrderStatusValue.V : Order.OrderStatusValue.A;
                        lastKey = Math.Max(lastKey, orderdata.Id);
                        foreach (KeyValuePair<int, int> pick in orderdata.Choices)
                        {
                            Item choice = Options.SelectMany(o => o.Choices).First(c => c.Id == pick.Value);
                            OrderChoice oc = new OrderChoice { OrderChoiceID = pick.Key.ToString(), OrderID = order.OrderID, PrefixID = 1 };
                            oc.ChoiceID = choice.Id;
                            oc.ChoiceTypeID = 1;
                            oc.ChoiceName = choice.Name;
                            oc.ChoicePrice = choice.Price;
                            order.OrderChoiceList.Add(oc.OrderChoiceID, oc);
                            order.OrderChoiceAmount += choice.Price;
                            lastKey = Math.Max(lastKey, pick.Key);
                        }
                        order.OrderNetPrice = order.FoodPrice + order.OrderChoiceAmount;
                        order.DisplayFoodPrice = order.OrderNetPrice.ToString("C", CultureInfo.CreateSpecificCulture("en-US"));
                        ticket.OrderList.Add(order.OrderID, order);
                    }
                    job.InsertTicket(ticket, Ticket.TicketStatusValue.A);
                    job.BindFoodList(ticket.TicketID);
                }
                jobs.Add(job);
            }
            return jobs;
        }
    }
}
