/*
 * Holds shared constants: supported baud rates and timeouts, integer status codes, and a default
 * baud index. It also defines a plain holder of addresses and values for BP status-register
 * access, and the enums for boot commands, reply states, erase and verify modes, display grouping
 * and page kinds.
 */
namespace BootISP
{
    /// <summary>
    /// 常量定义
    /// </summary>
    class ConstantDefine
    {
        /// <summary>
        /// Supported serial speeds in ascending order; DefaultBaudRate is an index into this array.
        /// </summary>
        public static readonly int[] SupportBaudRate = new int[] { 2400, 4800, 9600, 14400, 19200, 38400, 56000, 115200, 128000, 230400, 256000, 460800, 921600, 1382400 };

        /// <summary>
        /// Ten timeout choices rising in steps of 1000.
        /// </summary>
        public static readonly int[] SupportTimeout = new int[] { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };

        /// <summary>
        /// In these status codes zero means success, negative values are failures and the positive
        /// value means the operation was cancelled.
        /// </summary>
        public const int S_OK = 0;

        public const int S_Fail = -1;

        public const int S_Cancelled = 1;

        /// <summary>
        /// The values are not consecutive; -5 and -6 are not used here.
        /// </summary>
        public const int S_NoCheckEncrypt = -7;
        public const int S_Overflow = -2;
        public const int S_InvalidData = -3;
        public const int S_UnEmptyData = -4;

        public const int HexLineBase = 16;

        /// <summary>
        /// 连接的默认波特率索引
        /// </summary>
        public const int DefaultBaudRate = 7;

    }

    /// <summary>
    /// BP配置
    /// </summary>
    public class BPConfig
    {         
        /// <summary>
        /// 写使能地址
        /// </summary>
        public uint WriteEnableAddress;

        /// <summary>
        /// 读取使能地址
        /// </summary>
        public uint ReadEnableAddress;
        
        /// <summary>
        /// 写状态寄存器地址
        /// </summary>
        public uint WriteRegisterAddress;

        /// <summary>
        /// 写使能值1
        /// </summary>
        public uint WriteEnableValue1;

        /// <summary>
        /// 写使能值2
        /// </summary>
        public uint WriteEnableValue2;       

        /// <summary>
        /// 读状态寄存器使能值
        /// </summary>
        public uint ReadEnableValue;
        
        /// <summary>
        /// 写状态寄存器值
        /// </summary>
        public uint WriteRegisterValue;

        /// <summary>
        /// 读状态寄存器值
        /// </summary>
        public uint ReadRegisterValue;
    }   
}

namespace BootISP
{
    /// <summary>
    /// 引导程序命令，每条命令的字节由Product.Commands给出
    /// </summary>
    public enum BootCommandDefine
    {
        /// <summary>
        /// Only the names matter here; the command bytes are looked up per product.
        /// </summary>
        Start,
        ACK,
        WriteMemory,
        WriteDataFlash,
        ReadMemory,
        Go,
        ExtendedErase,
        EraseDataFlash,
        GetCRC32,
        CheckEmpty
    }

    /// <summary>
    /// 应答状态
    /// </summary>
    public enum ACKStatusDefine
    {
        ACK,
        NACK,
        /// <summary>
        /// A third outcome besides ACK and NACK, for when no reply arrives.
        /// </summary>
        Timeout
    }

    /// <summary>
    /// 擦除方式
    /// </summary>
    public enum EraseType
    {
        ErasePage,
        EraseAll,
        EraseBlock,
        EraseUnProtected
    }

    /// <summary>
    /// 校验方式
    /// </summary>
    public enum VerifyType
    {
        /// <summary>
        /// None leaves written data unchecked, unlike the page-by-page and whole-image choices.
        /// </summary>
        None,
        VerifyPage,
        VerifyAll
    }

    /// <summary>
    /// 数据显示方式，数值为每组的字节数
    /// </summary>
    public enum DisplayMode
    {
        OneByte = 1,
        TwoByte = 2,
        FourByte = 4
    }

    /// <summary>
    /// 页属性
    /// </summary>
    public enum PageAttribute
    {
        Flash,
        Info,
        RDP,
        CPROP
    }
}
