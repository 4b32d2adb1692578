using System;
using System.IO;
using System.Text;

/// <summary>
/// Starts the game: reads one command a line from standard input and prints what the game shows
/// and logs, until `quit`, the end of input, or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        if (string.IsNullOrEmpty(dataDir))
        {
            dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".windiscoming");
        }
        Directory.CreateDirectory(dataDir);
        GameHost host = new GameHost(dataDir, Console.WriteLine);
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null)
        {
            host.Run(line);
        }
    }
}
