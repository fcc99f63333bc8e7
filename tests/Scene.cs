using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine, the network and Steam are one process's state: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens one of the example's scenes and types commands into it; returns what they logged.</summary>
static class Scene
{
    public static string Open(string start, params string[] commands)
    {
        string[] words = start.Split(' ');
        Example.Open(words[0], words.Length > 1 ? words[1] : "host");
        return Run(new[] { "frame", "frame", "frame", "frame" }.Concat(commands).ToArray());
    }

    public static string Run(params string[] commands)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { foreach (var command in commands) Example.Run(command); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Text(string name) => Find<TMPro.TMP_Text>(name).text;
}
