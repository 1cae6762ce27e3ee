/*
 * Shows a menu of four Windows image-repair commands plus a close option, then reads one line per
 * choice in a loop. Each valid choice opens its own cmd window for that command while the menu
 * returns for the next choice. The loop ends on option 5, on end of input, or on any exception,
 * and the exit code is 0 in each case.
 */
using System;
using System.Diagnostics;

namespace DISM_And_SFC
{
    class Program
    {
        static void Main(string[] args)
        {
            // Starts empty so the loop runs on its first pass; choices match only as exact
            // strings, so " 1" just reprints the menu.
            string option = "";

            Console.Title = "DISM/sfc";
            Console.WriteLine("DISM/sfc");
            Console.WriteLine("");
            Console.WriteLine("1. Run: \"DISM /Online /Cleanup-Image /CheckHealth\"");
            Console.WriteLine("2. Run: \"DISM /Online /Cleanup-Image /ScanHealth\"");
            Console.WriteLine("3. Run: \"DISM /Online /Cleanup-Image /RestoreHealth\"");
            Console.WriteLine("4. Run: \"sfc /scannow\"");
            Console.WriteLine("5. Close");
            Console.WriteLine();
            Console.Write("Please select an option: ");

            // Menu
            try
            {
                while (option != "5")
                {
                    option = Console.ReadLine();
                    // ReadLine gives null once input ends, such as redirected stdin running out,
                    // so the loop stops instead of spinning.
                    if (option == null)
                    {
                        break;
                    }
                    // Reprinted before dispatch, so every input, unknown ones included, gets a
                    // fresh prompt.
                    Console.WriteLine("");
                    Console.WriteLine("1. Run: \"DISM /Online /Cleanup-Image /CheckHealth\"");
                    Console.WriteLine("2. Run: \"DISM /Online /Cleanup-Image /ScanHealth\"");
                    Console.WriteLine("3. Run: \"DISM /Online /Cleanup-Image /RestoreHealth\"");
                    Console.WriteLine("4. Run: \"sfc /scannow\"");
                    Console.WriteLine("5. Close");
                    Console.WriteLine();
                    Console.Write("Please select an option: ");

                    if (option == "1")
                    {
                        // /K keeps the window open after the command ends; Process.Start does not
                        // wait, so several windows can run at once.
                        Process.Start("cmd", "/K DISM /Online /Cleanup-Image /CheckHealth");
                    }
                    else if (option == "2")
                    {
                        Process.Start("cmd", "/K DISM /Online /Cleanup-Image /ScanHealth");
                    }
                    else if (option == "3")
                    {
                        Process.Start("cmd", "/K DISM /Online /Cleanup-Image /RestoreHealth");
                    }
                    else if (option == "4")
                    {
                        Process.Start("cmd", "/K sfc /scannow");
                    }
                    else if (option == "5")
                    {
                        System.Environment.Exit(0);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as cmd failing to start, ends the program silently.
                System.Environment.Exit(0);
            }
        }
    }
}
