// Stands in for the server-list (launch) server GLSLoader asks over HTTP: a plain HTTP/1.1 server
// on 127.0.0.1 that answers every GET, in origin form or in absolute form (as a proxy is asked),
// with the XML the game reads: result 0, the game server's address under "server2", the client
// version and update address it is given (by default the version the request named and none, so
// no update is asked for) and the notices it keeps.
// The client reaches it through a setting of the machine, not of the code: the hosts file maps the
// host of the code's URL (gls.example) to 127.0.0.1 and this server listens on the URL's port
// (Start(9091)). A proxy setting (http_proxy=http://127.0.0.1:<Port>) reaches it as well.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

namespace Servers
{
	public class LaunchServer : LoopbackServer
	{
		class NoticeEntry
		{
			public uint m_type;
			public uint m_sn;
			public string m_title;
			public string m_contents;
		}

		string m_gameHost;
		int m_gamePort;
		List<NoticeEntry> m_notices = new List<NoticeEntry>();

		// The client version named instead of the request's, and the update address named with it.
		public string UpdateVersion = null;
		public string UpdateURL = string.Empty;

		public LaunchServer(string gameHost, int gamePort)
		{
			m_gameHost = gameHost;
			m_gamePort = gamePort;
		}

		public void AddNotice(uint type, uint sn, string title, string contents)
		{
			lock (m_notices)
			{
				m_notices.Add(new NoticeEntry() { m_type = type, m_sn = sn, m_title = title, m_contents = contents });
			}
		}

		protected override void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string requestLine = reader.ReadLine() ?? string.Empty;
					while (!string.IsNullOrEmpty(reader.ReadLine()))
					{
					}
					string[] parts = requestLine.Split(' ');
					string target = parts.Length > 1 ? parts[1] : "/";
					string query = target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : string.Empty;
					string clientVersion = "0.0.0.0";
					foreach (string pair in query.Split('&'))
					{
						if (pair.StartsWith("clientver="))
						{
							clientVersion = Uri.UnescapeDataString(pair.Substring(10));
						}
					}
					byte[] body = Encoding.UTF8.GetBytes(Answer(clientVersion));
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(body, 0, body.Length);
				}
				catch (Exception)
				{
				}
			}
		}

		string Answer(string clientVersion)
		{
			StringBuilder xml = new StringBuilder();
			xml.Append("<gls result=\"0\">");
			xml.Append("<server2 ip=\"" + SecurityElement.Escape(m_gameHost) + "\" port=\"" + m_gamePort + "\"/>");
			xml.Append("<client version=\"" + SecurityElement.Escape(UpdateVersion ?? clientVersion) + "\"><mod_update_url>" + SecurityElement.Escape(UpdateURL) + "</mod_update_url></client>");
			xml.Append("<notices>");
			lock (m_notices)
			{
				foreach (NoticeEntry notice in m_notices)
				{
					xml.Append("<notice type=\"" + notice.m_type + "\" sn=\"" + notice.m_sn + "\"><title>" + SecurityElement.Escape(notice.m_title) + "</title><contents>"
						+ SecurityElement.Escape(notice.m_contents) + "</contents><link_url></link_url><image_url></image_url></notice>");
				}
			}
			xml.Append("</notices></gls>");
			return xml.ToString();
		}
	}
}
