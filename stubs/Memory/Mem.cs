// Stand-in for the Windows process-memory library that the trainer was written against, which no
// registry serves. It does the same work on Linux through /proc/PID/mem (run as root), with only
// the members that the trainer calls.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Memory
{
    public class Mem
    {
        private readonly object sync = new object();
        private FileStream memory;
        private int pid;

        // Whole reads and writes at an offset. FileStream.Write would loop for ever on the 0 bytes
        // that the memory of a process that has just ended takes.
        [DllImport("libc", SetLastError = true)]
        private static extern long pread(int fd, byte[] buffer, long count, long offset);

        [DllImport("libc", SetLastError = true)]
        private static extern long pwrite(int fd, byte[] buffer, long count, long offset);

        /// <summary>
        /// The id of a running process of that name (under Mono, without ".exe"), or 0.
        /// </summary>
        public int getProcIDFromName(string name)
        {
            Process[] processes = Process.GetProcessesByName(name);
            return processes.Length > 0 ? processes[0].Id : 0;
        }

        public bool OpenProcess(int pid)
        {
            lock (sync)
            {
                if (memory != null)
                    memory.Dispose();
                memory = null;
                this.pid = pid;
                try
                {
                    memory = new FileStream("/proc/" + pid + "/mem", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The 4-byte little-endian int at the address, or 0 where it can't be read.
        /// </summary>
        public int readInt(string code)
        {
            lock (sync)
            {
                try
                {
                    return BitConverter.ToInt32(Read(Resolve(code), 4), 0);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Type "byte" takes one byte as hex text, "int" 4 bytes as decimal text.
        /// </summary>
        public bool writeMemory(string code, string type, string write)
        {
            byte[] bytes;
            if (type == "byte")
                bytes = new[] { byte.Parse(write, NumberStyles.HexNumber) };
            else if (type == "int")
                bytes = BitConverter.GetBytes(int.Parse(write));
            else
                return false;

            lock (sync)
            {
                try
                {
                    return pwrite(Descriptor(), bytes, bytes.Length, Resolve(code)) == bytes.Length;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        // Hex with or without "0x", or "Module.exe+0xOFFSET"; each further ",0xOFF" follows the
        // 8-byte pointer at the address so far and adds the offset.
        private long Resolve(string code)
        {
            string[] parts = code.Split(',');
            string first = parts[0];
            long address = 0;
            int plus = first.IndexOf('+');
            if (plus >= 0)
            {
                string module = first.Substring(0, plus);
                foreach (ProcessModule loaded in Process.GetProcessById(pid).Modules)
                {
                    if (loaded.ModuleName == module)
                        address = loaded.BaseAddress.ToInt64();
                }
                if (address == 0)
                    throw new ArgumentException("Module not found: " + module);
                first = first.Substring(plus + 1);
            }
            address += ParseHex(first);
            for (int i = 1; i < parts.Length; i++)
                address = BitConverter.ToInt64(Read(address, 8), 0) + ParseHex(parts[i]);
            return address;
        }

        private static long ParseHex(string hex)
        {
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                hex = hex.Substring(2);
            return long.Parse(hex, NumberStyles.HexNumber);
        }

        private int Descriptor()
        {
            return (int)memory.SafeFileHandle.DangerousGetHandle();
        }

        private byte[] Read(long address, int count)
        {
            byte[] bytes = new byte[count];
            if (pread(Descriptor(), bytes, count, address) != count)
                throw new IOException("Short read at 0x" + address.ToString("X"));
            return bytes;
        }
    }
}
