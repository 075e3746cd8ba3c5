/*
 * Prints a do-not-shut-down notice, then stays open until input arrives.
 */
using System;

namespace TalleZa.MediaCenter.Lifextender.IsBusy
{
    public class Program
    {
        static void Main(string[] args)
        {
            Console.Write("Lifextender is busy doing stuff. Please be nice and don't shut it down.");
            // Blocks until the console delivers input, keeping the process running.
            Console.Read();
        }
    }
}
