using System;
using System.IO;
using UnityEngine;

namespace SRF
{
    public static class SRFileUtil
    {
        public static void DeleteDirectory(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }

            // Some weird bug in Mono and .NET causes the Directory.Delete method to throw
            // and IOException even when it shouldn't. Trying again works.
            catch (IOException)
            {
                // Yields the rest of the time slice before the only retry; a second IOException
                // propagates to the caller.
                System.Threading.Thread.Sleep(0);
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Turns long filesize to readable format
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static string GetBytesReadable(long i)
        {
            // Get sign
            string sign = (i < 0 ? "-" : "");
            // From here on i is the absolute value; the sign is added back to the output.
            i = (i < 0 ? -i : i);
            // Specify the size of input
            double readable = i;
            // Determine the suffix and readable value
            string suffix;
            // Thresholds are powers of two from 2^60 down to 2^10.
            if (i >= 0x1000000000000000) // Exabyte
            {
                suffix = "EB";
                // Each shift is 10 bits short of its unit, so the divide by 1024 below keeps a
                // fraction. Example: 3 MB is 3145728, shifted by 10 gives 3072, and 3072 / 1024 =
                // 3.
                readable = (i >> 50);
            }
            else if (i >= 0x4000000000000) // Petabyte
            {
                suffix = "PB";
                readable = (i >> 40);
            }
            else if (i >= 0x10000000000) // Terabyte
            {
                suffix = "TB";
                readable = (i >> 30);
            }
            else if (i >= 0x40000000) // Gigabyte
            {
                suffix = "GB";
                readable = (i >> 20);
            }
            else if (i >= 0x100000) // Megabyte
            {
                suffix = "MB";
                readable = (i >> 10);
            }
            else if (i >= 0x400) // Kilobyte
            {
                suffix = "KB";
                // KB needs no shift; the divide below alone gives the fraction, so 1536 becomes
                // 1.5 KB.
                readable = i;
            }
            else
            {
                // Below 1024 bytes the whole count is printed with no fraction.
                return i.ToString(sign + "0 B"); // Byte
            }
            // Divide by 1024 to get fractional value
            readable = (readable / 1024);
            // Return formatted number with suffix
            return sign + readable.ToString("0.### ") + suffix;
        }
    }
}
