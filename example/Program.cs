// The program's entry: boots the host at the splash scene and runs the commands read from standard input.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data");
        string dir = i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable("CRANE_DATA");
        if (string.IsNullOrEmpty(dir))
            dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CraneGame");
        Host.Boot(dir);
        string line;
        while ((line = Console.ReadLine()) != null && Host.Execute(line, Console.Out))
        {
        }
    }
}
