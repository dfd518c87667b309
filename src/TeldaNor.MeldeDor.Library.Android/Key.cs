/*
 * Hands out key IDs from a counter kept in AppDomain data under "keyid": each GetKeyID call
 * increments it, stores it back and returns the new value as a string.
 */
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

            int keyid = 0;
            // An unset slot makes the unboxing cast throw; the empty catch then leaves keyid at 0,
            // so the first call returns "1".
            try
            {
                keyid = (int)AppDomain.CurrentDomain.GetData("keyid");
                
            }
            catch
            {
            }

            keyid++;
            AppDomain.CurrentDomain.SetData("keyid",keyid );

            return keyid.ToString();
        }
    }
}
