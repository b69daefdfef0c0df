// Stands in for the engine's TextAsset: a file's bytes, and its text as UTF-8.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] aBytes;

		internal TextAsset(byte[] bytes)
		{
			aBytes = bytes;
		}

		public byte[] bytes { get { return (byte[])aBytes.Clone(); } }

		public string text
		{
			get { return new System.IO.StreamReader(new System.IO.MemoryStream(aBytes), System.Text.Encoding.UTF8, true).ReadToEnd(); }
		}
	}
}
