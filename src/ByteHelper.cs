using System;
using System.Text;

namespace BootISP {
    internal class ByteHelper {

        /// <summary>
        /// Reverses in place; with an odd length the middle byte stays where it is, and a null
        /// array throws.
        /// </summary>
        public static void ReverseBytes(byte[] data) {
            for (int i = 0; i < data.Length / 2; i++) {
                byte temp = data[i];
                data[i] = data[data.Length-1-i];
                data[data.Length-1-i] = temp;
            }
        }

        /// <summary>
        /// BitConverter uses host byte order, so reversing gives big-endian only on a little-endian
        /// host: 0x12345678 becomes 12 34 56 78.
        /// </summary>
        public static byte[] GetBytesBigEndian(uint data) {
            byte[] temp = BitConverter.GetBytes(data);

            ReverseBytes(temp);

            return temp;
        }

        public static byte[] GetBytesBigEndian(int data) {
            byte[] temp = BitConverter.GetBytes(data);

            ReverseBytes(temp);

            return temp;
        }

        public static byte[] GetBytesBigEndian(Int16 data) {
            byte[] temp = BitConverter.GetBytes(data);

            ReverseBytes(temp);

            return temp;
        }

        /// <summary>
        /// These return host order unchanged, which is little-endian only on a little-endian host.
        /// </summary>
        public static byte[] GetBytesLittleEnd(uint data) { 
            return BitConverter.GetBytes(data);
        }

        public static byte[] GetBytesLittleEnd(int data) {
            return BitConverter.GetBytes(data);
        }

        public static byte[] GetBytesLittleEnd(Int16 data) {
            return BitConverter.GetBytes(data);
        }

        /// <summary>
        /// Each Combine returns a new array and leaves its inputs unchanged.
        /// </summary>
        public static byte[] Combine(byte b, byte[] data) {
            byte[] temp = new byte[data.Length + 1];
            temp[0] = b;
            Array.Copy(data, 0, temp, 1, data.Length);

            return temp;
        }

        public static byte[] Combine(byte[] data, byte b) {
            byte[] temp = new byte[data.Length + 1];
            Array.Copy(data, 0, temp, 0, data.Length);
            temp[data.Length] = b;

            return temp;
        }

        public static byte[] Combine(byte b1, byte b2) {
            byte[] temp = new byte[2];
            temp[0] = b1;
            temp[1] = b2;

            return temp;
        }
    }
}
