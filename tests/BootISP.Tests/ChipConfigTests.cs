/*
 * Checks the chip catalogue read from the shipped configuration and the configuration-word items
 * against fixed expected values. Catalogue prepares the files through Support.EnsureConfigure
 * before building a ChipManagement. The configuration words are written as 16 hex digits, four
 * 16-bit words, and each item assertion traces which bits of one word change.
 */
using System.Linq;
using Xunit;

namespace BootISP.Tests
{
    /// <summary>
    /// Job 17 (the chip catalogue) and job 18 (the configuration words and their items).
    /// </summary>
    public class ChipConfigTests
    {
        static ChipManagement Catalogue()
        {
            Support.EnsureConfigure();
            return new ChipManagement();
        }

        [Fact]
        public void ShippedChipFileLoadsWithEveryPart()
        {
            ChipManagement catalogue = Catalogue();
            ChipInfo chip = catalogue.GetChipInfoObject("DEMO-32K");
            // The asserts expect a lookup that accepts '_' for '-' and returns the same object,
            // yet is case-sensitive.
            Assert.Same(chip, catalogue.GetChipInfoObject("DEMO_32K"));
            Assert.Null(catalogue.GetChipInfoObject("demo-32k"));
            Assert.Equal(new[] { chip }, catalogue.GetChipFamilies(ChipInfo.CategoryType.FLASH)["DEMO32"]);
            Assert.Empty(catalogue.GetChipFamilies(ChipInfo.CategoryType.OTP));

            Assert.Equal("DEMO-32K", chip.DisplayName);
            Assert.Equal("ChipInfo_NameDEMO-32K\nChipInfo_EncapsulationLQFP48\nRom ： 32768 Bytes(32K)", chip.GetChipInfoMultiLine());
            Assert.Equal(" : Rom 32768 Bytes(32K)", chip.GetChipInfoSingleLine());

            Config config = chip.ConfigInfo;
            Assert.Equal(new[] { 0, 1, 2, 3 }, config.ConfigWordList);
            Assert.False(config.HasChecksum);
            Assert.Equal(0xA55Au, config.NonEncryptValue);
            Assert.Equal(0x1FFFF800u, chip.ConfAddress);
            Assert.Equal(0x1FFFFC10u, config.InfoAddress);
            Assert.Equal(3, config.Start);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { config.ChooseItems.Count, config.EnterItems.Count, config.RadioItems.Count });
            // The default word begins with the NonEncryptValue A55A, and the other three words are
            // FFFF.
            Assert.Equal("A55AFFFFFFFFFFFF", config.DefaultConfigWord);
            Assert.Equal("3;1", config.ConvertRules.Single().Target);

            Assert.Equal(1000, chip.TimeoutInfo.BlankCheck);
            Assert.Equal(5, chip.Pin.VDD);
            PageOperationInfo info = chip.PageInfo;
            Assert.Equal(0x1FFFFC00, info.Address);
            Assert.Equal(4, info.Items.Count);
            Assert.Equal("页0", info.Pages.Single().Name);
            Assert.Equal(2, info.OperationRange.Items.Count);
            Assert.Equal(7u, info.OperationRange.StartMax);
            Assert.Equal("FFFF8FF8", info.CurrentString);
        }

        [Fact]
        public void ItemsReadAndWriteTheirBits()
        {
            Config config = Catalogue().GetChipInfoObject("DEMO_32K").ConfigInfo;
            string word = config.DefaultConfigWord;
            string value = "";

            Config.ChooseItem wdt = config.ChooseItems[0];
            wdt.GetValueFromWord(word, ref value);
            Assert.Equal("硬件启动", value);
            // Word 1 goes from FFFF to FFFD here (bit 1 cleared) and to FFFE below (bit 0 cleared,
            // bit 1 set again), so this item owns bits 0 and 1 of word 1.
            wdt.SetValueToWord(ref word, "软件启动");
            Assert.Equal("A55AFFFDFFFFFFFF", word);
            wdt.GetValueFromWord(word, ref value);
            Assert.Equal("软件启动", value);
            wdt.SetValueToWord(ref word, "硬件启动");
            Assert.Equal("A55AFFFEFFFFFFFF", word);

            Config.RadioItem bor = config.RadioItems[0];
            bor.GetValueFromWord(word, ref value);
            Assert.Equal("关闭", value);
            // 开启 clears bit 4 of word 1, turning FFFE into FFEE and leaving the choose item's bits
            // as they were.
            bor.SetValueToWord(ref word, "开启");
            Assert.Equal("A55AFFEEFFFFFFFF", word);

            Config.EnterItem user = config.EnterItems[0];
            // The text "1b" fills all of word 2 as 001B, and reading gives it back as four
            // upper-case digits.
            user.SetValueToWord(ref word, "1b");
            Assert.Equal("A55AFFEE001BFFFF", word);
            user.GetValueFromWord(word, ref value);
            Assert.Equal("001B", value);

            // Each 16-bit word comes out low byte first: A55A gives 5A, A5 and 001B gives 1B, 00.
            Assert.Equal(new byte[] { 0x5A, 0xA5, 0xEE, 0xFF, 0x1B, 0x00, 0xFF, 0xFF }, new Config { CurrentConfigWord = word }.GetWholeWordBytes());
            // Word 1 is FFEE here, bit 4 clear and bit 5 set; the asserts expect a match against 0
            // only at bit 4.
            Assert.True(Config.CheckMatch(word, 1, 4, 0));
            Assert.False(Config.CheckMatch(word, 1, 5, 0));
        }

        [Fact]
        public void ApplyConvertsMovesAFieldWhoseSourceBitIsNotItsLength()
        {
            PageOperationInfo info = new PageOperationInfo();
            info.ConvertRules.Add(new ConvertRule { Source = "0;7", Target = "1;3", Length = 4, Type = ConvertRule.RuleType.Copy });
            info.ConvertRules.Add(new ConvertRule { Source = "0;7", Target = "1;15", Length = 2, Type = ConvertRule.RuleType.Negate });
            string word = "00A0FFFF";
            info.ApplyConverts(ref word);
            // Word 0 is 00A0: bits 7 down to 4 are 1010, copied into bits 3 to 0 of word 1, giving
            // FFFA; bits 7 and 6 are 10, negated to 01 in bits 15 and 14, giving 7FFA.
            Assert.Equal("00A07FFA", word);
        }
    }
}
