/*
 * Converts between XML text and objects with XmlSerializer, reading from a string and writing to a
 * file.
 */
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System;
using UnityEngine;

namespace ClientFrameWork.Asset
{
public class XMLUtil {
	public static T ImportTextAssetText<T>(string _TextAsset) {
		// Malformed XML makes Deserialize throw, and the exception reaches the caller.
		byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(_TextAsset);
		StreamReader reader = new StreamReader(new MemoryStream(byteArray));
		StringReader tr = new StringReader(reader.ReadToEnd());
		XmlSerializer xs = new XmlSerializer(typeof(T));
		T result = (T)xs.Deserialize(tr);
		reader.Close();
		reader.Dispose();
		reader = null;
		tr.Close();
		tr.Dispose();
		tr = null;
		return result;
	}


	/// <summary>
	/// Returns false for null data or on any write error, logging the message; FileMode.Create
	/// overwrites an existing file.
	/// </summary>
	public static bool ExportTextAssetText<T> (string filePath,T data)
	{
		if (data == null) 
		{
			return false;
		}
		try
		{	
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			Stream xmlstream = new FileStream (filePath, FileMode.Create);
			serializer.Serialize (xmlstream, data);
			xmlstream.Close ();
			return true;
		}catch(Exception ex){
			Debug.Log (ex.Message);
			return false;
		}
	}
}
}
