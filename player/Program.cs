// The start: boots the game as Unity would (scene 0, then whatever the game loads), runs the frame loop and
// applies the typed commands read from standard input, one a line, until `quit`, the game quits or input ends.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    internal static class Frames
    {
        internal static int ForSeconds(float seconds) => Mathf.Max(1, Mathf.CeilToInt(seconds / Engine.FrameStep - 0.001f));

        internal static void Run(int frames)
        {
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
        }
    }

    public static class Program
    {
        // The build's settings: its version and the scenes by build index.
        internal const string Version = "1.0.0";

        internal static void Boot()
        {
            Application.version = Version;
            Content.Load();
            Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.EndOfFrame();
            Frames.Run(1);
        }

        public static int Main(string[] args)
        {
            Boot();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Commands.Execute(line)) break;
            }
            return 0;
        }
    }
}
