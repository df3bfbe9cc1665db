// Stand-in for the Caller application that the deployment server hands out (a host program, not part of
// this project): a console program that prints the arguments it was started with.
using System;

static class Caller
{
    static void Main(string[] args)
    {
        Console.WriteLine("Caller started with: " + string.Join(" ", args));
    }
}
