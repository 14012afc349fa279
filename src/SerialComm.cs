/*
 * Wraps a SerialPort for the bootloader's byte exchange. Received bytes can be copied into a
 * 1024-byte linear buffer by PortDataRecieved or ReadPortThread. Both copy under a lock on
 * read_buffer, and FetchOneByte takes bytes from the front of that buffer. FetchBytes reads
 * straight from the port instead. Each send first discards pending output, and sends return false
 * unless Open has succeeded. Port settings are passed through to the SerialPort through write-only
 * properties.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace BootISP
{
    class SerialComm
    {
        private SerialPort m_port = null;

        /// <summary>
        /// Holds received bytes from index read_ptr up to write_ptr; it is also the lock object
        /// shared by the receive paths and FetchOneByte.
        /// </summary>
        private byte[] read_buffer;

        /// <summary>
        /// Next free slot in read_buffer. Once it reaches the buffer length, the receive paths ask
        /// for zero bytes and leave data in the driver until FetchOneByte drains the buffer and
        /// resets both pointers.
        /// </summary>
        private int write_ptr = 0;

        private int read_ptr = 0;


        /// <summary>
        /// Reused by SendByte so that sending one byte needs no new array.
        /// </summary>
        private byte[] one_byte_buff = new byte[1] { 0 };

        /// <summary>
        /// Write-only pass-throughs to the port; set them before Open, since SerialPort throws when
        /// PortName is changed on an open port.
        /// </summary>
        public string PortName
        {
            set { m_port.PortName = value; }
        }

        public int BaudRate
        {
            set { m_port.BaudRate = value; }
        }

        public Parity Parity
        {
            set { m_port.Parity = value; }
        }

        public StopBits StopBit
        {
            set { m_port.StopBits = value; }
        }

        /// <summary>
        /// Counts only unconsumed bytes in read_buffer; bytes still in the driver are not included,
        /// and FetchBytes leaves this value unchanged.
        /// </summary>
        public int ReadBufferCount
        {
            get
            {
                return write_ptr - read_ptr;
            }
        }

        public SerialComm()
        {
            m_port = new SerialPort();
            m_port.StopBits = StopBits.One;
            m_port.DataBits = 8;

            m_port.ReadTimeout = 2000;//2000ms of read timeout
            m_port.WriteTimeout = 2000;//2000ms of write timeout
            // The buffer starts empty, with both pointers at its first slot.
            read_buffer = new byte[1024];
            read_ptr = 0;
            write_ptr = 0;
        }

        /// <summary>
        /// 接收回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PortDataRecieved(object sender, SerialDataReceivedEventArgs e)
        {
            // The read asks only for what BytesToRead reported and read_buffer still has room
            // for; the rest stays in the driver. Read returns how many bytes it actually copied,
            // and only that number advances write_ptr.
            int count = m_port.BytesToRead;
            lock (read_buffer)
            {
                count = m_port.Read(read_buffer, this.write_ptr, Math.Min(count, read_buffer.Length - this.write_ptr));
                this.write_ptr += count;
            }
        }

        /// <summary>
        /// 获取所有可用端口
        /// </summary>
        /// <returns></returns>
        public static string[] GetAllPorts()
        {
            // A null result from GetPortNames becomes an empty array, so callers can always
            // enumerate the result.
            string[] ports_string = SerialPort.GetPortNames();
            if (ports_string == null)
                return new string[0];
            else
                return ports_string;
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        /// <returns></returns>
        public int Open()
        {
            if (!m_port.IsOpen)
            {
                try
                {
                    m_port.Open();
                    // Drops bytes left over from before the open, so the first reply read belongs
                    // to the first command sent.
                    m_port.DiscardInBuffer();
                    m_port.DiscardOutBuffer();
                    if (!m_port.IsOpen)
                    {
                        return -1;
                    }
                }
                catch (Exception ex)
                {
                    Log.LogException(ex);
                    // A failed open is logged and reported as -1; 0 means the port is open,
                    // including when it was already open.
                    return -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns></returns>
        public int Close()
        {
            // Only closes the port; read_buffer and its pointers keep whatever they held.
            if (m_port.IsOpen)
            {
                m_port.Close();
            }
            return 0;
        }

        public bool IsOpen()
        {
            if (m_port != null)
                return m_port.IsOpen;
            else
                return false;
        }

        /// <summary>
        /// 从接收缓冲区缓冲区中取出一个字节
        /// </summary>
        public bool FetchOneByte(out byte data, int timeout)
        {
            // Polls without sleeping until a byte is buffered or timeout milliseconds have passed
            // since the call began.
            DateTime dt;
            try
            {
                dt = System.DateTime.Now;
                while (true)
                {
                    if (write_ptr - read_ptr >= 1)
                    {
                        lock (read_buffer)
                        {
                            data = read_buffer[read_ptr++];
                            // When the last buffered byte is taken, both pointers return to zero,
                            // so the linear buffer is reused from its start.
                            if (read_ptr == write_ptr)
                            {
                                read_ptr = 0;
                                write_ptr = 0;
                            }
                        }
                        return true;
                    }
                    if ((System.DateTime.Now - dt).TotalMilliseconds > timeout)
                    {
                        lock (read_buffer)
                        {
                            // On timeout, all pending input is dropped, both buffered and in the
                            // driver. Example: with timeout 100 and no reply, after more than 100
                            // ms the method returns false with data 0.
                            this.ClearRecievedData();
                            data = 0;
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                data = 0;
                return false;
            }
        }

        /// <summary>
        /// 从接收缓冲区中取出多个字节
        /// </summary>
        public bool FetchBytes(int count, out byte[] data, int timeout)
        {
            try
            {
                // This reads straight from the port into data, so unread bytes in read_buffer
                // and its pointers are left alone.
                data = new byte[count];
                int cur = 0;
                int size = 0;
                int c = -1;
                DateTime dt = System.DateTime.Now;
                while (true)
                {
                    c = m_port.BytesToRead;
                    if (c > 0)
                    {
                        // Reads no more than is still missing. Example: with count 8, a first read
                        // of 5 available bytes sets cur to 5; if 6 are then available, only 3 are
                        // read, leaving the extra bytes in the driver.
                        size = m_port.Read(data, cur, ((c > count - cur) ? count - cur : c));
                        cur += size;
                    }
                    if (cur >= count)
                    {
                        return true;
                    }
                    // The timeout runs from the start of the call, not from the last byte
                    // received; a partial packet is discarded and data becomes null.
                    if ((DateTime.Now - dt).TotalMilliseconds > timeout)
                    {
                        data = null;
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                data = null;
                return false;
            }

        }


        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SendBytes(byte[] data)
        {
            try
            {
                if (!m_port.IsOpen)
                {
                    return false;
                }
                // Drops any unsent output first, so only this packet reaches the wire.
                m_port.DiscardOutBuffer();
                m_port.Write(data, 0, data.Length);
            }
            catch
            {
                // Write errors, including the write timeout set in the constructor, are reported
                // as false rather than thrown.
                return false;
            }
            return true;
        }


        /// <summary>
        /// 发送一个字节
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SendByte(byte data)
        {
            try
            {
                if (!m_port.IsOpen)
                {
                    return false;
                }
                m_port.DiscardOutBuffer();

                this.one_byte_buff[0] = data;
                m_port.Write(one_byte_buff, 0, 1);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resets the buffer pointers and clears the driver's input; FetchOneByte calls it while
        /// holding the read_buffer lock.
        /// </summary>
        public void ClearRecievedData()
        {
            read_ptr = 0;
            write_ptr = 0;
            m_port.DiscardInBuffer();
        }


        /// <summary>
        /// 读取数据线程
        /// </summary>
        private void ReadPortThread()
        {
            // Polls the port continuously and copies available bytes into read_buffer, the same
            // way PortDataRecieved does; the loop ends only when an exception is raised and shown.
            try
            {
                int count;
                while (true)
                {
                    count = m_port.BytesToRead;
                    if (count > 0)
                    {
                        lock (read_buffer)
                        {
                            count = m_port.Read(read_buffer, this.write_ptr, Math.Min(count, read_buffer.Length - this.write_ptr));
                            this.write_ptr += count;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
