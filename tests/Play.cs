using System;
using System.IO;
using System.Linq;
using QuickGolf.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickGolf.Tests
{
    /// <summary>
    /// A new scene driven by the example's commands, with what it prints kept.
    /// </summary>
    public class Play
    {
        private readonly StringWriter printed = new StringWriter();
        private readonly Commands commands;

        public Play(Action<GolfScene> beforeStart = null)
        {
            Console.SetOut(printed);
            Scene = GolfScene.Build();
            beforeStart?.Invoke(Scene);
            commands = new Commands(Scene, printed);
            Scene.Frame();
        }

        /// <summary>
        /// A scene whose player has these counts already, with wind only at that frequency.
        /// </summary>
        public static Play Played(bool isTutorialPassed = true, float windFreq = 0f, int gameOvers = 0, bool isRateUs = false)
        {
            return new Play(scene =>
            {
                PrefsCenter.IsTutorialPassed = isTutorialPassed;
                PrefsCenter.GameOversCount = gameOvers;
                PrefsCenter.IsRateUs = isRateUs;
                Fields.Set(Setting<WindSpeedGenerator.Settings>(scene.GameSettings, "windSpeed"), "windFreq", windFreq);
            });
        }

        public GolfScene Scene { get; private set; }

        public string Printed { get { return printed.ToString(); } }

        public T Get<T>() { return Scene.Resolve<T>(); }

        public MenuStates Menu { get { return Get<MenuHandler>().State; } }

        public Play Do(params string[] lines)
        {
            foreach (string line in lines.SelectMany(l => l.Split('\n')))
            {
                commands.Run(line);
            }
            return this;
        }

        /// <summary>
        /// An object under the Canvas, active or not, by name or by a path such as "panel/txt".
        /// </summary>
        public GameObject Ui(string path)
        {
            Transform found = Scene.Canvas;
            foreach (string name in path.Split('/'))
            {
                found = GolfScene.Find(found, name);
            }
            return found.gameObject;
        }

        public static T Setting<T>(object installer, string name) { return Fields.Get<T>(installer, name); }
    }
}
