/*
 * Names the app-domain data slots that screens use to share state through
 * AppDomain.CurrentDomain.GetData. Readers cast the stored values: MENU as a FoodMenu, FOOD and
 * CHOICEOPTION as int, and TICKET as a string. A slot must therefore hold that type before it is
 * read.
 */
namespace TeldaNor.MeldeDor.Tablet
{
    public class Current
    {
        public static string VERSION = "version";
        public static string ID = "deviceid";
        public static string SERVERIP = "serverip";
        public static string CLIENT = "clientid";
        
        public static string STATE = "currentstate";
        public static string JOB = "currentjob";
        public static string TICKET = "currentticketid";
        public static string TICKETINDEX = "currentticketindex";
        public static string MENU = "foodmenu";
        public static string FOODSET = "currentfoodsetid";
        public static string FOOD = "currentfoodid";
        public static string FLOOR = "currentfloorid";
        public static string ORDERTYPE = "currentordertype";
        public static string CHOICEOPTION = "currentcoptid";
        public static string ORDER = "currentorderid";
        public static string EMPLOYEE = "currentemployee";
        public static string USERCLOCK = "userclockid";
        public static string TABLESTATUS = "tablestatus";


    }
}
