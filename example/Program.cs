/*
 * Starts the game in the console host: scene 0, then one command a line from the file named as the
 * argument or from standard input, until quit or the game exits. Each command is echoed after "> ".
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.Open(Host.Setting("PLAYERPREFS_FILE", "playerprefs.txt"));
        string seed = Host.Setting("RANDOM_SEED", "");
        if (seed != "") UnityEngine.Random.InitState(int.Parse(seed));
        Host.Setup();
        Engine.Load("0");
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Host.Execute(line)) break;
        }
        PlayerPrefs.Save();
    }
}
