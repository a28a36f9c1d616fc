using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf.Example
{
    /// <summary>
    /// Runs the host's commands, one a line: frames, input, the physics messages to the ball and
    /// button presses, and prints the scene after each.
    /// </summary>
    public class Commands
    {
        private readonly GolfScene scene;
        private readonly TextWriter output;

        public Commands(GolfScene scene, TextWriter output)
        {
            this.scene = scene;
            this.output = output;
        }

        /// <summary>
        /// Returns false when the command asks to quit.
        /// </summary>
        public bool Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = string.Join(" ", words.Skip(1));
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "wait":
                    for (float left = Number(words[1]); left > 0.0001f; left -= GolfScene.FrameTime)
                    {
                        scene.Frame();
                    }
                    break;
                case "frames":
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        scene.Frame();
                    }
                    break;
                case "down":
                case "up":
                    Input.SetMouseButton(0, words[0] == "down");
                    scene.Frame();
                    break;
                case "click":
                    Input.SetMouseButton(0, true);
                    scene.Frame();
                    Input.SetMouseButton(0, false);
                    scene.Frame();
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    break;
                case "key":
                    Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    scene.Frame();
                    break;
                case "trigger":
                    scene.Ball.SendMessage("OnTriggerEnter2D", Collider(rest));
                    scene.Frame();
                    break;
                case "hit":
                    scene.Ball.SendMessage("OnCollisionEnter2D", new Collision2D(Collider(rest)));
                    scene.Frame();
                    break;
                case "leave":
                    scene.Ball.SendMessage("OnCollisionExit2D", new Collision2D(Collider(rest)));
                    scene.Frame();
                    break;
                case "ball":
                    scene.Ball.transform.position = new Vector3(Number(words[1]), Number(words[2]), scene.Ball.transform.position.z);
                    scene.Frame();
                    break;
                case "press":
                    Press(string.Join(" ", words.Skip(1).Take(words.Length - 2)), words[words.Length - 1]);
                    scene.Frame();
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    return true;
            }
            output.WriteLine(Status());
            return true;
        }

        /// <summary>
        /// One line of game state, then every active object under the Canvas with its text.
        /// </summary>
        public string Status()
        {
            MenuHandler menu = scene.Resolve<MenuHandler>();
            Ball ball = scene.Resolve<Ball>();
            string status = string.Format("[{0}] level {1} best {2} coins {3} sound {4} theme {5} wind {6} ball {7} at {8} velocity {9}{10}",
                menu.State, scene.Resolve<GameController>().LevelScore, PrefsCenter.LvlBestScore, PrefsCenter.CoinsCount,
                PrefsCenter.IsSoundOn ? "on" : "off", PrefsCenter.CurrentTheme, scene.Resolve<WindSpeedGenerator>().CurrWindSpeed,
                scene.Ball.activeSelf ? "shown" : "hidden", ball.Position, ball.RigidBall.velocity, OnBackEvent.isPause ? " paused" : "");
            return status + Canvas(scene.Canvas, "  ");
        }

        private string Canvas(Transform parent, string indent)
        {
            string lines = "";
            foreach (Transform child in parent)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                Text text = child.GetComponent<Text>();
                Image image = child.GetComponent<Image>();
                lines += Environment.NewLine + indent + child.name + (text != null ? ": \"" + text.text + "\"" : "")
                    + (image != null && image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
                lines += Canvas(child, indent + "  ");
            }
            return lines;
        }

        /// <summary>
        /// Of the active colliders with that name, the one nearest the ball.
        /// </summary>
        private Collider2D Collider(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(c => c.name == name)
                .OrderBy(c => Vector3.Distance(c.transform.position, scene.Ball.transform.position)).First();
        }

        private void Press(string objName, string method)
        {
            GameObject obj = GameObject.Find(objName);
            MethodInfo found = null;
            foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
            {
                found = behaviour.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
                if (found != null)
                {
                    found.Invoke(behaviour, null);
                    return;
                }
            }
            output.WriteLine("no " + method + " on " + objName);
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
