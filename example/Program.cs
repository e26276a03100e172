using System;

/// <summary>
/// Starts the main menu and takes typed lines until the input ends or "quit".
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start("MainMenu");
        Console.WriteLine("scene MainMenu, money " + Saver.money);
        Console.Write(Host.ListComponents());
        Console.WriteLine("commands: <Type>[#n] <Method> [args] | drag <Type>[#n] <dx> | fight <Win|Fail|Training|Nothing> [dummies] | load <scene> | wait <seconds> | show <object path> | quit");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Host.Run(line));
        }
    }
}
