// The start: registers the three scenes, loads scene 0 and reads one command a line.
using System;
using StandIn;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            Engine.LoadScene(0);
            Engine.Frame();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Commands.Execute(line)) break;
            }
        }
    }
}
