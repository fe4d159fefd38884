// The start: does the host's part of Unity's player. It loads the main menu, then reads commands
// from standard input, one a line, each running frames; see README.md for the commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Scenes.Hook();
            Host.LoadScene(0);
            Host.Frame();
            string line;
            while (!Host.Quit && (line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                try { Run(words); }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("? " + line);
                }
            }
        }

        static int Count(string[] words, int at) => words.Length > at ? int.Parse(words[at]) : 1;

        static void Run(string[] words)
        {
            switch (words[0])
            {
                case "hold":
                    var key = Enum.Parse<KeyCode>(words[1], true);
                    Host.Press(key);
                    Host.Frame(Count(words, 2));
                    Host.Release(key);
                    break;
                case "mouse":
                    for (int i = Count(words, 3); i > 0; i--)
                    {
                        Host.MoveMouse(float.Parse(words[1]), float.Parse(words[2]));
                        Host.Frame();
                    }
                    break;
                case "point":
                    Host.PointMouse(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "call":
                    Call(words[1], words[2], words.Length > 3 ? int.Parse(words[3]) : (int?)null);
                    Host.Frame();
                    break;
                case "wait":
                    Host.Frame(Count(words, 1));
                    break;
                case "state":
                    State();
                    break;
                default:
                    throw new ArgumentException(words[0]);
            }
        }

        /// <summary>Calls a public method on an active object, as a UI button's OnClick does.</summary>
        static void Call(string objectName, string method, int? argument)
        {
            var target = GameObject.Find(objectName);
            var component = target?.GetComponents(typeof(MonoBehaviour))
                .FirstOrDefault(c => c.GetType().GetMethod(method) != null);
            if (component == null) throw new ArgumentException(objectName);
            component.GetType().GetMethod(method).Invoke(component, argument == null ? null : new object[] { argument.Value });
        }

        static void State()
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Time.timeScale + ", cursor " + Cursor.lockState);
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                var gun = player.GetComponent<GunLogic>();
                Console.WriteLine("player at " + player.transform.position + ", health " + gun.health + ", gun " + player.GetComponent<Player>().GunID + ", ammo " + gun.ammo);
            }
            Console.WriteLine("enemies left " + GameObject.FindGameObjectsWithTag("Enemy").Length + ", explosives " + GameObject.FindGameObjectsWithTag("Explosive").Length + ", blocks and walls " + GameObject.FindGameObjectsWithTag("Deletable").Length);
            Console.WriteLine("prefs " + string.Join(", ", new[] { "SavedLevel", "SavedChapter", "Gamemode", "Weapon", "Music", "Yaxis", "Graphics", "Cheat1", "Cheat2", "Cheat3", "Cheat4" }
                .Select(k => k + " " + PlayerPrefs.GetInt(k))) + ", Health " + PlayerPrefs.GetFloat("Health") + ", Sensitivity " + PlayerPrefs.GetFloat("Sensitivity"));
        }
    }
}
