// Stand-in for the chip and its UART bootloader: not part of BootISP itself.
// It answers Boot's protocol byte for byte from a memory image it keeps; bytes never written read 0xFF.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BootISP;

namespace IspDevice
{
    public class Device
    {
        public const byte NACK = 0x1F;
        private static readonly byte[] JumpFrame = { 0x3f, 0xa1, 0x5e, 0xff, 0xff, 0xff, 0xfd, 0xfa };

        private readonly Product product;
        private readonly Dictionary<uint, byte> memory = new Dictionary<uint, byte>();
        private readonly BlockingCollection<byte> received = new BlockingCollection<byte>();
        private FileStream input;
        private FileStream output;
        private volatile bool running;

        public Device(Product product)
        {
            this.product = product;
        }

        /// <summary>
        /// The product of that name from the program's own product file, or the first one.
        /// </summary>
        public static Product FindProduct(string name)
        {
            List<Product> products = new ProductManagement().Products;
            return name == null ? products.FirstOrDefault() : products.Find(p => p.Name == name);
        }

        /// <summary>
        /// Separate read and write streams: one read/write FileStream under Mono sends back what it read.
        /// </summary>
        public void Open(string path)
        {
            input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            running = true;
            Thread reader = new Thread(ReadPort);
            reader.IsBackground = true;
            reader.Start();
        }

        public void Close()
        {
            running = false;
            input.Close();
            output.Close();
        }

        public byte[] Read(uint address, int length)
        {
            byte[] data = new byte[length];
            lock (memory)
            {
                for (int i = 0; i < length; i++)
                {
                    byte b;
                    data[i] = memory.TryGetValue(address + (uint)i, out b) ? b : (byte)0xFF;
                }
            }
            return data;
        }

        public void Write(uint address, byte[] data)
        {
            lock (memory)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    // Bytes are simply overwritten, so writing over programmed bytes without an
                    // erase succeeds here; real flash cannot program a 0 bit back to 1 without
                    // erasing.
                    memory[address + (uint)i] = data[i];
                }
            }
        }

        public void Erase(uint address, int length)
        {
            lock (memory)
            {
                for (int i = 0; i < length; i++)
                {
                    memory.Remove(address + (uint)i);
                }
            }
        }

        private void ReadPort()
        {
            byte[] buffer = new byte[1024];
            try
            {
                int count;
                while (running && (count = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        received.Add(buffer[i]);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private int Next(int timeout)
        {
            byte b;
            return received.TryTake(out b, timeout) ? b : -1;
        }

        /// <summary>
        /// count bytes, or null when they do not come in time.
        /// </summary>
        private byte[] Next(int count, int timeout)
        {
            byte[] data = new byte[count];
            for (int i = 0; i < count; i++)
            {
                int b = Next(timeout);
                if (b < 0)
                {
                    return null;
                }
                data[i] = (byte)b;
            }
            return data;
        }

        /// <summary>
        /// A frame of count bytes whose last byte is the XOR of the others, or null.
        /// </summary>
        private byte[] Frame(int count)
        {
            byte[] frame = Next(count, 1000);
            if (frame == null || ChecksumHelper.XOR(frame, 0, count - 1) != frame[count - 1])
            {
                Send(NACK);
                return null;
            }
            return frame;
        }

        private static uint BigEndian(byte[] data, int start, int length)
        {
            uint value = 0;
            for (int i = start; i < start + length; i++)
            {
                value = (value << 8) | data[i];
            }
            return value;
        }

        private void Send(params byte[] data)
        {
            output.Write(data, 0, data.Length);
            output.Flush();
        }

        private void Ack()
        {
            Send(product.Commands[BootCommandDefine.ACK]);
        }

        /// <summary>
        /// Answers until Close. A stray byte that no second byte follows gets no answer.
        /// </summary>
        public void Serve()
        {
            while (running)
            {
                int first = Next(100);
                if (first < 0)
                {
                    continue;
                }
                if (first == product.Commands[BootCommandDefine.Start])
                {
                    Ack();
                    continue;
                }
                int second = Next(100);
                if (second < 0)
                {
                    continue;
                }
                if (first == JumpFrame[0])
                {
                    byte[] rest = Next(JumpFrame.Length - 2, 1000);
                    bool jump = second == JumpFrame[1] && rest != null && rest.SequenceEqual(JumpFrame.Skip(2));
                    Send(jump ? product.Commands[BootCommandDefine.ACK] : NACK);
                    continue;
                }
                BootCommandDefine command = product.Commands.FirstOrDefault(c => c.Value == first).Key;
                if (!product.Commands.ContainsValue((byte)first) || command == BootCommandDefine.Start
                    || command == BootCommandDefine.ACK || second != (byte)~first)
                {
                    Send(NACK);
                    continue;
                }
                Ack();
                Execute(command);
            }
        }

        private void Execute(BootCommandDefine command)
        {
            if (command == BootCommandDefine.ExtendedErase)
            {
                ExtendedErase();
                return;
            }
            if (command == BootCommandDefine.EraseDataFlash)
            {
                byte[] frame = Frame(5);
                int page = frame == null ? -1 : (int)BigEndian(frame, 2, 2);
                if (frame != null && page < product.Flashs.Count)
                {
                    Erase(product.Flashs[page].Address, product.Flashs[page].Size);
                    Ack();
                }
                else if (frame != null)
                {
                    Send(NACK);
                }
                return;
            }
            byte[] address_frame = Frame(5);
            if (address_frame == null)
            {
                return;
            }
            uint address = BigEndian(address_frame, 0, 4);
            Ack();
            switch (command)
            {
                case BootCommandDefine.WriteMemory:
                case BootCommandDefine.WriteDataFlash:
                    int length = Next(1000);
                    byte[] data = length < 0 ? null : Next(length + 2, 1000);
                    if (data == null || ChecksumHelper.XOR((byte)length, data.Take(length + 1).ToArray()) != data[length + 1])
                    {
                        Send(NACK);
                        return;
                    }
                    Write(address, data.Take(length + 1).ToArray());
                    Ack();
                    break;
                case BootCommandDefine.ReadMemory:
                    byte[] count = Next(2, 1000);
                    if (count == null || count[1] != (byte)~count[0])
                    {
                        Send(NACK);
                        return;
                    }
                    Ack();
                    Send(Read(address, count[0] + 1));
                    break;
                case BootCommandDefine.Go:
                    // Go only sends a second ACK in this stub and Serve keeps answering, whereas a
                    // bootloader's Go hands the chip to the code at that address.
                    Ack();
                    break;
                case BootCommandDefine.GetCRC32:
                case BootCommandDefine.CheckEmpty:
                    byte[] length_frame = Frame(5);
                    if (length_frame == null)
                    {
                        return;
                    }
                    Ack();
                    byte[] range = Read(address, (int)BigEndian(length_frame, 0, 4) + 1);
                    if (command == BootCommandDefine.GetCRC32)
                    {
                        Send(BitConverter.GetBytes(Check(range)));
                    }
                    else
                    {
                        Send(Utils.IsEmpty(range) ? product.Commands[BootCommandDefine.ACK] : NACK);
                    }
                    break;
            }
        }

        /// <summary>
        /// A 3-byte frame is a bank (0xFFFF: every bank); a longer one is a list of page indexes.
        /// </summary>
        private void ExtendedErase()
        {
            byte[] head = Next(3, 1000);
            if (head == null)
            {
                return;
            }
            int more = Next(50);
            if (more < 0)
            {
                if (ChecksumHelper.XOR(head, 0, 2) != head[2])
                {
                    Send(NACK);
                    return;
                }
                uint bank = BigEndian(head, 0, 2);
                List<Bank> banks = bank == 0xFFFF ? product.Banks : product.Banks.Where(b => b.Index == bank).ToList();
                banks.ForEach(b => Erase(b.Address, b.Size));
                Send(banks.Count > 0 ? product.Commands[BootCommandDefine.ACK] : NACK);
                return;
            }
            int pages = (int)BigEndian(head, 0, 2) + 1;
            byte[] rest = Next(2 * pages + 1 - 2, 1000);
            if (rest == null)
            {
                return;
            }
            byte[] frame = head.Concat(new byte[] { (byte)more }).Concat(rest).ToArray();
            if (ChecksumHelper.XOR(frame, 0, frame.Length - 1) != frame[frame.Length - 1])
            {
                Send(NACK);
                return;
            }
            List<Page> all = product.Flashs.Concat(product.Infos).ToList();
            for (int i = 0; i < pages; i++)
            {
                Page page = all.Find(p => p.Index == BigEndian(frame, 2 + i * 2, 2));
                if (page == null)
                {
                    Send(NACK);
                    return;
                }
                Erase(page.Address, page.Size);
            }
            Ack();
        }

        private uint Check(byte[] data)
        {
            switch (product.CheckType)
            {
                case ChecksumHelper.ChecksumType.CRC32ECC:
                    return ChecksumHelper.GetCRC32ECC(data);
                case ChecksumHelper.ChecksumType.Checksum16:
                    return ChecksumHelper.GetChecksum16(data);
                case ChecksumHelper.ChecksumType.Checksum32:
                    return ChecksumHelper.GetChecksum32(data);
                default:
                    return ChecksumHelper.GetCRC32(data);
            }
        }
    }
}
