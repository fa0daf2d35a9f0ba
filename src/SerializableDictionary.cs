/*
 * A Dictionary that XmlSerializer can read and write, stored as item elements that each hold a key
 * element and a value element. Keys and values go through their own XmlSerializer, so each is
 * wrapped in that type's root element.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;

[XmlRoot("dictionary")]
public class SerializableDictionary<TKey, TValue>
	: Dictionary<TKey, TValue>, IXmlSerializable
{
	public XmlSchema GetSchema()
	{
		return null;
	}
	
	public void ReadXml(XmlReader reader)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
		
		// Read before Read() moves past the element; an empty dictionary element returns with
		// nothing added.
		bool wasEmpty = reader.IsEmptyElement;
		reader.Read();
		
		if (wasEmpty)
			return;
		
		while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
		{
			reader.ReadStartElement("item");
			
			reader.ReadStartElement("key");
			TKey key = (TKey)keySerializer.Deserialize(reader);
			reader.ReadEndElement();
			
			reader.ReadStartElement("value");
			TValue value = (TValue)valueSerializer.Deserialize(reader);
			reader.ReadEndElement();
			
			// Add throws if the XML holds the same key twice.
			this.Add(key, value);
			
			reader.ReadEndElement();
			// Skips whitespace so the loop test sees the next item or the closing tag.
			reader.MoveToContent();
		}
		reader.ReadEndElement();
		
	}
	
	/// <summary>
	/// Writes only the items; the outer dictionary element is written by the XmlSerializer that
	/// calls this method.
	/// </summary>
	public void WriteXml(XmlWriter writer)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
		
		foreach (TKey key in Keys)
		{
			writer.WriteStartElement("item");
			
			writer.WriteStartElement("key");
			keySerializer.Serialize(writer, key);
			writer.WriteEndElement();
			
			writer.WriteStartElement("value");
			TValue value = this[key];
			valueSerializer.Serialize(writer, value);
			writer.WriteEndElement();
			
			writer.WriteEndElement();
		}
	}
	
}
