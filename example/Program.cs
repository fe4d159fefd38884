// The start: does the host's part of Unity's player. It loads the main menu, then reads commands
// from standard input, one a line, each running frames; see README.md for the commands.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The scene hook is installed before the first load so that loading scene 0 builds the
            // menu's objects; loading first would leave that scene empty.
            Scenes.Hook();
            Host.LoadScene(0);
            Host.Frame();
            string line;
            // Reading stops at the end of input, or as soon as Host.Quit turns true even if lines
            // remain.
            while (!Host.Quit && (line = Console.ReadLine()) != null)
            {
                // Runs of spaces give no empty words. A blank line, or one whose first word starts
                // with #, is skipped without running a frame.
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                // Only bad numbers, unknown key names or objects, unknown commands and missing
                // words are caught. The line is then echoed after "? " and reading goes on. Any
                // other exception propagates out of Main.
                try { Run(words); }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("? " + line);
                }
            }
        }

        /// <summary>
        /// Gives the optional count at index at, or 1 when the line stops before it: "wait" runs 1
        /// frame, "wait 30" runs 30.
        /// </summary>
        static int Count(string[] words, int at) => words.Length > at ? int.Parse(words[at]) : 1;

        static void Run(string[] words)
        {
            switch (words[0])
            {
                case "hold":
                    // Key names match KeyCode members regardless of case. "hold space 5" presses
                    // the key and runs 5 frames with it down. It then releases it without a
                    // further frame, so only the next command's frames see the release.
                    var key = Enum.Parse<KeyCode>(words[1], true);
                    Host.Press(key);
                    Host.Frame(Count(words, 2));
                    Host.Release(key);
                    break;
                case "mouse":
                    // "mouse 2 -1 10" applies the movement (2, -1) once before each of 10 frames.
                    for (int i = Count(words, 3); i > 0; i--)
                    {
                        Host.MoveMouse(float.Parse(words[1]), float.Parse(words[2]));
                        Host.Frame();
                    }
                    break;
                case "point":
                    // Unlike the other input commands, point runs no frame, so the new position is
                    // first seen by the next command's frames.
                    Host.PointMouse(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "call":
                    // A fourth word becomes the single int argument; without it the method is
                    // invoked with no arguments.
                    Call(words[1], words[2], words.Length > 3 ? int.Parse(words[3]) : (int?)null);
                    // The frame after a call or set lets the scene react before the next command
                    // is read.
                    Host.Frame();
                    break;
                case "set":
                    Set(words[1], words[2]);
                    Host.Frame();
                    break;
                case "show":
                    // show and state only print and run no frame.
                    Show(words[1]);
                    break;
                case "wait":
                    Host.Frame(Count(words, 1));
                    break;
                case "state":
                    State();
                    break;
                default:
                    // Thrown so that Main's filter catches it and echoes the line.
                    throw new ArgumentException(words[0]);
            }
        }

        /// <summary>Calls a public method on an active object, as a UI button's OnClick does.</summary>
        static void Call(string objectName, string method, int? argument)
        {
            var target = GameObject.Find(objectName);
            // Picks the first MonoBehaviour on the object whose type has a public method of that
            // name. A missing object leaves target null, so component is null too and the name is
            // reported.
            var component = target?.GetComponents(typeof(MonoBehaviour))
                .FirstOrDefault(c => c.GetType().GetMethod(method) != null);
            if (component == null) throw new ArgumentException(objectName);
            // The argument array must fit the method: a method taking one int needs a fourth word,
            // and one taking none must be called without it.
            component.GetType().GetMethod(method).Invoke(component, argument == null ? null : new object[] { argument.Value });
        }

        /// <summary>Sets a toggle or a slider on an active object, as clicking or dragging it does.</summary>
        static void Set(string objectName, string value)
        {
            var target = GameObject.Find(objectName);
            // A Toggle is tried before a Slider, so an object with both is always set as a toggle.
            // bool.Parse accepts "true" and "false" in any case.
            if (target?.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
            else if (target?.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value);
            else throw new ArgumentException(objectName);
        }

        /// <summary>Tells whether an object shows and the value of each UI control on it.</summary>
        static void Show(string objectName)
        {
            var target = Host.Find(objectName) ?? throw new ArgumentException(objectName);
            // activeInHierarchy also counts a hidden parent, so an object switched on under a
            // hidden parent is reported as hidden. The position printed is the world position.
            var line = objectName + (target.activeInHierarchy ? " shows" : " is hidden") + " at " + target.transform.position;
            // Only MonoBehaviour components are examined, and each known control type adds its own
            // part, so one object may report several values.
            foreach (var c in target.GetComponents(typeof(MonoBehaviour)))
            {
                if (c is Button button) line += ", interactable " + button.interactable;
                if (c is Toggle toggle) line += ", isOn " + toggle.isOn;
                if (c is Slider slider) line += ", value " + slider.value;
                if (c is TextMeshProUGUI text) line += ", text " + text.text;
                if (c is Image image) line += $", colour ({image.color.r}, {image.color.g}, {image.color.b}, {image.color.a})";
            }
            Console.WriteLine(line);
        }

        static void State()
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Time.timeScale + ", cursor " + Cursor.lockState
                + ", full screen " + Screen.fullScreen + ", quality level " + QualitySettings.GetQualityLevel());
            // The player line is skipped when no Player-tagged object is found, as in the menu.
            // When one is found, it is assumed to carry GunLogic and Player, as Scenes.Player
            // builds it.
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                var gun = player.GetComponent<GunLogic>();
                Console.WriteLine("player at " + player.transform.position + ", health " + gun.health + ", gun " + player.GetComponent<Player>().GunID + ", ammo " + gun.ammo);
            }
            Console.WriteLine("enemies left " + GameObject.FindGameObjectsWithTag("Enemy").Length + ", explosives " + GameObject.FindGameObjectsWithTag("Explosive").Length + ", blocks and walls " + GameObject.FindGameObjectsWithTag("Deletable").Length);
            // These keys are read as ints, and Health and Sensitivity as floats. PlayerPrefs gives
            // 0 for a key never set.
            Console.WriteLine("prefs " + string.Join(", ", new[] { "SavedLevel", "SavedChapter", "Gamemode", "Weapon", "Music", "Yaxis", "Graphics", "Cheat1", "Cheat2", "Cheat3", "Cheat4" }
                .Select(k => k + " " + PlayerPrefs.GetInt(k))) + ", Health " + PlayerPrefs.GetFloat("Health") + ", Sensitivity " + PlayerPrefs.GetFloat("Sensitivity"));
        }
    }
}
