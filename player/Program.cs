// The start of the player: `dotnet run --project player` loads the splash and the game, then reads
// commands from standard input, one a line, until `quit` or the end of the input (which quits the
// same way). See Commands for the commands and GameScene for the scenes.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        GameScene.Start();
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (!Commands.Execute(line))
                return 0;
        }
        Commands.Execute("quit");
        return 0;
    }
}
