/*
 * An XML-serialized table under the root Data, holding NickNameFilter entries inside
 * NickNameFilters. The List property returns a new array and stores a new copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
[XmlRoot("Data")]
public class NickNameFilterTables
{
	private List<NickNameFilterTable> m_List;
	[XmlArrayItem("NickNameFilter"), XmlArray("NickNameFilters")]
	public NickNameFilterTable[] List
	{
		get
		{
			return this.m_List.ToArray();
		}
		set
		{
			this.m_List = new List<NickNameFilterTable>(value);
		}
	}
	~NickNameFilterTables()
	{
		if (this.m_List != null) this.m_List.Clear();
	}
}
