// A stand-in for the restaurant's MeldeDor POS server (which can't be had), for the SmileTablet app:
// the tablet service (SOAP over BasicHttpBinding at http://HOST:9098/Tablet) and its host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using ProtoBuf;
using TeldaNor.MeldeDor.Library.Android.Objects;

namespace MeldeDorServer
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ICoreTabletService
    {
        [OperationContract]
        int Ready(int tabletVersion);
        [OperationContract]
        int GetClientID(string androidId, string hash);
        [OperationContract]
        byte[] GetFoodMenu();
        [OperationContract]
        int GetUserClockID(int employeeId);
        [OperationContract]
        int GetFoodSetID();
        [OperationContract]
        byte[] GetTableStatus();
        [OperationContract]
        byte[] GetTableJob(int tableId);
        [OperationContract]
        byte[] GetToGoList();
        [OperationContract]
        byte[] GetToGoJob(string jobId);
        [OperationContract]
        bool SaveOrder(string base64Job);
        [OperationContract]
        void SaveError(string text);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TabletService : ICoreTabletService
    {
        private readonly object gate = new object();
        private readonly Restaurant restaurant;
        private readonly byte[] menu;
        private readonly Dictionary<string, Job> jobs = new Dictionary<string, Job>();
        private long lastKey;

        private readonly string errorlog;

        public TabletService(string dataFile)
        {
            restaurant = Restaurant.Load(dataFile);
            FoodMenu foodmenu = restaurant.BuildMenu();
            menu = Bytes(foodmenu);
            foreach (Job job in restaurant.BuildJobs(foodmenu, out lastKey))
            {
                jobs.Add(job.JobID, job);
            }
            lastKey = Math.Max(lastKey, 10000);
            errorlog = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "errors.log");
        }

        public int Ready(int tabletVersion)
        {
            return tabletVersion < restaurant.MinTabletVersion ? 10 : restaurant.ServerVersion;
        }

        // The licence check: the stand-in has no licences to give, so it always refuses.
        public int GetClientID(string androidId, string hash)
        {
            return 0;
        }

        public byte[] GetFoodMenu()
        {
            return menu;
        }

        public int GetUserClockID(int employeeId)
        {
            Restaurant.Staff employee = restaurant.Employees.Find(e => e.Id == employeeId);
            return employee == null ? 0 : employee.ClockId;
        }

        public int GetFoodSetID()
        {
            Restaurant.Category set = restaurant.FoodSets.Find(s => s.Hours.Contains(DateTime.Now.Hour));
            return set == null ? 0 : set.Id;
        }

        public byte[] GetTableStatus()
        {
            lock (gate)
            {
                return Bytes(restaurant.BuildFloors(jobs.Values.Where(j => j.TableID != 0).ToDictionary(j => j.TableID, j => j.JobID)));
            }
        }

        public byte[] GetTableJob(int tableId)
        {
            lock (gate)
            {
                return Bytes(TableJob(tableId) ?? NewJob());
            }
        }

        public byte[] GetToGoList()
        {
            lock (gate)
            {
                return Bytes(jobs.Values.Where(j => j.OrderTypeID == 2).ToDictionary(j => j.JobID, j => j.TableName ?? string.Empty));
            }
        }

        public byte[] GetToGoJob(string jobId)
        {
            lock (gate)
            {
                return Bytes(jobs.Values.FirstOrDefault(j => j.JobID == jobId && j.OrderTypeID == 2) ?? NewJob());
            }
        }

        // Stores the tablet's job as open, with keys of our own for what the tablet made new
        // (its keys are temporary), and sends to the kitchen what is not held.
        public bool SaveOrder(string base64Job)
        {
            Job job;
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64Job)))
            {
                job = Serializer.Deserialize<Job>(ms);
            }

            lock (gate)
            {
                Job old;
                jobs.TryGetValue(job.JobID ?? string.Empty, out old);
                Job attable = TableJob(job.TableID);
                if (attable != null && attable != old)
                {
                    return false;
                }

                string now = DateTime.Now.ToString("s");
                if (old == null)
                {
                    job.JobID = NewKey();
                }
                Dictionary<string, Ticket> tickets = new Dictionary<string, Ticket>();
                foreach (Ticket ticket in job.TicketList.Values)
                {
                    if (old == null || !old.TicketList.ContainsKey(ticket.TicketID ?? string.Empty))
                    {
                        ticket.TicketID = NewKey();
                    }
                    ticket.JobID = job.JobID;
                    Dictionary<string, Order> orders = new Dictionary<string, Order>();
                    foreach (Order order in ticket.OrderList.Values)
                    {
                        if (order.InMemory)
                        {
                            order.OrderID = NewKey();
                            order.InMemory = false;
                            Dictionary<string, OrderChoice> choices = new Dictionary<string, OrderChoice>();
                            foreach (OrderChoice choice in order.OrderChoiceList.Values)
                            {
                                choice.OrderChoiceID = NewKey();
                                choice.OrderID = order.OrderID;
                                choice.InMemory = false;
                                choices.Add(choice.OrderChoiceID, choice);
                            }
                            order.OrderChoiceList = choices;
                        }
                        order.JobID = job.JobID;
                        order.TicketID = ticket.TicketID;
                        if (order.KitchenPrintStatus != "P" && order.Status != Order.OrderStatusValue.V && !IsHeld(order.HoldPrintTime))
                        {
                            order.KitchenPrintStatus = "P";
                            order.KitchenPrintDateTime = now;
                            if (order.HoldPrintTime == "CLEAR")
                            {
                                order.HoldPrintTime = now;
                            }
                        }
                        orders.Add(order.OrderID, order);
                    }
                    ticket.OrderList = orders;
                    tickets.Add(ticket.TicketID, ticket);
                }
                job.TicketList = tickets;
                jobs[job.JobID] = job;
                return true;
            }
        }

        public void SaveError(string text)
        {
            lock (gate)
            {
                File.AppendAllText(errorlog, string.Format("{0:s} {1}{2}", DateTime.Now, text, Environment.NewLine));
            }
        }

        // Held: "-1" (until released) or a time still to come; "0", "", "CLEAR" or a past time are not.
        private static bool IsHeld(string hold)
        {
            DateTime at;
            return hold == "-1" || (DateTime.TryParse(hold, CultureInfo.InvariantCulture, DateTimeStyles.None, out at) && at > DateTime.Now);
        }

        private Job TableJob(int tableId)
        {
            return jobs.Values.FirstOrDefault(j => tableId != 0 && j.TableID == tableId);
        }

        private static Job NewJob()
        {
            return new Job { JobID = string.Empty, TableName = string.Empty, ClientID = 0 };
        }

        private string NewKey()
        {
            lastKey++;
            return lastKey.ToString();
        }

        private static byte[] Bytes<T>(T value)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.Serialize(ms, value);
                return ms.ToArray();
            }
        }
    }

    // The server: the tablet service of the data file, opened at http://HOST:9098/Tablet.
    public static class Server
    {
        private static ServiceHost servicehost;

        // restaurant.json beside this assembly (its original place when shadow-copied)
        public static string DefaultDataFile
        {
            get
            {
                string exe = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                return Path.Combine(Path.GetDirectoryName(exe), "restaurant.json");
            }
        }

        public static string Start(string host, string dataFile)
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;

            string address = string.Format("http://{0}:9098/Tablet", host);
            servicehost = new ServiceHost(new TabletService(dataFile));
            servicehost.AddServiceEndpoint(typeof(ICoreTabletService), binding, address);
            servicehost.Open();
            return address;
        }
    }
}
