// Starts the game as Unity would, at scene 0, with DATA_FOLDER as persistentDataPath, then reads
// one command a line from standard input until quit or the end of input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "data");
        string line;
        while (Host.running && (line = Console.ReadLine()) != null)
        {
            Host.Command(line);
        }
        Host.Quit();
    }
}
