/*
 * Shows a console menu that runs chkdsk on the system drive with one of four switch sets, each in
 * a new cmd window. The loop reads a choice, prints the menu again, then launches the matching
 * command. Entering 5, reaching end of input, or any exception ends the program with exit code 0.
 */
using System;
using System.Diagnostics;

namespace CheckDisk
{
    class Program
    {
        static void Main(string[] args)
        {
            // Starting empty, rather than "5", lets the loop run its first pass.
            string option = "";
            Console.Title = "CHKDSK";
            Console.WriteLine("CHKDSK");
            Console.WriteLine("");
            Console.WriteLine("1. Run: \"chkdsk %SystemDrive%\"");
            Console.WriteLine("2. Run: \"chkdsk %SystemDrive% /scan\" [Use with NTFS only. Doesn't require a reboot.]");
            Console.WriteLine("3. Run: \"chkdsk %SystemDrive% /f\"");
            Console.WriteLine("4. Run: \"chkdsk %SystemDrive% /r\"");
            Console.WriteLine("5. Close");
            Console.WriteLine();
            Console.Write("Please select an option: ");
            try
            {
                while (option != "5")
                {
                    option = Console.ReadLine();
                    // ReadLine returns null at end of input, for example when redirected input
                    // runs out, so the program exits instead of looping forever.
                    if (option == null)
                    {
                        System.Environment.Exit(0);
                    }
                    Console.WriteLine("");
                    Console.WriteLine("1. Run: \"chkdsk %SystemDrive%\"");
                    Console.WriteLine("2. Run: \"chkdsk %SystemDrive% /scan\"");
                    Console.WriteLine("3. Run: \"chkdsk %SystemDrive% /f\"");
                    Console.WriteLine("4. Run: \"chkdsk %SystemDrive% /r\"");
                    Console.WriteLine("5. Close");
                    Console.WriteLine();
                    Console.Write("Please select an option: ");
                    // Any input other than 1 to 5 launches nothing and shows no error, so the user
                    // just gets the prompt again.
                    if (option == "1")
                    {
                        // /K keeps the new window open after chkdsk finishes. cmd, not this
                        // program, expands %SystemDrive%. Process.Start does not wait, so the menu
                        // is ready again at once.
                        Process.Start("cmd", "/K chkdsk %SystemDrive%");
                    }
                    else if (option == "2")
                    {
                        Process.Start("cmd", "/K chkdsk %SystemDrive% /scan");
                    }
                    else if (option == "3")
                    {
                        Process.Start("cmd", "/K chkdsk %SystemDrive% /f");
                    }
                    else if (option == "4")
                    {
                        Process.Start("cmd", "/K chkdsk %SystemDrive% /r");
                    }
                    else if (option == "5")
                    {
                        System.Environment.Exit(0);
                    }
                }
                
            }
            catch(Exception)
            {
                // Any exception, such as cmd failing to start, ends the program silently with exit
                // code 0.
                System.Environment.Exit(0);
            }
        }
    }
}
