using System.Text;
using DoWhatPlc;
using ObmeLix.Profinet.Keyence;
using Xunit;

namespace Mes.Tests
{
    public class DoWhatPlcTests
    {
        [Fact]
        public void GetCmdStringList_KeepsPipesInFourthField()
        {
            // Only the first three pipes split the text. The fourth field keeps its own pipes.
            var lst = MessageText.GetCmdStringList("PLC|5|OP10|{\"TagValue\":\"a|b\"}");
            Assert.Equal(new[] { "PLC", "5", "OP10", "{\"TagValue\":\"a|b\"}" }, lst);
        }

        [Fact]
        public void KeyenceTransform_ReadsHostLinkReplyAndBuildsWriteCommand()
        {
            var t = new KeyenceNanoByteTransform();
            // The reply holds space-separated ASCII values. Fields 2 and 3 are read as bools: "1"
            // gives true, "0" gives false.
            byte[] reply = Encoding.ASCII.GetBytes("12 -3 1 0");
            Assert.Equal(new short[] { 12, -3 }, t.TransInt16(reply, 0, 2));
            Assert.True(t.TransBool(reply, 2));
            Assert.False(t.TransBool(reply, 3));
            // The command is the count followed by the values: two values give "WRS 2 7 -8".
            Assert.Equal("WRS 2 7 -8", Encoding.ASCII.GetString(t.TransByte(new short[] { 7, -8 })));
            // The literal 70000 is an int, not a short, so this goes through the int overload.
            Assert.Equal("DWRS 1 70000", Encoding.ASCII.GetString(t.TransByte(70000)));
        }
    }
}
