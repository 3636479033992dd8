/*
 * Maps an XML database export onto nested classes with XmlSerializer: an export-database element
 * holds tables, each table holds rows, and each row holds col elements that carry a name attribute
 * and text content. Serializer.Deserialize opens the file, turns off DTD processing and external
 * resolution, and parses it into that model. If parsing throws, it returns null. An error while
 * opening the file happens before the try block, so it still propagates.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace Xml2CSharp
{
	[XmlRoot(ElementName="col")]
	public class Col {
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }
		/// <summary>
		/// Holds the element's text content; the loader later turns a null Text into an empty
		/// string for the comment column.
		/// </summary>
		[XmlText]
		public string Text { get; set; }
	}
	
	[XmlRoot(ElementName="row")]
	public class Row {
		[XmlElement(ElementName="col")]
		public List<Col> Col { get; set; }
	}
	
	[XmlRoot(ElementName="table")]
	public class Table {
		[XmlElement(ElementName="row")]
		public List<Row> Row { get; set; }
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }
	}
	
	[XmlRoot(ElementName="export-database")]
	public class Exportdatabase {
		[XmlElement(ElementName="table")]
		public List<Table> Table { get; set; }
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }
	}

    public static class Serializer
    {
        public static Exportdatabase Deserialize(string path)
        {
            using (var reader = File.OpenRead(path))
            {
                var serializer = new XmlSerializer(typeof(Exportdatabase));
                using (System.IO.TextReader textReader = new System.IO.StreamReader(reader))
                {
                    try
                    {
                        XmlReaderSettings settings = new XmlReaderSettings
                        {
                            DtdProcessing = DtdProcessing.Ignore,
                            XmlResolver = null
                        };
                        using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                        {
                            // A wrong root element or malformed XML throws inside the try and ends
                            // in the null return, so callers must check for null.
                            return serializer.Deserialize(xmlReader) as Exportdatabase;
                        }
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }
    }
}
