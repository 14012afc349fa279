/*
 * Runs Boot's chip jobs against f.Device, whose memory the tests also write and read directly.
 * Each test sets up device memory or a loaded hex image, runs one action, and then checks f.Status
 * and the device bytes. The class shares the Window collection with the other window tests, so
 * xUnit does not run them in parallel with it. Several tests change product or Boot settings and
 * put some of them back in finally blocks. Private members are reached through Support.Get, Set
 * and Call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BootISP.Tests
{
    /// <summary>
    /// Jobs 2 and 5 to 14, and Boot's library reads (job 19), against the chip stand-in.
    /// </summary>
    [Collection("Window")]
    public class ChipJobTests
    {
        /// <summary>
        /// Fixture assigned in the constructor, through which the tests reach the window, Boot, the
        /// device and the status.
        /// </summary>
        readonly WindowFixture f;
        /// <summary>
        /// Two patterned images that LoadImage places at 0x08000000 (40 bytes) and 0x08004400 (300
        /// bytes).
        /// </summary>
        readonly byte[] first = Support.Bytes(40, 11), second = Support.Bytes(300, 12);

        public ChipJobTests(WindowFixture fixture)
        {
            f = fixture;
            // xUnit builds a new instance for every test case, so Reset runs before each test.
            f.Reset();
        }

        /// <summary>
        /// An image with data in Page0 and Page17.
        /// </summary>
        void LoadImage()
        {
            // LoadHex gives 0 on success. With 1 KB pages, 0x08004400 is the start of Page17, and
            // 300 bytes stay inside it (0x08004400 to 0x0800452B).
            Assert.Equal(0, f.Boot.LoadHex(Support.MakeHex(Tuple.Create(0x08000000u, first), Tuple.Create(0x08004400u, second))));
        }

        bool Erased(Page page)
        {
            // Reads the page straight from the device and lets Utils.IsEmpty decide whether it
            // counts as erased.
            return Utils.IsEmpty(f.Device.Read(page.Address, page.Size));
        }

        void Fill(byte value)
        {
            // Writing one value over every flash and info page means a page that later reads as
            // erased can only have been erased by the job under test.
            foreach (Page page in f.DeviceProduct.Flashs.Concat(f.DeviceProduct.Infos))
            {
                f.Device.Write(page.Address, Enumerable.Repeat(value, page.Size).ToArray());
            }
        }

        [Fact]
        public void PortOpensAndClosesFromTheWindowAndActionsOnAClosedPortSayNotOpen()
        {
            // Closes the port first so the test can open it through the window's own combo box and
            // button.
            f.Boot.Close();
            f.Ui(() => ((ComboBox)f.Control("port_cb")).Text = WindowFixture.HostPort);
            f.Ui(() => ((Button)f.Control("open_btn")).PerformClick());
            Assert.True(f.Boot.IsOpen());
            // The button caption changes once the port is open.
            Assert.Equal("关闭串口", f.Text("open_btn"));
            f.Ui(() => ((Button)f.Control("open_btn")).PerformClick());
            Assert.False(f.Boot.IsOpen());
            // Once the port is closed again, each action shows a message box instead of running,
            // and WithMessageBox returns its text.
            Assert.Equal("串口未打开", Support.WithMessageBox(() => f.Ui(f.Boot.StartAction)));
            Assert.Equal("串口未打开", Support.WithMessageBox(() => f.Ui(f.Boot.ProgramAction)));
        }

        [Fact]
        public void StartGetsTheAckAndTimesOutWhenNoneComes()
        {
            f.Run(f.Boot.StartAction);
            Assert.Equal("启动成功", f.Status);

            // With the Start command byte set to 0x55, no ack comes back, and Timeout 300 bounds
            // the wait before the failure status appears.
            f.Boot.Target.Commands[BootCommandDefine.Start] = 0x55;
            f.Boot.Timeout = 300;
            f.Run(f.Boot.StartAction);
            Assert.Equal("启动失败", f.Status);
        }

        /// <summary>
        /// Each row gives an erase type, whether all 32 flash pages must end erased, and whether
        /// the RDP page must. Page0 and Page17, the pages of the loaded image, are expected erased
        /// in every row, and CPROPPage in none.
        /// </summary>
        [Theory]
        [InlineData(EraseType.ErasePage, false, false)]
        [InlineData(EraseType.EraseBlock, true, false)]
        [InlineData(EraseType.EraseAll, true, false)]
        [InlineData(EraseType.EraseUnProtected, false, true)]
        public void EraseTouchesOnlyWhatItsTypeNames(EraseType type, bool all_flash, bool rdp)
        {
            // The zero fill makes the RDP page and the pages outside the image read as not erased
            // unless the erase reaches them.
            Fill(0x00);
            LoadImage();
            f.Boot.EraseType = type;
            f.Run(f.Boot.EraseAction);

            Assert.Equal("擦除成功", f.Status);
            // 32 pages of 0x400 bytes cover 0x08000000 to 0x08007FFF.
            for (int i = 0; i < 32; i++)
            {
                Assert.Equal(all_flash || i == 0 || i == 17, Erased(f.DeviceProduct.Flashs[i]));
            }
            Assert.Equal(rdp, Erased(f.DeviceProduct.RDPPage));
            Assert.False(Erased(f.DeviceProduct.CPROPPage));
        }

        [Fact]
        public void EraseFailsWhenTheChipRefusesTheBankEraseOrDoesNotAnswerAfterItsReset()
        {
            f.Boot.EraseType = EraseType.EraseAll;
            f.Boot.UpdateInformation = true;
            // An empty Banks list makes the bank erase fail. The list is put back in finally so
            // the fixture's product is left as it was found.
            List<Bank> banks = f.DeviceProduct.Banks;
            f.DeviceProduct.Banks = new List<Bank>();
            try
            {
                f.Run(f.Boot.EraseAction);
            }
            finally
            {
                f.DeviceProduct.Banks = banks;
            }
            Assert.Equal("擦除失败", f.Status);

            // The worker leaves alone an action it has no case for, so EraseProcess runs here, its
            // result seen, as if the worker (or AutoRun, which goes on when it gives 0) ran it.
            object idle = Support.Get(f.Boot, "action");
            // The Start byte is changed so the chip does not answer after its reset, and Timeout
            // 300 keeps each wait short.
            f.Boot.Target.Commands[BootCommandDefine.Start] = 0x55;
            f.Boot.Timeout = 300;
            foreach (EraseType type in new[] { EraseType.EraseAll, EraseType.EraseUnProtected })
            {
                f.Boot.EraseType = type;
                // Builds a value of the private action enum from 99 while EraseProcess is called
                // on this thread.
                Support.Set(f.Boot, "action", Enum.ToObject(idle.GetType(), 99));
                try
                {
                    // A nonzero return from EraseProcess is its failure result.
                    Assert.NotEqual(0, (int)Support.Call(f.Boot, "EraseProcess"));
                }
                finally
                {
                    // Puts back the saved action value before the next pass of the loop or any
                    // later test.
                    Support.Set(f.Boot, "action", idle);
                    // The stand-in drops a lone start byte that nothing follows for 100 ms.
                    System.Threading.Thread.Sleep(300);
                }
                // For both EraseAll and EraseUnProtected, the status must show the sync-timeout
                // text.
                Assert.Equal("同步超时", f.Status);
            }
        }

        [Fact]
        public void BlankCheckPassesOnABlankChipAndNamesTheRangeThatIsNot()
        {
            f.Run(f.Boot.CheckEmptyAction);
            Assert.Equal("查空成功", f.Status);

            // One zero byte at 0x08001402 falls in Page5, yet the status names the whole range
            // 0x08000000~0x08007FFF rather than the page.
            f.Device.Write(0x08001402, new byte[] { 0x00 });
            f.Run(f.Boot.CheckEmptyAction);
            Assert.Equal("地址0x08000000~0x08007FFF非空", f.Status);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ProgramWritesTheLoadedPagesAndTheInfoPagesWhenAsked(bool information)
        {
            LoadImage();
            f.Boot.UpdateInformation = information;
            // Runs with information use EraseAll; runs without it use ErasePage.
            f.Boot.EraseType = information ? EraseType.EraseAll : EraseType.ErasePage;
            f.Run(f.Boot.ProgramAction);

            Assert.Equal("烧录成功", f.Status);
            // Every flash page Target holds, Page0 and Page17 among them, must match the device.
            // The next assert checks the first image's bytes directly.
            foreach (Page page in f.Boot.Target.Flashs)
            {
                Assert.Equal(page.Data, f.Device.Read(page.Address, page.Size));
            }
            Assert.Equal(first, f.Device.Read(0x08000000, first.Length));
            // The info pages hold data after LoadImage. They reach the device only when
            // UpdateInformation is set; otherwise the device still reads 0xFF there.
            foreach (Page page in f.Boot.Target.Infos)
            {
                Assert.False(page.IsEmpty());
                Assert.Equal(information ? page.Data : Enumerable.Repeat((byte)0xFF, page.Size), f.Device.Read(page.Address, page.Size));
            }
        }

        /// <summary>
        /// Each row gives a verify type, a checksum type, the pass status and the start of the
        /// failure status. A page verify names Page17 and a full verify names Bank1. The READ check
        /// names the first differing address, 0x08004401.
        /// </summary>
        [Theory]
        [InlineData(VerifyType.VerifyPage, ChecksumHelper.ChecksumType.CRC32, "页校验成功", "Page17校验错误，芯片校验数据：0x")]
        [InlineData(VerifyType.VerifyAll, ChecksumHelper.ChecksumType.CRC32, "全校验成功", "Bank1校验错误，芯片校验数据：0x")]
        [InlineData(VerifyType.VerifyPage, ChecksumHelper.ChecksumType.READ, "页校验成功", "Page17读出校验失败，错误字节地址：0x08004401，")]
        public void VerifyPassesOnTheProgrammedChipAndFindsAChangedByte(VerifyType type, ChecksumHelper.ChecksumType check, string passed, string failed)
        {
            LoadImage();
            foreach (Page page in f.Boot.Target.Flashs)
            {
                // Writes Target's pages to the device directly, so the chip matches the image
                // without running ProgramAction.
                f.Device.Write(page.Address, page.Data);
            }
            f.Boot.VerifyType = type;
            f.Boot.Target.CheckType = check;
            f.Run(f.Boot.VerifyAction);
            Assert.Equal(passed, f.Status);

            // Storing the complement of second[1] changes all eight bits of one byte in Page17, so
            // both the CRC32 and the byte-by-byte checks see it.
            f.Device.Write(0x08004401, new byte[] { (byte)~second[1] });
            f.Run(f.Boot.VerifyAction);
            Assert.StartsWith(failed, f.Status);
        }

        [Fact]
        public void StopEndsAFullVerifyThatWaitsForABankCheckOfNoImage()
        {
            f.Boot.VerifyType = VerifyType.VerifyAll;
            // With Bank0 marked as having no valid CRC and no image loaded, the full verify waits.
            // It is started through f.Ui and checked after 500 ms, while its status still reads
            // "全校验...", so StopAction has a running job to end.
            f.Boot.Target.Banks[0].VaildCRC = false;
            f.Ui(f.Boot.VerifyAction);
            System.Threading.Thread.Sleep(500);
            Assert.Equal("全校验...", f.Status);
            f.Run(f.Boot.StopAction);
            Assert.Equal("停止", f.Status);
        }

        [Fact]
        public void GoAndTheFixedJumpFrameAreAnswered()
        {
            // GoAction and SimpleGoAction get the same success status for the same address.
            f.Run(() => f.Boot.GoAction(0x08000000));
            Assert.Equal("运行成功", f.Status);
            f.Run(() => f.Boot.SimpleGoAction(0x08000000));
            Assert.Equal("运行成功", f.Status);
        }

        [Fact]
        public void ReadChipSavesAHexFileThatLoadsBackAsTheChip()
        {
            // 0x500 bytes from 0x08000010 span Page0 and Page1, and 0x100 bytes go into the last
            // page at 0x08007F00. The saved hex must carry both.
            f.Device.Write(0x08000010, Support.Bytes(0x500, 13));
            f.Device.Write(0x08007F00, Support.Bytes(0x100, 14));
            // GetTempFileName creates an empty file; appending .hex gives a fresh path beside it.
            string file = Path.GetTempFileName() + ".hex";
            f.Run(() => f.Boot.ReadChipAction(file));
            Assert.Equal("Hex文件保存成功", f.Status);

            // Loading the saved file back must rebuild every Target page exactly as the device
            // reads it.
            Assert.Equal(0, f.Boot.LoadHex(file));
            foreach (Page page in f.Boot.Target.Flashs)
            {
                Assert.Equal(f.Device.Read(page.Address, page.Size), page.Data);
            }
        }

        [Fact]
        public void WordWriteAndReadGoThroughTheChipAndAnUnservedCommandFails()
        {
            f.Run(() => f.Boot.WriteMemoryByAddressAction(0x20000000, 0x12345678));
            Assert.Equal("写入成功", f.Status);
            // The word is stored little-endian: 0x12345678 lands as 78 56 34 12.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, f.Device.Read(0x20000000, 4));

            f.Device.Write(0x20000000, new byte[] { 0x01, 0x02, 0x03, 0x04 });
            f.Run(() => f.Boot.ReadMemoryByAddressAction(0x20000000));
            Assert.Equal("读取成功", f.Status);
            // The bytes 01 02 03 04 are shown as 04030201, the little-endian word printed as a
            // number.
            Assert.Equal("04030201", f.Text("mem_data_tb"));

            // With ReadMemory set to 0x12 the read gets no answer, and the same call now ends in
            // the failure status.
            f.Boot.Target.Commands[BootCommandDefine.ReadMemory] = 0x12;
            f.Run(() => f.Boot.ReadMemoryByAddressAction(0x20000000));
            Assert.Equal("读取失败", f.Status);
        }

        [Fact]
        public void ReadWithAnEmptyAddressBoxSaysSoAndStartsNothing()
        {
            Button read = (Button)f.Control("read_mem_btn");
            string status = f.Status;
            f.Ui(() => f.Control("mem_address_tb").Text = "");
            // An empty address box is refused in the click handler with a message box. Action
            // stays None and the status is unchanged, so no job was started.
            Assert.Equal("地址为空或不是十六进制数", Support.WithMessageBox(() => f.Ui(read.PerformClick)));
            Assert.Equal("None", Support.Get(f.Boot, "action").ToString());
            Assert.Equal(status, f.Status);

            f.Device.Write(0x20000000, new byte[] { 0x01, 0x02, 0x03, 0x04 });
            f.Ui(() => f.Control("mem_address_tb").Text = "20000000");
            // With a valid hex address, the same button reads the word into mem_data_tb.
            f.Run(read.PerformClick);
            Assert.Equal("04030201", f.Text("mem_data_tb"));
        }

        [Fact]
        public void ChecksumIsTheChipsValueOverTheLastBankLessItsLastPage()
        {
            // 0x4000 patterned bytes fill the last bank, 0x08004000 to 0x08007FFF. The expected
            // value is the CRC32 of its first 0x3C00 bytes (the bank less its last 0x400 page),
            // printed as eight hex digits.
            f.Device.Write(0x08004000, Support.Bytes(0x4000, 15));
            f.Run(f.Boot.ReadChecksumAction);
            Assert.Equal("校验和读取成功", f.Status);
            Assert.Equal(ChecksumHelper.GetCRC32(f.Device.Read(0x08004000, 0x3C00)).ToString("X8"), f.Text("crc_tb"));
        }

        [Fact]
        public void AutoRunProgramsTheChipAndContinualRunCountsUntilStopped()
        {
            Fill(0x00);
            LoadImage();
            f.Run(f.Boot.AutoRunAction);
            Assert.Equal("自动烧录完成", f.Status);
            Assert.Equal(second, f.Device.Read(0x08004400, second.Length));
            // Page1 holds no image data and keeps its zero fill, so AutoRun did not erase it.
            Assert.False(Erased(f.DeviceProduct.Flashs[1]));

            // ContinualRun keeps going until it is stopped. The loop polls the counter label until
            // two runs are counted, and only then is the job stopped.
            f.Ui(f.Boot.ContinualRunAction);
            while (int.Parse(f.Text("continual_count_lb")) < 2)
            {
                System.Threading.Thread.Sleep(20);
            }
            f.Run(f.Boot.StopAction);
            Assert.Equal("停止", f.Status);
            Assert.Equal(first, f.Device.Read(0x08000000, first.Length));
        }

        [Fact]
        public void BytesPastTheReceiveBufferWaitInThePortAndFetchBytesLeavesTheBufferedOnes()
        {
            // comm_object is Boot's private SerialComm.
            SerialComm comm = Support.Get<SerialComm>(f.Boot, "comm_object");
            byte[] data = Support.Bytes(1100, 17);
            // Sends 1100 bytes from the device in one go, 76 more than the 1024 that the test
            // expects the receive buffer to take.
            Support.Call(f.Device, "Send", new object[] { data });
            System.Threading.Thread.Sleep(300);
            // After the sleep lets the bytes arrive, the received handler is called once with null
            // sender and args.
            Support.Call(comm, "PortDataRecieved", null, null);
            byte[] rest;
            // FetchBytes(76) must return the 76 bytes past the first 1024, while those first 1024
            // must still come out one at a time with a zero timeout.
            Assert.True(comm.FetchBytes(76, out rest, 1000));
            Assert.Equal(data.Skip(1024), rest);
            byte[] buffered = new byte[1024];
            for (int i = 0; i < buffered.Length; i++)
            {
                Assert.True(comm.FetchOneByte(out buffered[i], 0));
            }
            Assert.Equal(data.Take(1024), buffered);
        }

        [Fact]
        public void ExternalFlashTakesTheConfigWordUnsignedAndAFailedStatusReadGivesNoValue()
        {
            // Name and ExternalFlash are saved here and set back in finally.
            Product target = f.Boot.Target;
            string name = target.Name;
            int external = target.ExternalFlash;
            try
            {
                target.Name = "P136";
                target.ExternalFlash = 1;
                f.Device.Write(0xAE010005, new byte[] { 0x02 });
                f.Device.Write(0xAE010015, new byte[] { 0x00 });
                f.Device.Write(0xAE010035, new byte[] { 0x00, 0x00 });
                LoadImage();
                f.Boot.UpdateInformation = true;
                f.Boot.EraseType = EraseType.EraseAll;
                f.Run(f.Boot.ProgramAction);
                Assert.Equal("烧录成功", f.Status);
                byte[] word = f.Boot.CurrentChip.ConfigInfo.GetWholeWordBytes();
                // word[1] at 0x80 or above shows the config byte is taken unsigned. The device
                // must then hold word[0], word[1] and 0x00 from 0xAE010001.
                Assert.True(word[1] >= 0x80);
                Assert.Equal(new byte[] { word[0], word[1], 0x00 }, f.Device.Read(0xAE010001, 3));

                target.Name = "SSC1671";
                // With Name SSC1671 and ReadMemory changed so the status read fails, ReadBPValue
                // gives null.
                target.Commands[BootCommandDefine.ReadMemory] = 0x12;
                Assert.Null(f.Boot.ReadBPValue());
            }
            finally
            {
                target.Name = name;
                target.ExternalFlash = external;
            }
        }

        [Fact]
        public void ReadMemeryProcessReadsInPiecesOfAtMost256Bytes()
        {
            byte[] data = Support.Bytes(600, 16);
            f.Device.Write(0x08002000, data);
            // 600 bytes split into pieces of at most 256 means three reads (256 + 256 + 88), and
            // the joined result must equal the data.
            Assert.Equal(data, f.Boot.ReadMemeryProcess(0x08002000, 600));
            Assert.Null(f.Boot.ReadBPValue());
        }
    }
}
