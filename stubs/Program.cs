// Stand-in for the Unity player's launch: loads scene 0, then runs the typed commands from standard input
// (one a line: call, set, drag, pinch, key, pause, wait, print, quit; see README.md). End of input quits.
using System;

static class Program
{
    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        UnityHost.Reset();
        UnityHost.LoadScene(0);
        string line;
        while (!UnityHost.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(UnityHost.Command(line));
    }
}
