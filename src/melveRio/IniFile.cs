/*
 * Reads and writes INI-style key/value files through the Windows kernel32 profile API, so it works
 * only where kernel32 is present. The constructor makes sure the file exists and turns a bare file
 * name into an absolute path, because every call passes path to the native functions. Typed
 * readers fetch a string with readValue and fall back to the caller's default when parsing fails;
 * section and name listings split the native null-separated buffers into strings.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Text;
using UObject = UnityEngine.Object;
using System.IO;
using System;
namespace melveRio
{
    public class IniFile
    {
        public string path;

        /// <summary>
        /// The char[] overload is used for name listings, where the returned data holds several
        /// null-separated strings.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, [Out] char[] lpReturnString, int nSize, string lpFilename);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string section,
            string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// No CharSet is given, so strings go out as ANSI; the section text is a null-separated
        /// list of key=value entries.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileSection(string section, string keysAndValues, string filePath);

        [DllImport("kernel32")]
        private static extern System.Int32 GetPrivateProfileSection(
            [MarshalAs(UnmanagedType.LPStr)] string section,
            IntPtr keysAndValues,
            [MarshalAs(UnmanagedType.U4)] int bufferSize,
            string filePath);

        /// <summary>
        /// A missing file is created empty by opening it for writing and closing it at once.
        /// </summary>
        public IniFile(string INIPath)
        {
            path = INIPath;
            System.IO.FileInfo f = new System.IO.FileInfo(path);
            if (!f.Exists)
            {
                System.IO.FileStream a = f.OpenWrite();
                a.Close();
            }
            // The profile API looks up a name without a path in the Windows directory, so a bare
            // name like "game.ini" is prefixed with the directory FileInfo resolved from the
            // current directory; relative paths with a separator are kept as given.
            if (path.LastIndexOf("\\") < 0 && path.LastIndexOf("/") < 0)
            {                
                path = f.DirectoryName+'\\' + path;
            }
        }

        // save string
        public void writeValue(string Section, string Key, string Value)
        {
            // The native result is ignored, so a failed write passes silently.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        public void writeString(string Section, string Key, string Value)
        {
            writeValue(Section, Key, Value);
        }

        public void writeInt(string Section, string Key, int Value)
        {
            writeValue(Section, Key, Value.ToString());
        }

        public void writeLong(string Section, string Key, long Value)
        {
            writeValue(Section, Key, Value.ToString());
        }

        public void writeBool(string Section, string Key, bool Value)
        {
            writeValue(Section, Key, Value.ToString());
        }

        //Read
        public string readValue(string Section, string Key, string defaultStr)
        {
            // Values longer than the 255-character buffer come back truncated.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, defaultStr, temp, 255, path);

            return temp.ToString();
        }

        public string readString(string Section, string Key, string defaultStr)
        {
            return readValue(Section, Key, defaultStr);
        }

        public int readInt(string Section, string Key, int defaultVal)
        {
            // The default is passed as text so a missing key parses back to the same value; any
            // parse exception also yields the default.
            string s = readValue(Section, Key, defaultVal.ToString());
            int v = defaultVal;
            try
            {
                v = int.Parse(s);
            }
            catch (Exception)
            {

            }
            return v;
        }

        public int[] readIntArray(string Section, string Key, int[] defaultVal)
        {
            // An empty native default lets a missing key return defaultVal itself; items that do
            // not parse become 0, e.g. "4,x,6" gives [4, 0, 6].
            string s = readValue(Section, Key, string.Empty);
            string[] stringValue = s.Split(',');
            int[] v = defaultVal;
            if (s != null && s != string.Empty)
            {
                v = new int[stringValue.Length];
                for (int i = 0; i < stringValue.Length; i++)
                {
                    int.TryParse(stringValue[i], out v[i]);
                }
            }
            return v;
        }

        public long readLong(string Section, string Key, long defaultVal)
        {
            string s = readValue(Section, Key, defaultVal.ToString());
            long v = defaultVal;
            try
            {
                v = long.Parse(s);
            }
            catch (Exception)
            {

            }
            return v;
        }

        public bool readBool(string Section, string Key, bool defaultVal)
        {
            string s = readValue(Section, Key, defaultVal.ToString());
            bool v = defaultVal;
            try
            {
                v = bool.Parse(s);
            }
            catch (Exception)
            {

            }
            return v;
        }

        public float readFloat(string Section, string Key, float defaultVal)
        {
            string s = readValue(Section, Key, defaultVal.ToString());
            float v = defaultVal;
            // float.TryParse uses the current culture, so text like "1.5" fails where the decimal
            // separator is a comma and the default is returned.
            if (!float.TryParse(s, out v))
                v = defaultVal;
            return v;
        }

        public float[] readFloatArray(string Section, string Key, float[] defaultVal)
        {
            string s = readValue(Section, Key, string.Empty);
            string[] stringValue = s.Split(',');
            float[] v = defaultVal;
            if (s != null && s != string.Empty)
            {
                v = new float[stringValue.Length];
                for (int i = 0; i < stringValue.Length; i++)
                {
                    float.TryParse(stringValue[i], out v[i]);
                }
            }
            return v;
        }

        // Read all Values of all keys under a Secion
        public string[] readSection(string section)
        {
            StringBuilder sections = new StringBuilder();
            // Allocate a buffer for the returned data
            IntPtr pReturnedString = Marshal.AllocCoTaskMem(sizeof(byte) * 2048);
            try
            {
                int bytesReturned = GetPrivateProfileSection(section, pReturnedString, 2048, this.path);
                // Copy the returned data into our stringbuilder
                for (int i = 0; i < bytesReturned - 1; i++)
                {
                    sections.Append((char)Marshal.ReadByte(new IntPtr(pReturnedString.ToInt64() + i)));
                }
            }
            finally
            {
                Marshal.FreeCoTaskMem(pReturnedString);
            }
            // Note : the above marshaling code is only required due to the buffer being smaller than 65535 bytes.
            // If the value being returned is 64k or larger, which it shouldn't be, then simply marshal return value
            // as a string and then remove the trailing '\0\0'.

            string s = sections.ToString();
            string[] sectionStrSplit = s.Split('\0');
            return sectionStrSplit;
        }

        // Write entire Section
        public void writeSection(string section, string[] keysAndValues)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string p in keysAndValues)
            {
                sb.Append(p).Append('\0');
            }            
            WritePrivateProfileSection(section, sb.ToString(), this.path);
        }

        //delete Section
        public void resetSection(string Section)
        {
            // A null key list removes the whole section.
            WritePrivateProfileSection(Section, null, this.path);
        }

        //Categories + keys
        public List<string> GetCategories()
        {
            // Prefilled with spaces so the unused tail stays distinguishable: "s1\0s2\0\0   ..."
            // splits into s1, s2, an empty string and the trailing spaces, and the last two are
            // removed.
            char[] buffer = new string(' ', 65536).ToCharArray();

            GetPrivateProfileString(null, null, null, buffer, 65536, path);

            List<string> result = new List<string>(new string(buffer).Split('\0'));

            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        public List<string> GetKeys(string category)
        {
            // Same layout as GetCategories, listing the key names of one section.
            char[] buffer = new string(' ', 32768).ToCharArray();

            GetPrivateProfileString(category, null, null, buffer, 32768, path);

            List<string> result = new List<string>(new string(buffer).Split('\0'));

            result.RemoveRange(result.Count - 2, 2);

            return result;
        }
    }
}
