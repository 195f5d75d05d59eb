using System;

namespace Example
{
    /// <summary>
    /// Starts the game in the Opening scene and reads the player's commands, one a line, until
    /// "quit" or the end of input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            GameHost.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string output = GameHost.Run(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
        }
    }
}
