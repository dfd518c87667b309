// A stand-in for the restaurant's MeldeDor POS server (which can't be had), for the SmileTablet app:
// MeldeDorServer.exe [HOST] [DATAFILE] serves http://HOST:9098/Tablet until it is stopped.
using System;
using System.Threading;

namespace MeldeDorServer
{
    class Program
    {
        static void Main(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "127.0.0.1";
            string dataFile = args.Length > 1 ? args[1] : Server.DefaultDataFile;

            Console.WriteLine("MeldeDor POS server stand-in listening on {0} ({1})", Server.Start(host, dataFile), dataFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
