/*
 * Starts the program named by the first argument, passing any remaining arguments joined by single
 * spaces; with no arguments it writes an error instead.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace RunAs64BitStarter
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            if (!args.Any())
            {
                Console.Error.WriteLine("Arguments to call missing!");
            }
            else if (args.Length > 1)
            {
                // For example, args "app.exe", "-a", "b" start app.exe with the argument string
                // "-a b".
                Process.Start(args[0], string.Join(" ", args.Skip(1)));
            }
            else
            {
                Process.Start(args[0]);
            }
        }
    }
}
