using System;

namespace TeldaNor.MeldeDor.Library.Android
{
    class Key
    {
        public static string GetCurrentSettlementID()
        {
            return string.Empty;            
        }        
        
        public static string GetKeyID(string keytype, bool usesettlement)
        {

            int y = 0;
            try
            {
                y = (int)AppDomain.CurrentDomain.GetData("keyid");
                
            }
            catch
            {
            }

            y++;
            AppDomain.CurrentDomain.SetData("keyid",y );

            return y.ToString();
        }
    }
}
