// Stand-in for Mono's Mono.Xml.SecurityParser: parses XML text with System.Xml into a System.Security.SecurityElement tree.
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml {
	public class SecurityParser {
		private SecurityElement root;

		public void LoadXml(string xml) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			root = Convert(doc.DocumentElement);
		}

		public SecurityElement ToXml() { return root; }

		private static SecurityElement Convert(XmlElement e) {
			SecurityElement se = new SecurityElement(e.Name);
			foreach (XmlAttribute a in e.Attributes) se.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
			StringBuilder text = new StringBuilder();
			foreach (XmlNode n in e.ChildNodes) {
				if (n is XmlElement c) se.AddChild(Convert(c));
				else if (n is XmlText || n is XmlCDataSection) text.Append(n.Value);
			}
			if (text.Length > 0) se.Text = SecurityElement.Escape(text.ToString());
			return se;
		}
	}
}
