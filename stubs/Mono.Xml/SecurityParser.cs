// Stands in for Mono.Xml.SecurityParser (Mono's small XML parser): parses XML text into a
// System.Security.SecurityElement tree, handing the parsing on to System.Xml.
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml
{
	public class SecurityParser
	{
		private SecurityElement root;

		public void LoadXml(string strXml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(strXml);
			root = ToElement(doc.DocumentElement);
		}

		public SecurityElement ToXml()
		{
			return root;
		}

		// Attribute values and text are stored escaped, as SecurityElement expects; its getters unescape them.
		private static SecurityElement ToElement(XmlElement xe)
		{
			SecurityElement se = new SecurityElement(xe.Name);
			foreach (XmlAttribute xa in xe.Attributes)
			{
				se.AddAttribute(xa.Name, SecurityElement.Escape(xa.Value));
			}
			StringBuilder sbText = null;
			foreach (XmlNode node in xe.ChildNodes)
			{
				if (node is XmlElement)
				{
					se.AddChild(ToElement((XmlElement)node));
				}
				else if (node is XmlText || node is XmlCDataSection)
				{
					if (sbText == null)
					{
						sbText = new StringBuilder();
					}
					sbText.Append(node.Value);
				}
			}
			if (sbText != null)
			{
				se.Text = SecurityElement.Escape(sbText.ToString());
			}
			return se;
		}
	}
}
