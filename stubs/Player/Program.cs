// The program's start: starts the server stand-in on loopback (ports from Data/LoginConfig.xml), builds the first level and runs
// frames in real time, reading the player's commands from standard input (a path's part "Name#2" is the second of that name):
//   tree [path] | click <path> | drag <path> <path|dx,dy> | key <KeyCode> | type <path> <text> | swipe <x,y> <x,y> ... | wait <seconds> | quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = args.Length > 1 && args[0] == "--data" ? args[1] : Path.Combine(AppContext.BaseDirectory, "PlayerData");
            Directory.CreateDirectory(data);
            EnginePaths.PersistentDataPath = data;

            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            Server.StandInServer server = Server.StandInServer.Start();
            Console.WriteLine("server stand-in: login port " + server.Login.Port + ", game port " + server.Game.Port + ", notice port " + server.Notice.Port);
            PlayerHost.Start();
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            while (!EngineHost.QuitRequested)
            {
                string command;
                if (commands.TryTake(out command))
                {
                    // Unlike Unity's player, whose frames go on by themselves, no frame runs while
                    // a command is handled, and resetting last keeps the time the command took out
                    // of the next step.
                    if (!Run(command.Trim())) break;
                    last = clock.Elapsed.TotalSeconds;
                    continue;
                }
                if (commands.IsCompleted) break;
                double now = clock.Elapsed.TotalSeconds;
                if (now - last >= PlayerHost.FrameTime)
                {
                    // Each step is capped at 0.1 seconds here, where Unity's default cap
                    // (Time.maximumDeltaTime) is a third of a second.
                    EngineHost.Step((float)Math.Min(now - last, 0.1));
                    last = now;
                }
                else Thread.Sleep(5);
            }
            return 0;
        }

        /// <summary>A screen point written "x,y".</summary>
        static Vector2 Point(string text)
        {
            string[] xy = text.Split(',');
            return new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture));
        }

        static bool Run(string command)
        {
            if (command.Length == 0) return true;
            string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "tree": Console.Write(PlayerHost.Tree(parts.Length > 1 ? command.Substring(5).Trim() : null)); break;
                case "click": if (parts.Length > 1) PlayerHost.Click(command.Substring(6).Trim()); break;
                case "drag":
                    if (parts.Length < 3) break;
                    if (System.Text.RegularExpressions.Regex.IsMatch(parts[2], "^-?[0-9.]+,-?[0-9.]+$")) PlayerHost.Drag(parts[1], Point(parts[2]));
                    else PlayerHost.Drag(parts[1], parts[2]);
                    break;
                case "key":
                    KeyCode key;
                    if (parts.Length > 1 && Enum.TryParse(parts[1], true, out key)) PlayerHost.Key(key);
                    else Console.WriteLine("no key " + (parts.Length > 1 ? parts[1] : string.Empty));
                    break;
                case "type": if (parts.Length > 1) PlayerHost.Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty); break;
                case "swipe": if (parts.Length > 1) PlayerHost.Swipe(Array.ConvertAll(command.Substring(5).Split(' ', StringSplitOptions.RemoveEmptyEntries), Point)); break;
                case "wait": PlayerHost.Wait(parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f); break;
                case "quit": return false;
                default: Console.WriteLine("commands: tree [path] | click <path> | drag <path> <path|dx,dy> | key <KeyCode> | type <path> <text> | swipe <x,y> <x,y> ... | wait <seconds> | quit"); break;
            }
            Console.Out.Flush();
            return true;
        }
    }
}
