// Stand-in for Xamarin.Insights (crash and usage reporting), which no registry serves: each call is
// printed as an "INSIGHTS ..." line instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Xamarin
{
    public static class Insights
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(string apiKey, Context appContext)
        {
            IsInitialized = true;
            Console.WriteLine("INSIGHTS initialize");
        }

        public static void Track(string trackIdentifier, IDictionary<string, string> table = null)
        {
            var values = table == null ? "" : " " + string.Join(", ", table.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("INSIGHTS track " + trackIdentifier + values);
        }

        public static void Report(Exception exception)
        {
            Console.WriteLine("INSIGHTS report " + exception.GetType().Name + ": " + exception.Message);
        }
    }
}
