// Stand-in for the chip and its UART bootloader: not part of BootISP itself.
using System;
using BootISP;

namespace IspDevice
{
    static class Program
    {
        /// <summary>
        /// IspDevice.exe &lt;device end of the pty&gt; [product name]
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: IspDevice.exe <pty path> [product]");
                return 2;
            }
            Product product = Device.FindProduct(args.Length > 1 ? args[1] : null);
            if (product == null)
            {
                Console.Error.WriteLine("unknown product");
                return 2;
            }
            Device device = new Device(product);
            device.Open(args[0]);
            Console.WriteLine("IspDevice: {0} on {1}", product.Name, args[0]);
            device.Serve();
            return 0;
        }
    }
}
