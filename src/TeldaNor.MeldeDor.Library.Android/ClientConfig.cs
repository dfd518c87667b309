/*
 * Returns the int stored under "clientid" in the current AppDomain's data; the unboxing cast
 * throws if nothing was stored there.
 */
using System;
using System.Security.Cryptography;

namespace TeldaNor.MeldeDor.Library.Android
{
    public class ClientConfig
    {
        public static int GetClientID()
        {            
            return (int)AppDomain.CurrentDomain.GetData("clientid");           
        }      
    }
}
