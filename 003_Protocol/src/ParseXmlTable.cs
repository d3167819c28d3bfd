/*
 * Reads tables out of a spreadsheet-style XML document. A Worksheet element whose first attribute
 * is the table name holds a Table element, whose first two attributes give the column and row
 * counts, with rows of Cell and Data elements. GetTable finds and caches a worksheet, stripping
 * its Column elements so the Table's child nodes are rows alone. The public getters then address
 * cells by zero-based position, with row 0 being the header row that GetColumn searches for a
 * column title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class ParseXmlTable
{
	XmlDocument xmlDoc;
	/// <summary>
	/// Worksheet nodes keyed by table name; a null result is stored but fails the non-null check,
	/// so a missing table is searched again on each call.
	/// </summary>
	Hashtable tableList;

	public static AssetBundle xmlBundle;

	public ParseXmlTable(string data)
	{
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(data);
		tableList = new Hashtable();
	}

	public static void Unload()
	{
		if( xmlBundle != null )
		{
			// Passing true also destroys assets already loaded from the bundle, so objects taken
			// from it must not be used afterwards.
			xmlBundle.Unload(true);
			xmlBundle = null;
		}
	}

	XmlNode GetTable(string name)
	{
		if( tableList[name] != null )
			return tableList[name] as XmlNode;

		XmlNodeList nodes	= xmlDoc.ChildNodes;
		// GetNode returns the whole sibling list that holds the first Worksheet found, so every
		// worksheet at that level is a candidate for the name match.
		XmlNodeList getNode = GetNode(nodes, "Worksheet");
        if(null != getNode)
		{
			XmlNode tableNode = GetChildNodeWithAtt(getNode, name);
			// Must run before caching so that later ChildNodes indexing of the Table starts at the
			// first Row.
			DeleteColmnWidth(tableNode);

			tableList[name] = tableNode;
			return tableNode;
		}

		return null;
	}

	XmlNode GetChild(XmlNode node , string name)
	{
		if(node != null)
		{
			for(int i = 0 ; i < node.ChildNodes.Count ; i ++)
			{
				if(node.ChildNodes[i].Name == name)
				return node.ChildNodes[i];
			}
		}
        else
            Debug.Log("node is null(" + name + ")");

		return null;
	}	

	public int GetColumn(string tableName, string str)
	{
		XmlNode tableNode	= GetTable(tableName);
		XmlNode tableNode2	= GetChild(tableNode , "Table");
		
		// Column count comes from the Table's first attribute; cells are read by position, so a
		// row that skips empty cells shifts the indexes.
		int column	= int.Parse( tableNode2.Attributes[0].Value );

		for(int i = 0 ; i < column ; i ++)
		{
			XmlNode row		= tableNode2.ChildNodes[0];
			XmlNode cell	= row.ChildNodes[i];
			XmlNode data	= GetChild(cell,"Data");
			if(data.ChildNodes[0].Value == str)
			{
				return i;
			}
		}

        Debug.Log("Unknown string : " + str);
		return -1;
	}

	public int GetRow(string tableName , int column , string str)
	{
		XmlNode tableNode	= GetTable(tableName);
		XmlNode tableNode2	= GetChild(tableNode , "Table");

		int columns = int.Parse(tableNode2.Attributes[0].Value);
		int rows	= int.Parse(tableNode2.Attributes[1].Value);
		
		if(column > columns)
			return -1;

		for(int i = 0 ; i <rows ; i ++)
		{
			int nIndex = i;
			if(nIndex >= tableNode2.ChildNodes.Count)
				break;
			XmlNode row		= tableNode2.ChildNodes[nIndex];
 			XmlNode cell	= row.ChildNodes[column];
 			XmlNode data	= GetChild(cell,"Data");
			
			if(data == null)
            {
                Debug.Log("Cell don't have data");
				return -1;
            }
			// Returns the Table child index, where 0 is the header row, e.g. a match in the third
			// row returns 2.
			if(data.ChildNodes[0].Value == str)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetRowCount(string tableName)
	{
		XmlNode tableNode = GetTable(tableName);
		if(tableNode!= null)
		{
			XmlNode tableNode2	= GetChild( tableNode , "Table");
			return int.Parse( tableNode2.Attributes[1].Value );
		}
		return -1;
	}

	public int GetColCount(string tableName)
	{
		XmlNode tableNode = GetTable(tableName);
		if(tableNode!= null)
		{
			XmlNode tableNode2	= GetChild( tableNode , "Table");
			return int.Parse( tableNode2.Attributes[0].Value );
		}

		return -1;
	}

	public string GetStringFromTable(string tableName, string indexName, int row)
	{
		// Resolves the column by header title, so each call repeats the header scan.
		return GetStringFromTable(tableName, GetColumn(tableName, indexName), row);
	}

	public int GetIntFromTable(string tableName, string indexName, int row)
	{
		string str = GetStringFromTable(tableName, indexName, row);
		int getInt = 0;
		if(int.TryParse(str, out getInt))
		{
			return getInt;
		}
        else
        {
            Debug.Log("Can't parse to int: " + str);

            Debug.Log("Can't parse to tableName: " + tableName);
            Debug.Log("Can't parse to indexName: " + indexName);
            Debug.Log("Can't parse to row: " + row);
        }

		// Returns -1 when the text is not an integer, which callers cannot tell apart from a
		// stored -1.
		return -1;
	}
	
	public float GetFloatFromTable(string tableName, string indexName, int row)
	{
		string str = GetStringFromTable(tableName, indexName, row);
		float getFloat = 0;
		if(float.TryParse(str, out getFloat))
		{
			return getFloat;
		}
        else
            Debug.Log("Can't parse to float: " + str);

		return -1;
	}
	
	public string GetStringFromTable(string tableName, int column, int row)
	{
		XmlNode tableNode = GetTable(tableName);

		if(tableNode != null)
		{
			XmlNode tableNode2	= GetChild( tableNode , "Table");
			int columns			= int.Parse(tableNode2.Attributes[0].Value);
			int rows			= int.Parse(tableNode2.Attributes[1].Value);
			
			// Out-of-range requests get this message text, not an empty string, so callers receive
			// it as cell content.
			if(row > rows || column > columns )
			    return "Error : Out of range, RowCount : "+rows.ToString()+" ColumnCount : "+columns.ToString()+" TableName : "+tableName;
			int nIndex = row;

			if(tableName == "SkillActivation")
		    	nIndex = row;
			if(nIndex < tableNode2.ChildNodes.Count)
			{
				XmlNode rowNode		= tableNode2.ChildNodes[nIndex];
				XmlNode cellNode	= rowNode.ChildNodes[column];
				XmlNode data 		= GetChild(cellNode , "Data");
				if(data == null)
				{
					Debug.Log("Error : CellData is null TableName: "+tableName+" RowCount : "+rows.ToString()+" ColumnCount : "+columns.ToString()+" TableName : "+tableName);
					return string.Empty;
				}
				else
				{
					// Only the first text child of Data is returned.
					return data.ChildNodes[0].Value;
	        	}
			}
		}

		return string.Empty;
	}
	
	XmlNodeList GetNode(XmlNodeList nodes , string tableName)
	{
		for (int i = 0; i < nodes.Count; i++)
		{
			if(nodes[i].Name == tableName)
				return nodes;
		}

		// Depth-first: the whole current level is checked before descending into each child in
		// order.
		for (int i = 0; i < nodes.Count; i++)
		{
			XmlNodeList getNode = GetNode(nodes[i].ChildNodes, tableName);
			if (getNode != null) 
				return getNode;
		}
		return null;
	}

	XmlNode GetChildNodeWithAtt(XmlNodeList nodes , string attName)
	{
		for (int i = 0; i < nodes.Count; i++)
		{
			// Matches on the first attribute's value whatever its name; nodes without attributes
			// are skipped.
			if (nodes[i].Attributes.Count > 0 && nodes[i].Attributes[0].Value == attName) {
				return nodes[i];
			}
		}
		return null;
	}
	
	string GetStringFromNode(XmlNode node)
	{
		XmlNodeList nodeList = node.ChildNodes;
		foreach (XmlNode item in nodeList) {
			Debug.Log(item.Name);
		}
		return string.Empty;
	}

	public List<string> GetColumns(string tableName , int column)
	{
        List<string> strings = new List<string>();
		int rows		= GetRowCount(tableName);

		// Starts at row 2, skipping header row 0 and row 1; e.g. a row count of 5 collects rows 2
		// through 5, four strings.
		for(int i = 2 ; i < rows + 1; i++)
		{
			strings.Add( GetStringFromTable(tableName, column, i));
		}

		return strings;
	}

	void DeleteColmnWidth(XmlNode node)
	{
		XmlNode node1		= GetChild(node , "Table");
		// The counter starts at 30 and the loop breaks once it goes below zero, so at most 31
		// Column elements are removed.
		int nCount = 30;
		while(GetChild(node1 , "Column")!= null)
		{
			XmlNode colNode		= GetChild(node1 , "Column");
			node1.RemoveChild(colNode);
			nCount --;

			if(nCount < 0)
				break;
		}
	}
	
	public string[] GetAllTableName() {

		string[] tempArray = new string[10];
		return tempArray;
	}
}
