// Stand-in for IIS's metabase as ADSI shows it through System.DirectoryServices on IIS:// paths, which
// only Windows has. It holds only the members that ServicesList calls, and reads a flat XML metabase
// named by the environment variable IIS_METABASE on each use: one element per metabase node, the
// element's name its SchemaClassName, its Location attribute its metabase path (/LM/W3SVC/1/ROOT/...),
// its other attributes its properties. IIS://server/rest is the node /LM/rest, whatever the case.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace System.DirectoryServices
{
	public class DirectoryEntry
	{
		private string path;

		public DirectoryEntry(string path)
		{
			this.path = path;
		}

		public string Path
		{
			get { return path; }
		}

		public string Name
		{
			get
			{
				string location = Node().GetAttribute("Location");
				return location.Substring(location.LastIndexOf('/') + 1);
			}
		}

		public string SchemaClassName
		{
			get { return Node().Name; }
		}

		public DirectoryEntry Parent
		{
			get
			{
				Node();
				return new DirectoryEntry(path.Substring(0, path.LastIndexOf('/')));
			}
		}

		// The nodes one level below this one, each with this entry's Path plus its own name.
		public IEnumerable<DirectoryEntry> Children
		{
			get
			{
				XmlElement node = Node();
				string location = node.GetAttribute("Location") + "/";
				List<DirectoryEntry> children = new List<DirectoryEntry>();
				foreach (XmlElement child in node.OwnerDocument.DocumentElement.SelectNodes("*[@Location]"))
				{
					string childLocation = child.GetAttribute("Location");
					if (childLocation.StartsWith(location, StringComparison.OrdinalIgnoreCase)
						&& childLocation.IndexOf('/', location.Length) < 0)
						children.Add(new DirectoryEntry(path + "/" + childLocation.Substring(location.Length)));
				}
				return children;
			}
		}

		public PropertyCollection Properties
		{
			get { return new PropertyCollection(Node()); }
		}

		// Finds this entry's node in the metabase file, throwing as ADSI does for another server or a
		// path that the metabase lacks.
		private XmlElement Node()
		{
			string[] parts = path.Split(new char[] { '/' }, 4);
			string server = parts[2];
			if (String.Compare(server, "localhost", true) != 0 && String.Compare(server, Environment.MachineName, true) != 0)
				throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));

			string location = "/LM" + (parts.Length > 3 ? "/" + parts[3] : "");
			XmlDocument metabase = new XmlDocument();
			metabase.Load(Environment.GetEnvironmentVariable("IIS_METABASE"));
			foreach (XmlElement node in metabase.DocumentElement.SelectNodes("*[@Location]"))
			{
				if (String.Compare(node.GetAttribute("Location"), location, true) == 0)
					return node;
			}
			throw new COMException("The system cannot find the path specified.", unchecked((int)0x80070003));
		}
	}

	public class PropertyCollection
	{
		private XmlElement node;

		internal PropertyCollection(XmlElement node)
		{
			this.node = node;
		}

		// A property the node lacks has a null Value; one of several lines has several values, which
		// Value gives as an array, as ADSI does; a relative Path is taken from the metabase file's folder.
		public PropertyValueCollection this[string propertyName]
		{
			get
			{
				XmlAttribute attribute = node.Attributes[propertyName];
				string value = attribute == null ? null : attribute.Value;
				if (value != null && propertyName == "Path")
				{
					string folder = System.IO.Path.GetDirectoryName(new Uri(node.OwnerDocument.BaseURI).LocalPath);
					value = System.IO.Path.GetFullPath(System.IO.Path.Combine(folder, value));
				}
				if (value != null && value.IndexOf('\n') >= 0)
					return new PropertyValueCollection(value.Split('\n'));
				return new PropertyValueCollection(value);
			}
		}
	}

	public class PropertyValueCollection
	{
		private object value;

		internal PropertyValueCollection(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return value; }
		}
	}
}
