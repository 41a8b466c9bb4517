using System;
using System.IO;

namespace EF.BuffSystem
{
    public static class ConfigHelper
    {
        public static string GetUserProfilePath()
        {
            string str = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\AppData\\LocalLow\\RUST LTD\\Hot Dogs Horseshoes and Hand Grenades");
            return str;
        }

        

        public static string CheckEFConfigFolder(string SubName)
        {
            string str = GetUserProfilePath();
            string path = str + "\\EF\\" + SubName + "\\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

    }
}
