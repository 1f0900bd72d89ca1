using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A Dictionary that XmlSerializer can read and write, as
/// &lt;dictionary&gt;&lt;item&gt;&lt;key&gt;...&lt;/key&gt;&lt;value&gt;...&lt;/value&gt;&lt;/item&gt;...&lt;/dictionary&gt;,
/// each key and value written by the XmlSerializer of its own type.
/// </summary>
[XmlRoot("dictionary")]
public class DictionarySerializable<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	const string ITEM = "item";
	const string KEY = "key";
	const string VALUE = "value";

	public XmlSchema GetSchema()
	{
		return null;
	}

	public void ReadXml(XmlReader reader)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

		bool isEmpty = reader.IsEmptyElement;
		reader.Read();
		if (isEmpty)
		{
			return;
		}

		reader.MoveToContent();
		while (reader.NodeType != XmlNodeType.EndElement)
		{
			reader.ReadStartElement(ITEM);
			reader.ReadStartElement(KEY);
			TKey key = (TKey)keySerializer.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadStartElement(VALUE);
			TValue value = (TValue)valueSerializer.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadEndElement();
			// Add throws on a repeated key, so each key may appear only once in the data.
			Add(key, value);
			reader.MoveToContent();
		}
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
		// No namespace declarations on the keys and values, so the file stays plain.
		XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
		namespaces.Add(string.Empty, string.Empty);

		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			writer.WriteStartElement(ITEM);
			writer.WriteStartElement(KEY);
			keySerializer.Serialize(writer, pair.Key, namespaces);
			writer.WriteEndElement();
			writer.WriteStartElement(VALUE);
			valueSerializer.Serialize(writer, pair.Value, namespaces);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}
}
