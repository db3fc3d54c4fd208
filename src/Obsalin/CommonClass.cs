using System;
using System.Threading.Tasks;

namespace Obsalin
{
    public static class CommonClass
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// The site's base address, without a trailing slash: MUABAN_URL when it is set.
        /// </summary>
        public static string SiteUrl { get; set; } = Environment.GetEnvironmentVariable("MUABAN_URL") ?? "https://muaban.net";

        /// <summary>
        /// Waits a random whole number of seconds from min to max, both included.
        /// </summary>
        public static Task WaitRandomSeconds(int min, int max)
        {
            lock (Random)
            {
                return Task.Delay(TimeSpan.FromSeconds(Random.Next(min, max + 1)));
            }
        }
    }
}
