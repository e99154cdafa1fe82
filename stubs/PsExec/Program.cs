// Stand-in for Sysinternals PsExec: starts the program it is given on this machine with the
// arguments that follow it, waits for it, as PsExec does without -d, and ends with its exit code.
// Of the command line the runtime builds (-i [-u user] [-p password] [\\computer] program
// arguments...) it cannot honour the user, the password and the remote computer: the program
// runs here as the current user.
using System;
using System.Diagnostics;
using System.Linq;

namespace PsExec
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int index = 0;
            while (args[index] == "-i" || args[index] == "-u" || args[index] == "-p" || args[index].StartsWith("\\\\"))
            {
                index += args[index] == "-u" || args[index] == "-p" ? 2 : 1;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(args[index], string.Join(" ", args.Skip(index + 1).Select(a => "\"" + a + "\"")));
            startInfo.UseShellExecute = false;
            Process process = Process.Start(startInfo);
            process.WaitForExit();
            return process.ExitCode;
        }
    }
}
