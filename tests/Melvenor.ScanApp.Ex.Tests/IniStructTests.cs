using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Melvenor.ScanApp.Ex.Tests
{
    public class IniStructTests
    {
        [Fact]
        public void KeysValuesAndCommentsStayTogetherInKeyOrder()
        {
            IniStruct section = new IniStruct { Section = "Scan" };
            section.Add("Resolution", "300", "; dots per inch");
            section.Add("Color", "1", "; colour mode");

            // Keys are kept in name order, not insertion order, so index 1 is Resolution and index
            // 0 is Color.
            section["Color"] = "2";
            section[1] = "600";

            // ToString gives the section name.
            Assert.Equal("Scan", section.ToString());
            Assert.Equal("2", section[0]);
            Assert.Equal("600", section["Resolution"]);
            Assert.Equal("; colour mode", section.GetComment("Color"));
            Assert.Equal("; dots per inch", section.GetComment("Resolution"));
            Assert.Equal(new[] { "Color", "Resolution" }, section.Cast<KeyValuePair<string, string>>().Select(p => p.Key));
        }

        [Fact]
        public void AMissingKeyReadsEmptyAndIgnoresAWrite()
        {
            IniStruct section = new IniStruct();
            section.Add("Language", "en", "");

            // Writes to an absent key or an out-of-range index are dropped rather than adding
            // entries.
            section["Missing"] = "x";
            section[5] = "y";

            Assert.False(section.ContainKey("Missing"));
            Assert.Equal("", section["Missing"]);
            Assert.Equal("", section[5]);
            Assert.Equal("", section.GetComment("Missing"));
        }
    }
}
