// Stands in for the engine's WWWForm: form fields and files, encoded for a POST by WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> listNames = new List<string>();
		readonly List<byte[]> listValues = new List<byte[]>();
		readonly List<bool> listBinary = new List<bool>();
		readonly string strBoundary = "form-" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value)
		{
			Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), false);
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			Add(fieldName, contents ?? new byte[0], true);
		}

		void Add(string strName, byte[] value, bool bBinary)
		{
			listNames.Add(strName);
			listValues.Add(value);
			listBinary.Add(bBinary);
		}

		bool bMultipart { get { return listBinary.Contains(true); } }

		/// <summary>multipart/form-data once a file is added, otherwise url-encoded.</summary>
		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> dic = new Dictionary<string, string>();
				dic["Content-Type"] = bMultipart ? "multipart/form-data; boundary=\"" + strBoundary + "\"" : "application/x-www-form-urlencoded";
				return dic;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream ms = new MemoryStream();
				for (int i = 0; i < listNames.Count; i++)
				{
					if (!bMultipart)
					{
						Write(ms, (i > 0 ? "&" : "") + Uri.EscapeDataString(listNames[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(listValues[i])));
						continue;
					}
					Write(ms, "--" + strBoundary + "\r\nContent-Disposition: form-data; name=\"" + listNames[i] + "\"");
					// Text parts get no Content-Type line here; Unity's WWWForm gives each one a
					// UTF-8 text/plain header.
					Write(ms, listBinary[i] ? "; filename=\"file.dat\"\r\nContent-Type: application/octet-stream\r\n\r\n" : "\r\n\r\n");
					ms.Write(listValues[i], 0, listValues[i].Length);
					Write(ms, "\r\n");
				}
				if (bMultipart)
					Write(ms, "--" + strBoundary + "--\r\n");
				return ms.ToArray();
			}
		}

		static void Write(MemoryStream ms, string s)
		{
			byte[] a = Encoding.UTF8.GetBytes(s);
			ms.Write(a, 0, a.Length);
		}
	}
}
