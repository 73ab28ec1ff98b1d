// The device stand-in's start: boots, launches the app and reads the commands from standard input.
using System;

namespace Fenrito.TV.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var device = new TVDevice())
            {
                device.Boot();

                string line;
                while ((line = Console.ReadLine()) != null && device.Execute(line))
                {
                }
            }
        }
    }
}
