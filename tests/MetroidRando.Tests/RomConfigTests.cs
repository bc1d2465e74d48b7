using Xunit;

namespace MetroidRando.Tests
{
    public class RomConfigTests
    {
        [Fact]
        public void Entries_AreReadIntoTheirGroup()
        {
            var config = new RomConfig("// comment\n#2\n$1A2B @ 05, 3\n#0\n");

            Assert.Empty(config.GetGroup(0));
            PowerupLocation entry = Assert.Single(config.GetGroup(2));
            Assert.Equal(new[] { 0x1A2B, 5, 3 }, new[] { entry.Offset, entry.MapX, entry.MapY });
        }

        [Theory]
        [InlineData("$1A2B @ 05, 3")]           // entry before any group
        [InlineData("#3")]                      // group number out of range
        [InlineData("#1\n$1A2B @ x5, 3")]       // bad hex number
        [InlineData("#1\n$1234567 @ 05, 3")]    // hex number too large
        [InlineData("#1\n$1A2B 05, 3")]         // missing @
        [InlineData("#1\n$1A2B @ 05, 3 9")]     // trailing text
        public void BadConfig_Throws(string text)
        {
            Assert.Throws<RomConfigParseException>(() => new RomConfig(text));
        }
    }
}
