// The start: builds the title scene and runs frames, then reads one command a line from standard input
// (call Class.Method [args], tap TOGGLE, type FIELD TEXT, touch Class, wait SECONDS, scene NAME, show, quit).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EngineLoop.LoadScene("LoadingFirst");
        EngineLoop.Run(1f);
        Console.WriteLine("Ready. Commands: call Class.Method [args] | tap TOGGLE | type FIELD TEXT | touch Class | wait SECONDS | scene NAME | show | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.WriteLine(Commands.Run(line));
        }
        EngineLoop.SendToAll("OnApplicationQuit", null);
    }
}
