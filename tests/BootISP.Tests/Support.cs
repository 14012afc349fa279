using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

// Mono's drawing libraries are not safe to use from several threads at once: no test runs beside another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BootISP.Tests
{
    /// <summary>
    /// Reflection and MessageBox helpers, and the Configure folder where the program looks for it.
    /// </summary>
    static class Support
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// The program reads Configure beside Application.StartupPath, which under vstest is the
        /// test host's folder: link the copy built beside the tests there.
        /// </summary>
        static bool linked = false;

        public static void EnsureConfigure()
        {
            string target = Path.Combine(Application.StartupPath, "Configure");
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configure");
            lock (typeof(Support))
            {
                if (!linked)
                {
                    Process.Start("ln", string.Format("-sfn \"{0}\" \"{1}\"", source, target)).WaitForExit();
                    linked = true;
                }
            }
        }

        public static object Get(object o, string name)
        {
            return o.GetType().GetField(name, Any).GetValue(o);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Get(o, name);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, Any).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        /// <summary>
        /// Runs act (which shows the box on the window's thread), closing every MessageBox that
        /// opens meanwhile; returns the first one's text, or null if none opened.
        /// </summary>
        public static string WithMessageBox(Action act)
        {
            string text = null;
            bool done = false;
            System.Collections.Generic.HashSet<Form> closed = new System.Collections.Generic.HashSet<Form>();
            Thread watcher = new Thread(() =>
            {
                while (!done)
                {
                    Thread.Sleep(50);
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.GetType().Name == "MessageBoxForm" && closed.Add(form))
                        {
                            text = text ?? (string)Get(form, "msgbox_text");
                            form.BeginInvoke((MethodInvoker)form.Close);
                            break;
                        }
                    }
                }
            });
            watcher.IsBackground = true;
            watcher.Start();
            try
            {
                act();
                for (int i = 0; i < 100 && text == null; i++)
                {
                    Thread.Sleep(20);
                }
            }
            finally
            {
                // Joined, so that it closes no box of a later call.
                done = true;
                watcher.Join();
            }
            return text;
        }

        /// <summary>
        /// An Intel HEX file with the given (address, data) records, 16 bytes a record.
        /// </summary>
        public static string MakeHex(params Tuple<uint, byte[]>[] blocks)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Tuple<uint, byte[]> block in blocks)
            {
                sb.Append(Record(0, 4, new byte[] { (byte)(block.Item1 >> 24), (byte)(block.Item1 >> 16) }));
                for (int i = 0; i < block.Item2.Length; i += 16)
                {
                    byte[] data = new byte[Math.Min(16, block.Item2.Length - i)];
                    Array.Copy(block.Item2, i, data, 0, data.Length);
                    sb.Append(Record((ushort)(block.Item1 + i), 0, data));
                }
            }
            sb.Append(":00000001FF\r\n");
            string path = Path.GetTempFileName() + ".hex";
            File.WriteAllText(path, sb.ToString());
            return path;
        }

        public static string Record(ushort address, byte type, byte[] data)
        {
            byte[] record = new byte[data.Length + 5];
            record[0] = (byte)data.Length;
            record[1] = (byte)(address >> 8);
            record[2] = (byte)address;
            record[3] = type;
            data.CopyTo(record, 4);
            byte sum = 0;
            for (int i = 0; i < record.Length - 1; i++)
            {
                sum += record[i];
            }
            record[record.Length - 1] = (byte)(0x100 - sum);
            return ":" + BitConverter.ToString(record).Replace("-", "") + "\r\n";
        }

        public static byte[] Bytes(int length, int seed)
        {
            byte[] data = new byte[length];
            new Random(seed).NextBytes(data);
            return data;
        }
    }
}
