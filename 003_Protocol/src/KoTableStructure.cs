/*
 * Describes the layout of XML data tables for System.Xml.Serialization. Each nested ...DataList
 * class is a document root named Data that wraps one array of row objects, and each row class maps
 * XML attributes onto public fields. A resource table, for example, reads as
 * <Data><Resources><Resource Index="1" KeyString="..." Path="..." Name="..."/></Resources></Data>.
 * Deserializing fills the rows through the List setter, and serializing reads them through its
 * getter.
 */
using System.IO;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class KoTableStructure
{
	[XmlRootAttribute("Data")]
	public class ResourceDataList
	{
		/// <summary>
		/// Backing store for List; it stays null until XmlSerializer or a caller assigns List.
		/// </summary>
		List<ResourceData> m_List;

		[XmlArrayItemAttribute("Resource")]
		[XmlArrayAttribute("Resources")]
		public ResourceData[] List
		{
			get
			{
				// Returns a fresh array copy, so changing the returned array does not change the
				// stored rows.
				return m_List.ToArray();
			}
			set
			{
				// Copies the incoming array into a new list instead of keeping the caller's array.
				m_List = new List<ResourceData>(value);
			}
		}

		~ResourceDataList()
		{
			if (m_List != null) m_List.Clear();
		}
	}
[System.Serializable]
[XmlRootAttribute("Resource")]
public class ResourceData
{
[XmlAttributeAttribute("Index")]
public int Index;
[XmlAttributeAttribute("KeyString")]
public string KeyString;
/// <summary>
/// The XML attribute Path fills the lower-case field path; only the attribute names have to match
/// the data.
/// </summary>
[XmlAttributeAttribute("Path")]
public string path;
[XmlAttributeAttribute("Name")]
public string Name;
}
	[XmlRootAttribute("Data")]
	public class StructureAnimInfoDataList
	{
		List<StructureAnimInfosData> m_List;

		[XmlArrayItemAttribute("StructureAnimInfo")]
		[XmlArrayAttribute("StructureAnimInfos")]
		public StructureAnimInfosData[] List
		{
			get
			{
				return m_List.ToArray();
			}
			set
			{
				m_List = new List<StructureAnimInfosData>(value);
			}
		}

		~StructureAnimInfoDataList()
		{
			if (m_List != null) m_List.Clear();
		}
	}
[System.Serializable]
[XmlRootAttribute("StructureAnimInfo")]
public class StructureAnimInfosData
{
[XmlAttributeAttribute("Index")]
public int Index;
[XmlAttributeAttribute("KeyString")]
public string KeyString;
[XmlAttributeAttribute("Idle")]
public string Idle;
[XmlAttributeAttribute("Make")]
public string Make;
}
	[XmlRootAttribute("Data")]
	public class StructureInfosDataList
	{
		List<StructureInfoData> m_List;

		[XmlArrayItemAttribute("StructureInfo")]
		[XmlArrayAttribute("StructureInfos")]
		public StructureInfoData[] List
		{
			get
			{
				return m_List.ToArray();
			}
			set
			{
				m_List = new List<StructureInfoData>(value);
			}
		}

		~StructureInfosDataList()
		{
			if (m_List != null) m_List.Clear();
		}
	}
[System.Serializable]
[XmlRootAttribute("StructureInfo")]
public class StructureInfoData
{
[XmlAttributeAttribute("Index")]
public int Index;
[XmlAttributeAttribute("KeyString")]
public string KeyString;
[XmlAttributeAttribute("NextLevelKey")]
public string NextLevelKey;
[XmlAttributeAttribute("Make")]
public string Make;
/// <summary>
/// Int fields such as sizeX and Price need attribute text that parses as an integer, or
/// XmlSerializer fails the whole deserialization.
/// </summary>
[XmlAttributeAttribute("sizeX")]
public int sizeX;
[XmlAttributeAttribute("sizeY")]
public int sizeY;
[XmlAttributeAttribute("StructureType")]
public string StructureType;
[XmlAttributeAttribute("NextLevelTexture")]
public string NextLevelTexture;
[XmlAttributeAttribute("Tech")]
public int Tech;
[XmlAttributeAttribute("Level")]
public int Level;
[XmlAttributeAttribute("Price")]
public int Price;
[XmlAttributeAttribute("Cash")]
public int Cash;
[XmlAttributeAttribute("heartpoint")]
public int heartpoint;
[XmlAttributeAttribute("friend")]
public int friend;
[XmlAttributeAttribute("IsSale")]
public int IsSale;
[XmlAttributeAttribute("SalePercent")]
public int SalePercent;
[XmlAttributeAttribute("BuildTime")]
public int BuildTime;
/// <summary>
/// IsSell and IsItemBuild stay raw strings, unlike the integer IsSale, so their flag text passes
/// through unconverted.
/// </summary>
[XmlAttributeAttribute("IsSell")]
public string IsSell;
[XmlAttributeAttribute("SellCost")]
public int SellCost;
[XmlAttributeAttribute("Sound")]
public string Sound;
[XmlAttributeAttribute("IsItemBuild")]
public string IsItemBuild;
[XmlAttributeAttribute("BuildLimit")]
public int BuildLimit;
[XmlAttributeAttribute("Push")]
public int Push;
}
}
