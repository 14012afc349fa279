/*
 * Describes one configuration-word conversion step, a Copy or Negate of a Length-bit field from
 * Source to Target; CompareConvert sorts rules by ascending Order.
 */
namespace BootISP
{
    /// <summary>
    /// 配置字转换规则：把Source处Length位的字段写到Target处。Source和Target为"16进制字;10进制位"，
    /// 位为字段的最高位
    /// </summary>
    public class ConvertRule
    {
        public enum RuleType
        {
            Copy,
            Negate
        }

        public int Order;
        public string Source;
        public string Target;
        public int Length;
        public RuleType Type;

        public static int CompareConvert(ConvertRule x, ConvertRule y)
        {
            return x.Order.CompareTo(y.Order);
        }
    }
}
