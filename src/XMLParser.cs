using System.Xml;

[System.Serializable]
public class XMLParser
{
	/// <summary>
	/// Reads an XML text into nodes: each element is kept under its name in a list of nodes (so
	/// "doc>0>items>0>item" walks it), each attribute under "@" + its name, and the element's
	/// text under "_text".
	/// </summary>
	virtual public XMLNode Parse(string content)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(content);

		XMLNode root = new XMLNode();
		AddElement(root, document.DocumentElement);
		return root;
	}

	private void AddElement(XMLNode parent, XmlElement element)
	{
		XMLNode node = new XMLNode();

		foreach(XmlAttribute attribute in element.Attributes) node["@" + attribute.Name] = attribute.Value;

		string text = string.Empty;
		foreach(XmlNode child in element.ChildNodes)
		{
			if(child is XmlElement) AddElement(node, (XmlElement)child);
			else if(child is XmlText || child is XmlCDataSection) text += child.Value;
		}
		node["_text"] = text;

		XMLNodeList list = parent[element.Name] as XMLNodeList;
		if(list == null)
		{
			list = new XMLNodeList();
			parent[element.Name] = list;
		}
		list.Push(node);
	}
}
