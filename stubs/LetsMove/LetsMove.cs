// Plain stand-in for LetsMove (the macOS helper that offers to move the app into /Applications): the
// app here runs where it was built, so there is nothing to move.
namespace LetsMove
{
    public static class LetsMove
    {
        /// <summary>Would offer to move the app bundle into the Applications folder; here it stays where it is.</summary>
        public static void PFMoveToApplicationsFolderIfNecessary()
        {
        }
    }
}
