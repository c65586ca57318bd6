// Stand-in for the phone's start: runs the app on the text screen of the phone stand-in and
// takes commands, one a line, from standard input until "quit" or its end.
using System;

namespace FamilyTree.Phone
{
    public static class Program
    {
        public static void Main()
        {
            using var phone = Phone.Start(output: Console.WriteLine);
            string shownScreen = null;
            void ShowIfChanged()
            {
                var screen = phone.Screen();
                if (screen != shownScreen)
                    Console.Write(screen);
                shownScreen = screen;
            }

            ShowIfChanged();
            string command;
            while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
            {
                if (command.Trim() == "show")
                {
                    Console.Write(phone.Screen());
                    continue;
                }
                Console.WriteLine($"> {command}");
                try
                {
                    phone.Do(command);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"ERROR {e.GetType().Name}: {e.Message}");
                }
                ShowIfChanged();
            }
        }
    }
}
