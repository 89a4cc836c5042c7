using System;
using System.Threading;

namespace LanraTix.Enlight.Example
{
   /// <summary>
   /// Uses EnlightController against the running program: its version, the data archive's sensor
   /// names, then 10 s of streamed events. Optional arguments: port, then address.
   /// </summary>
   internal static class Program
   {
      private static void Main(string[] args)
      {
         int port = (args.Length > 0) ? int.Parse(args[0]) : EnlightController.DefaultPort;
         var address = (args.Length > 1) ? System.Net.IPAddress.Parse(args[1]) : EnlightController.DefaultIPAddress;
         var controller = new EnlightController(address, port, EnlightController.DefaultTimeoutInSeconds);

         Console.WriteLine("ENLIGHT version: {0}", controller.GetVersion());
         Console.WriteLine("Data archive sensors: {0}", String.Join(", ", controller.GetDataArchiveNames()));

         EnlightDataStream stream = controller.DataStream;
         stream.EventDataEnabled = true;
         stream.Start();
         for (int second = 1; second <= 10; second++)
         {
            Thread.Sleep(1000);
            foreach (EnlightEvent enlightEvent in stream.GetStreamingEventData())
            {
               Console.WriteLine("{0}: {1} {2} {3} {4}", second, enlightEvent.DateAndTimeLogged, enlightEvent.EventSeverity, enlightEvent.EventType, enlightEvent.Description);
            }
         }
         stream.Stop(5);
      }
   }
}
