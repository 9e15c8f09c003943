// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public static class VSDGlobalResourceHandler
    {
        public static Bitmap GetImage(string iName)
        {
            using (Stream stream = OpenResource(iName))
            {
                if (stream == null)
                    return null;
                using (Bitmap image = new Bitmap(stream))
                    return new Bitmap(image);
            }
        }

        public static string GetMessage(string iCatalog, string iKey, params string[] iParams)
        {
            string message = iKey;
            using (Stream stream = OpenResource(iCatalog + ".CATNls"))
            {
                if (stream != null)
                {
                    StreamReader reader = new StreamReader(stream);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        line = line.Trim();
                        int equal = line.IndexOf('=');
                        if (equal < 0 || line.Substring(0, equal).Trim() != iKey)
                            continue;
                        int first = line.IndexOf('"', equal);
                        int last = line.LastIndexOf('"');
                        if (first >= 0 && last > first)
                            message = line.Substring(first + 1, last - first - 1);
                        break;
                    }
                }
            }
            for (int i = iParams.Length; i > 0; i--)
                message = message.Replace("/p" + i, iParams[i - 1]);
            return message;
        }

        private static Stream OpenResource(string iName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                    continue;
                if (Array.IndexOf(assembly.GetManifestResourceNames(), iName) >= 0)
                    return assembly.GetManifestResourceStream(iName);
            }
            return null;
        }
    }
}
