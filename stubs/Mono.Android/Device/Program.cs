// The device program's command line: mono Device.exe [--data DIR] [--ip ADDRESS] [ACTIVITY]
// starts the app (its launcher activity, or ACTIVITY as `am start` does: MainActivity, .MainActivity or
// com.meldedor.tablet/.MainActivity) with its data folder in DIR
// (default ./data) and the WiFi address ADDRESS (default 127.0.0.1), then reads
// commands from standard input and prints each screen followed by an empty line (format: Device.cs).
using System;

namespace SmileTablet.Device
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = "data", ip = null, activity = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else if (args[i] == "--ip" && i + 1 < args.Length)
                {
                    ip = args[++i];
                }
                else if (args[i].StartsWith("-"))
                {
                    Console.Error.WriteLine("usage: Device.exe [--data DIR] [--ip ADDRESS] [ACTIVITY]");
                    return 2;
                }
                else
                {
                    activity = args[i];
                }
            }
            using (var device = new Device())
            {
                Console.WriteLine(device.Start(data, activity, ip));
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    Console.WriteLine(device.Run(line));
                }
            }
            return 0;
        }
    }
}
