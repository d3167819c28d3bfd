/*
 * XML-serializable manifest types. Each QUAREVANAsset is one entry with name, revision and entity
 * attributes. LorvoVioXml holds the local revision and entry list. QUAREVANAssetPatch groups
 * entries under a revision, and QUAREVANAssetPatchXml collects patches so that each asset name
 * stays only in the latest added patch. The List getters return copies, so editing a returned
 * array leaves the object unchanged.
 */
using System.Xml;
using System.Xml.Serialization;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace ClientFrameWork.Asset
{
	[XmlRoot("QUAREVANAsset")]
	[Serializable]
	public class QUAREVANAsset
	{
		[XmlAttribute("AssetName")]
		public string AssetName;
		[XmlAttribute("Rev")]
		public int Rev;
		[XmlAttribute("Entity")]
		public string Entity;

		public QUAREVANAsset()
		{
			AssetName = string.Empty;
			Rev = 0;
			Entity = string.Empty;
		}

	}

	[XmlRoot("LorvoVio")]
	public class LorvoVioXml
	{
		[XmlAttribute("Rev")]
		public int Rev;
		
		private List<QUAREVANAsset> m_List = new List<QUAREVANAsset>();
		
		[XmlArray("QUAREVANAssets")]
		[XmlArrayItem("QUAREVANAsset")]
		public QUAREVANAsset[] List{
			
			// The setter rebuilds the internal list; XmlSerializer uses it when reading the array.
			get{return m_List.ToArray();}
			set{m_List = new List<QUAREVANAsset>(value);}
		}

		/// <summary>
		/// Keeps one entry per name: an existing entry "a" is removed and the new one is appended
		/// at the end.
		/// </summary>
		public void AddAsset(QUAREVANAsset asset)
		{
			QUAREVANAsset LatestAsset = m_List.Find(x=>x.AssetName == asset.AssetName);
			if (LatestAsset != null) {
				m_List.Remove(LatestAsset);
			}
			m_List.Add (asset);
		}
	}

	[XmlRoot("QUAREVANAssetPatch")]
	public class QUAREVANAssetPatch
	{
		[XmlAttribute("Rev")]
		public int Rev;

		public QUAREVANAssetPatch()
		{
			Rev = 0;
			m_List = new List<QUAREVANAsset> ();
		}

		private List<QUAREVANAsset> m_List = new List<QUAREVANAsset>();
		
		[XmlArray("QUAREVANAssets")]
		[XmlArrayItem("QUAREVANAsset")]
		public QUAREVANAsset[] List{
			
			get{return m_List.ToArray();}
			set{m_List = new List<QUAREVANAsset>(value);}
		}

		public void AddAsset(QUAREVANAsset asset)
		{
			m_List.Add (asset);
		}

		public void removeAsset(QUAREVANAsset asset)
		{
			// Removes every entry with the name; i-- stops the loop from skipping the element that
			// shifts into the removed slot.
			for (int i = 0;i < m_List.Count; i++){
				if(m_List[i].AssetName == asset.AssetName)
				{
					m_List.RemoveAt(i);
					i--;
				}
			}
		}

		public bool IsEmptyPatch()
		{
			return m_List.Count == 0;
		}
	}

	[XmlRoot("LorvoVio")]
	public class QUAREVANAssetPatchXml
	{
		[XmlAttribute("QUAREVANAssetPatchRev")]
		public int QUAREVANAssetPatchRev;

		public QUAREVANAssetPatchXml()
		{
			QUAREVANAssetPatchRev = 0;
			m_List = new List<QUAREVANAssetPatch> ();
		}

		private List<QUAREVANAssetPatch> m_List;
		
		[XmlArray("QUAREVANAssetPatchs")]
		[XmlArrayItem("QUAREVANAssetPatch")]
		public QUAREVANAssetPatch[] List{
			
			get{return m_List.ToArray();}
			set{m_List = new List<QUAREVANAssetPatch>(value);}
		}

		/// <summary>
		/// Strips this patch's assets from every earlier patch, raises the overall revision to the
		/// highest seen, then appends the patch.
		/// </summary>
		public void AddPatch(QUAREVANAssetPatch patch)
		{
			for(int i = 0; i < patch.List.Length; i++)
			{
				QUAREVANAsset asset = patch.List[i];
				for(int j = 0; j < m_List.Count; j++)
				{
					m_List[j].removeAsset(asset);
				}

			}

			if (QUAREVANAssetPatchRev < patch.Rev) {
				QUAREVANAssetPatchRev = patch.Rev;
			}

			m_List.Add (patch);

		}

		/// <summary>
		/// Drops patches that AddPatch left without entries.
		/// </summary>
		public void RemoveEmptyPatchs()
		{
			for(int i = 0; i < m_List.Count; i++)
			{
				if(m_List[i].IsEmptyPatch())
				{
					m_List.RemoveAt(i);
					i--;
				}
			}
		}

		public void PatchSort()
		{
			// Sorts by Rev, newest first: revisions 3, 1, 2 become 3, 2, 1.
			m_List.Sort (delegate (QUAREVANAssetPatch x, QUAREVANAssetPatch y) {

				return y.Rev.CompareTo (x.Rev);
				}
			);
		}
	}
}
