using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// Encapsulates the 'named' message filters as editable class with serialization methods
/// A bool value allows for filtering to be turned off dynamically avoiding the need to 
/// access the logging system in any way.
[Serializable]
public class NamedFilter
{
	/// <summary>
	/// The parameterless constructor is required by XmlSerializer.
	/// </summary>
	public NamedFilter() {}
	
	public NamedFilter(MessageFilter filter, bool enabled)
	{
		Filter = filter;
		Enabled = enabled;
	}
	
	public MessageFilter Filter { get; set; }
	
	public bool Enabled { get; set; }
}

/// This class is used to allow the modification of a CalletorConfig.xml file
/// where custom debug filters can be created. 
[Serializable]
public class DebugConfig
{
	private List<NamedFilter> mNamedFilters = new List<NamedFilter>();

	// helper method which creates and populates an instance of this class from an xml file
	public static DebugConfig Read(TextAsset textAsset)
	{
		DebugUtils.Log(string.Format("DebugConfig.Read - {0}", textAsset.name));

		XmlSerializer x = new XmlSerializer(typeof(DebugConfig));
		using(MemoryStream memoryStream = new MemoryStream (textAsset.bytes))
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// Turning off DTDs and external resolution stops the config from pulling in outside
			// entities.
			settings.ProhibitDtd = true;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(memoryStream, settings))
			{
				DebugConfig debugConfig = (DebugConfig) x.Deserialize(reader); 
				return debugConfig;
			}
		}
	}
	
	public bool SkipAnims { get; set; } 
	
	/// A list of filter names for easier filtering in the debug system
	public List<NamedFilter> NamedFilters 
	{ 
		get { return mNamedFilters; }
		set { mNamedFilters = value; }
	}
	
	/// Serializes and saves updated data back to the xml file
	public void Write(string fileName)
	{
		// Deleting first keeps any leftover tail of a longer old file out of the new one.
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
		
		XmlSerializer x = new XmlSerializer(typeof(DebugConfig));
		XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
		// Adding an empty namespace leaves the default xsi and xsd declarations out of the output.
		ns.Add("", "");
		
		using(FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate))
		{
			x.Serialize(fileStream, this, ns);
		}		
	}
	
	/// returns the build debug message filter 
	public MessageFilter GetFilter()
	{
		MessageFilter filter = MessageFilter.None;
		bool noneFilterIsSet = false;

		foreach(NamedFilter namedFilter in mNamedFilters)
		{
			if (!namedFilter.Enabled)
			{
				continue;
			}
			
			if (namedFilter.Filter == MessageFilter.None)
			{
				noneFilterIsSet = true;
			}
			
			// if we are enabling all then no need to process the others
			if(namedFilter.Filter == MessageFilter.All)
			{
				DebugUtils.Log("DebugUtils - Enabling all filters");
				return MessageFilter.All;
			}
			
			// 'add' the filter onto the existing filters
			filter |= namedFilter.Filter;
		}
		
		if (noneFilterIsSet)
		{
			DebugUtils.Log("DebugUtils - Disabling all filters");
			return MessageFilter.None;
		}
		
		return filter;
	}
}
