/*
 * Reads resources from the ppText resource set of the executing assembly as an Image, a Stream or
 * a string, all through one shared static ResourceManager. Each getter catches any exception,
 * writes its message to the console and returns null, or an empty string for text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class ResManager
    {
        private static ResourceManager _rm = new ResourceManager("DRAVEVIO.Robotics.CAMConvert.Resources.ppText", Assembly.GetExecutingAssembly());
        // Private constructor -> can´t create an instance
        private ResManager()
        {
        }

        public static Image GetImage(string keyName)
        {
            try
            {
                object res = null;
                if (_rm != null)
                {
                    res = _rm.GetObject(keyName);
                    // A resource of another type makes this cast throw, and the catch turns that
                    // into null.
                    Image image = (Image)res;
                    if (image != null)
                        return image;
                }
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        public static Stream GetStream(string keyName)
        {
            try
            {
                if (_rm != null)
                {
                    return _rm.GetStream(keyName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }

            return null;
        }

        public static string GetTextFile(string keyName)
        {
            try
            {
                if (_rm != null)
                {
                    // A missing or non-byte resource gives null here, so the Length access throws
                    // and the catch returns "". Each byte becomes one char of the same value, with
                    // no decoding, so a multi-byte UTF-8 sequence comes out as several characters.
                    Byte[] textBUffer = _rm.GetObject(keyName) as Byte[];
                    string buf = "";
                    for (int i = 0; i < textBUffer.Length; i++)
                    {
                        buf += (char)textBUffer[i];
                    }
                    return buf;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return "";
            }

            return "";
        }
    }
}
