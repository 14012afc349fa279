using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using IspDevice;
using Xunit;

namespace BootISP.Tests
{
    /// <summary>
    /// One MainWindow on its own UI thread (Boot reports through MainWindow.Instance), and the
    /// chip stand-in on the far end of a socat pty pair. The test command preloads stubs/ptyshim.so.
    /// </summary>
    public class WindowFixture : IDisposable
    {
        // Mono lists /dev/ttyS* in the port box; the names are this test run's own.
        public static readonly string HostPort = "/dev/ttyS_ISPTEST" + Process.GetCurrentProcess().Id;
        static readonly string DevicePort = "/dev/isp_test_device" + Process.GetCurrentProcess().Id;

        public MainWindow Window;
        public Boot Boot;
        public Device Device;
        public Product DeviceProduct;
        private Process socat;

        public WindowFixture()
        {
            Support.EnsureConfigure();
            socat = Process.Start("socat", string.Format("pty,rawer,link={0} pty,rawer,link={1}", HostPort, DevicePort));
            for (int i = 0; i < 100 && !File.Exists(DevicePort); i++)
            {
                Thread.Sleep(50);
            }
            DeviceProduct = Device.FindProduct("DEMO-32K");
            Device = new Device(DeviceProduct);
            Device.Open(DevicePort);
            Thread serve = new Thread(Device.Serve);
            serve.IsBackground = true;
            serve.Start();

            ManualResetEvent shown = new ManualResetEvent(false);
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                // Mono's RichTextBox can throw while painting after its text is replaced (Document.Draw,
                // IndexOutOfRangeException); logged here so that it does not end the message loop.
                Application.ThreadException += (s, e) => Console.WriteLine("UI exception: " + e.Exception);
                try
                {
                    Window = new MainWindow();
                    Window.Shown += delegate { shown.Set(); };
                    Application.Run(Window);
                }
                catch (Exception e)
                {
                    failure = e;
                    shown.Set();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            bool opened = shown.WaitOne(60000);
            if (!opened || failure != null)
            {
                // xunit does not dispose a fixture whose constructor fails: end socat here.
                Dispose();
            }
            Assert.True(opened, "main window did not open on DISPLAY " + Environment.GetEnvironmentVariable("DISPLAY"));
            Assert.Null(failure);
            Boot = Support.Get<Boot>(Window, "boot");
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)Window.Invoke(func);
        }

        public void Ui(Action action)
        {
            Window.Invoke(action);
        }

        public Control Control(string name)
        {
            return Support.Get<Control>(Window, name);
        }

        public string Text(string name)
        {
            return Ui(() => Control(name).Text);
        }

        public string Status
        {
            get { return Text("status_lb"); }
        }

        /// <summary>
        /// Starts a Boot action on the window's thread, as its buttons do, and waits until the worker
        /// is idle and the window shows it stopped.
        /// </summary>
        public void Run(Action start)
        {
            Ui(start);
            Stopwatch watch = Stopwatch.StartNew();
            while (Support.Get(Boot, "action").ToString() != "None" || Ui(() => Control("stop_btn").Enabled))
            {
                Assert.True(watch.Elapsed.TotalSeconds < 120, "action did not finish");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Port open, default options, the product as shipped and a blank chip.
        /// </summary>
        public void Reset()
        {
            if (!Boot.IsOpen())
            {
                Boot.SetPort(HostPort, 115200, Parity.None, StopBits.One);
                Assert.True(Boot.Open());
            }
            Boot.Timeout = 1000;
            Boot.EraseType = EraseType.ErasePage;
            Boot.VerifyType = VerifyType.VerifyPage;
            Boot.UpdateInformation = false;
            Boot.GoAfterProgram = false;
            Boot.Target.CheckType = DeviceProduct.CheckType;
            foreach (BootCommandDefine command in DeviceProduct.Commands.Keys)
            {
                Boot.Target.Commands[command] = DeviceProduct.Commands[command];
            }
            foreach (Page page in DeviceProduct.Flashs)
            {
                Device.Erase(page.Address, page.Size);
            }
            foreach (Page page in DeviceProduct.Infos)
            {
                Device.Erase(page.Address, page.Size);
            }
            Device.Erase(0x20000000, 4);
        }

        public void Dispose()
        {
            Device.Close();
            socat.Kill();
            socat.WaitForExit();
            File.Delete(HostPort);
            File.Delete(DevicePort);
        }
    }

    [CollectionDefinition("Window")]
    public class WindowCollection : ICollectionFixture<WindowFixture>
    {
    }
}
