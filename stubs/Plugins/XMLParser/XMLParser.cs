// Replacement for the lightweight XML parser asset, reading through System.Xml. A node maps each child tag
// to the list of those children, "_text" to its text and "@name" to an attribute; GetValue walks a path such
// as "levels>0>numberOfLevels>0>_text" (tag, index, tag, index, ...).
using System.Collections;
using System.Xml;

public class XMLNode : Hashtable
{
	public string GetValue(string p_path)
	{
		object current = this;
		string[] parts = p_path.Split('>');
		for (int i = 0; i < parts.Length && current != null; i++)
		{
			if (current is ArrayList) current = ((ArrayList)current)[int.Parse(parts[i])];
			else current = ((Hashtable)current)[parts[i]];
		}
		return current as string;
	}
}

public class XMLParser
{
	public XMLNode Parse(string p_content)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(p_content);
		XMLNode root = new XMLNode();
		root["_text"] = "";
		Add(root, doc.DocumentElement);
		return root;
	}

	static void Add(XMLNode p_parent, XmlElement p_element)
	{
		XMLNode node = new XMLNode();
		string text = "";
		foreach (XmlAttribute attribute in p_element.Attributes) node["@" + attribute.Name] = attribute.Value;
		foreach (XmlNode child in p_element.ChildNodes)
		{
			if (child is XmlElement) Add(node, (XmlElement)child);
			else if (child is XmlText || child is XmlCDataSection) text += child.Value;
		}
		node["_text"] = text.Trim();
		if (!p_parent.ContainsKey(p_element.Name)) p_parent[p_element.Name] = new ArrayList();
		((ArrayList)p_parent[p_element.Name]).Add(node);
	}
}
