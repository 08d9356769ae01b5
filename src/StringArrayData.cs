/*
 * XML shape for a text list: a root "string" element holds M elements, and each one keeps its text
 * in a T attribute.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
[XmlRootAttribute("M")]
public class StringArrayData_
{
	[XmlAttribute("T")]
	public string		t;
}

[System.Serializable]
[XmlRootAttribute("string")]
public class StringArrayData
{
	[XmlElement("M")]
	public StringArrayData_[]		text;

	/// <summary>
	/// Stays 0.01 when ve is absent.
	/// </summary>
	[XmlAttribute("ve")]
	public float		_ve = 0.01f;
}
