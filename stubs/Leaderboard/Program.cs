/*
 * Starts the replacement leaderboard server. Settings from the environment: LEADERBOARD_PORT
 * (5180), LEADERBOARD_PRIVATE_CODE (private-code) and LEADERBOARD_PUBLIC_CODE (public-code).
 */
using System;
using System.Threading;

namespace Leaderboard
{
    public static class Program
    {
        public static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static void Main()
        {
            int port = int.Parse(Setting("LEADERBOARD_PORT", "5180"));
            LeaderboardServer server = new LeaderboardServer(port, Setting("LEADERBOARD_PRIVATE_CODE", "private-code"), Setting("LEADERBOARD_PUBLIC_CODE", "public-code"));
            server.Start();
            Console.WriteLine("Leaderboard listening on http://localhost:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
