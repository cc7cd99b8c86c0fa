// The host's part of the program: what Unity itself would do around the game (see README).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("host: stand-in engine not yet started");
        return 0;
    }
}
