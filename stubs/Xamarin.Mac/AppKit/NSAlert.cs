// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): a modal alert on the
// console, the application's modal window while it waits. It prints the windows behind it where
// they changed since the console showed them, then its message, informative text and numbered
// buttons, reads the chosen number from standard input (an empty line or the end of input chooses
// the first, default button) and answers as AppKit does: 1000 for the first button, 1001 for the
// second, and so on; with no buttons it has an OK button.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
    public enum NSAlertStyle : ulong
    {
        Warning,
        Informational,
        Critical
    }

    public partial class NSAlert : NSObject
    {
        readonly List<string> buttons = new List<string>();
        NSWindow window;

        public string MessageText { get; set; }

        public string InformativeText { get; set; }

        public NSAlertStyle AlertStyle { get; set; }

        public NSWindow Window => window ?? (window = new NSWindow());

        public void AddButton(string title)
        {
            buttons.Add(title);
        }

        public nint RunModal()
        {
            if (buttons.Count == 0)
            {
                buttons.Add("OK");
            }

            ConsoleHost.PrintChangedWindows();
            Console.WriteLine(MessageText);
            if (!string.IsNullOrEmpty(InformativeText))
            {
                Console.WriteLine(InformativeText);
            }
            for (var i = 0; i < buttons.Count; i++)
            {
                Console.WriteLine($"  {i + 1}) {buttons[i]}");
            }

            var previous = NSApplication.SharedApplication.ModalWindow;
            NSApplication.SharedApplication.ModalWindow = Window;
            try
            {
                while (true)
                {
                    Console.Write("Button number: ");
                    var line = Console.ReadLine();
                    if (line == null || Console.IsInputRedirected)
                    {
                        Console.WriteLine(line);
                    }
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        return 1000;
                    }
                    if (int.TryParse(line.Trim(), out var number) && number >= 1 && number <= buttons.Count)
                    {
                        return 999 + number;
                    }
                }
            }
            finally
            {
                NSApplication.SharedApplication.ModalWindow = previous;
            }
        }
    }
}
