/*
 * Builds a per-module config folder path under the game's folder in the user's AppData\LocalLow
 * and creates the folder if it is absent. The returned path ends with a backslash, so callers
 * append a bare file name.
 */
using System;
using System.IO;

namespace EF.BuffSystem
{
    public static class ConfigHelper
    {
        public static string GetUserProfilePath()
        {
            return Environment.ExpandEnvironmentVariables("%USERPROFILE%\\AppData\\LocalLow\\RUST LTD\\Hot Dogs Horseshoes and Hand Grenades");
        }

        

        public static string CheckEFConfigFolder(string SubName)
        {
            string path = GetUserProfilePath() + "\\EF\\" + SubName + "\\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

    }
}
