/*
 * Checks that FastCryptUtil round-trips text and bytes and that Config parses key=value text, both
 * from a string and from a resource file.
 */
using System.Text;
using com.brabenor.tool;
using Xunit;

namespace Game.Tests
{
	public class ToolTests
	{
		[Fact]
		public void FastCryptRoundTrip()
		{
			string text = "order 42,支付,receipt=abc";
			string sealed_text = FastCryptUtil.encrypt(text);
			Assert.NotEqual(text, sealed_text);
			Assert.Equal(text, FastCryptUtil.decrypt(sealed_text));
			byte[] data = Encoding.UTF8.GetBytes(text);
			byte[] enc = FastCryptUtil.encrypt(data);
			Assert.NotEqual(data, enc);
			Assert.Equal(data, FastCryptUtil.decrypt(enc));
		}

		[Fact]
		public void ConfigReadsKeyValueLines()
		{
			// The input mixes CRLF and LF endings and includes a blank line, a value containing
			// '=' and '&', a line with no '=', and an empty value.
			Config c = Config.CreateConfigWithText("ip = 10.0.0.1\r\n\r\nurl=http://h/?a=1&b=2\nno equals sign\nempty=");
			// Spaces around '=' are trimmed, and only the first '=' splits the line.
			Assert.Equal("10.0.0.1", c.GetValue("ip"));
			Assert.Equal("http://h/?a=1&b=2", c.GetValue("url"));
			Assert.Equal("", c.GetValue("empty"));
			// A missing key yields an empty string, the same as an empty value.
			Assert.Equal("", c.GetValue("missing"));

			Setup.WriteResource("Data/config_tool_test", "Platform=YJ\nport=7701\n");
			Config f = Config.CreateConfigWithFile("Data/config_tool_test");
			Assert.Equal("YJ", f.GetValue("Platform"));
			Assert.Equal("7701", f.GetValue("port"));
		}
	}
}
