// The start: plays a battle level (or the menu) from an input script and prints the log.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: <levelId> <input-file> [save-file] | menu <input-file> [save-file]");
            return 1;
        }
        Session session = new Session(Console.Out, args.Length > 2 ? args[2] : null);
        if (args[0] == "menu")
        {
            session.StartMenu();
            session.Play(File.ReadAllLines(args[1]));
            return 0;
        }
        session.StartBattle(int.Parse(args[0]));
        session.Play(File.ReadAllLines(args[1]));
        session.PrintResult();
        return 0;
    }
}
