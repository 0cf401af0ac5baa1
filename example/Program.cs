using System;
using StandIn;

/// <summary>
/// Plays Unity's part: loads the scenes, runs the frames and passes on the player's typed commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Echo = true;
        Scenes.Register();
        Host.LoadScene("SplashScene");

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }

            Console.WriteLine("> " + line.Trim());
            string result;
            try
            {
                result = Commands.Execute(line);
            }
            catch (Exception e)
            {
                // As Unity logs a script's exception and plays on.
                result = e.ToString();
            }
            if (result.Length != 0)
            {
                Console.WriteLine(result);
            }
        }
    }
}
