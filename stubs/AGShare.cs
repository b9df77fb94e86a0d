// Stand-in for the AndroidGoodies plug-in's share sheet: remembers what was shared.
namespace DeadMosquito.AndroidGoodies
{
    public static class AGShare
    {
        public static string SharedText;

        public static void ShareText(string subject, string body, bool withChooser, string chooserTitle)
        {
            SharedText = body;
        }
    }
}
