/*
 * Writes UTF-16 strings and an int to a stream, then checks that SEBinaryReader reads, trims and
 * skips them in order, and that its version stack works.
 */
using System.IO;
using System.Text;
using Xunit;

public class SEBinaryReaderTests
{
	// A string as the game's data holds it: a byte count, then UTF-16 chars and a terminator.
	static void WriteString(BinaryWriter w, string s)
	{
		byte[] bytes = Encoding.Unicode.GetBytes(s + "\0");
		// "Bass" gives a count of 10 bytes: four chars plus the terminator, at two bytes each. An
		// empty string writes a bare zero count.
		w.Write((uint)(s.Length == 0 ? 0 : bytes.Length));
		if (s.Length > 0)
		{
			w.Write(bytes);
		}
	}

	[Fact]
	public void ReadsLengthPrefixedStringsAndKeepsItsVersionStack()
	{
		var data = new MemoryStream();
		var w = new BinaryWriter(data);
		WriteString(w, "Bass");
		WriteString(w, "");
		WriteString(w, "Marlin.ani");
		WriteString(w, "skipped");
		w.Write(77);
		data.Position = 0;

		var reader = new SEBinaryReader(data, Encoding.Unicode);
		Assert.Equal("Bass", reader.ReadBinaryString());
		Assert.Equal("", reader.ReadBinaryString());
		// The last four characters of "Marlin.ani" are expected to be dropped.
		Assert.Equal("Marlin", reader.ReadBinaryString(4));
		// Skipping "skipped" must land exactly on the int 77.
		reader.SeekBinaryString();
		Assert.Equal(77, reader.ReadInt32());

		Assert.Equal(0, reader.CurrentVersion);
		reader.PushCurrentVersion(3);
		reader.PushCurrentVersion(5);
		Assert.Equal(5, reader.CurrentVersion);
		reader.PopCurrentVersion();
		Assert.Equal(3, reader.CurrentVersion);
		reader.PopCurrentVersion();
		// A third pop after only two pushes is expected to leave CurrentVersion at 0.
		reader.PopCurrentVersion();
		Assert.Equal(0, reader.CurrentVersion);
	}
}
