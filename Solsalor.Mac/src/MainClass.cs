/*
 * Starts the macOS app: initializes AppKit, may move the app into Applications, then runs the
 * event loop, logging any escaping exception.
 */
using AppKit;
using LetsMove;
using MvvmCross.Platform;
using System;

namespace Solsalor.Mac
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            try
            {
                // Must run first, since the move check below uses AppKit.
                NSApplication.Init();
                LetsMove.LetsMove.PFMoveToApplicationsFolderIfNecessary();
                NSApplication.Main(args);
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown.
                Mvx.Error($"Solsalor.Mac Main: {ex}");
            }
        }
    }
}
