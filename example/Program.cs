using System;
using System.Globalization;
using UnityEngine;

namespace QuickGolf.Example
{
    public static class Program
    {
        public static void Main()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            GolfScene scene = GolfScene.Build();
            Commands commands = new Commands(scene, Console.Out);
            scene.Frame();
            Console.WriteLine(commands.Status());
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!commands.Run(line))
                {
                    break;
                }
            }
        }
    }
}
