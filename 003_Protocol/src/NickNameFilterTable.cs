/*
 * Serializable record read from or written to XML as a NickNameFilter element, with a numeric
 * RefID attribute and a FilterNickName string attribute.
 */
using System;
using System.Xml.Serialization;
	
[System.Serializable]
[XmlRoot("NickNameFilter")]
public class NickNameFilterTable {
	uint m_RefID;
	String m_FilterNickName;

	public NickNameFilterTable(){}

	[ XmlAttribute("RefID") ]
	public uint RefID {
		get { return this.m_RefID; }
		set { m_RefID = value; }
	}

	[ XmlAttribute("FilterNickName") ]
	public String FilterNickName {
		get { return this.m_FilterNickName; }
		set { m_FilterNickName = value; }
	}
}
