// Stand-in of the Crosstales file browser asset's native file dialogs. There is no window here:
// the dialog takes the next line of standard input as the chosen path; an empty line or the end of
// input cancels, and the dialog answers "".
using System;
using UnityEngine;

namespace Crosstales.FB
{
    public static class FileBrowser
    {
        /// <summary>
        /// Asks for one existing file of the extension ext ("*" for any); returns its path, or "".
        /// </summary>
        public static string OpenSingleFile(string ext)
        {
            Debug.Log("Open file (*." + ext + "):");
            return ReadPath();
        }

        /// <summary>
        /// Asks where to save the file proposed as name; returns the path, given the extension ext
        /// when it was typed without it, or "".
        /// </summary>
        public static string SaveFile(string name, string ext)
        {
            Debug.Log("Save file " + name + " (*." + ext + "):");
            string path = ReadPath();
            if (path != "" && ext != "" && ext != "*" && !path.EndsWith("." + ext, StringComparison.OrdinalIgnoreCase))
            {
                path += "." + ext;
            }
            return path;
        }

        private static string ReadPath()
        {
            string line = Console.In.ReadLine();
            return line ?? "";
        }
    }
}
