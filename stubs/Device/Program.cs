// Stand-in only (no Android counterpart): the console start of the app, as a phone would start it.
//   dotnet run --project stubs/Device -- --device DIR
// then one command a line on standard input (see Device.cs); "quit" ends.
using System;

namespace DeviceProgram
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "--device");
            if (index < 0 || index + 1 >= args.Length)
            {
                Console.Error.WriteLine("usage: Device --device DIR");
                return 2;
            }

            var device = new Device(Console.Out);
            device.Start(args[index + 1]);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.Write(device.Execute(line));
            }
            device.Stop();
            return 0;
        }
    }
}
