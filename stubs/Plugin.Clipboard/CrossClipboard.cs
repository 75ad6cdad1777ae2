// Plain stand-in for Plugin.Clipboard (the macOS pasteboard is not rebuilt): the clipboard keeps the
// text it is given and prints it.
using System;

namespace Plugin.Clipboard
{
    public class CrossClipboard
    {
        static readonly CrossClipboard current = new CrossClipboard();

        string text;

        public static CrossClipboard Current => current;

        public void SetText(string text)
        {
            this.text = text;
            Console.WriteLine("Clipboard: " + text);
        }
    }
}
