/*
 * Round-trips simple records through binary files. TestClass writes a string followed by three
 * Int32 values, and Read must use the same order. The version-file methods share one stream
 * between a reader and a writer: call StartVersionFile first, then ReadVersionFile or
 * WriteVersionFile, then EndVersionFile. That file stores a leading record count. Start separately
 * writes ten random records to another file with no count prefix and reads them back.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

public class TestClass
{
	public string name;
	public int version;
	public int size;
	public int state;

	public TestClass()
	{
	}

	public override string ToString ()
	{
		// Wraps each field in quotes for log output.
		return string.Format("\"{0}\", \"{1}\", \"{2}\", \"{3}\" ", name, version, size, state);
    }

	public void Read(BinaryReader br)
	{
		name = br.ReadString();
		version = br.ReadInt32();
		size = br.ReadInt32();
		state = br.ReadInt32();
	}

	public void Write(BinaryWriter bw)
	{
		bw.Write(name);
		bw.Write(version);
		bw.Write(size);
		bw.Write(state);
	}
}

public class TestSerialize : MonoBehaviour
{
	string fileName = null;
	string folderPath = null;
	/// <summary>
	/// The reader and writer share this stream and its single position, so each read or write seeks
	/// to the start first.
	/// </summary>
	Stream stream = null;
	BinaryReader reader = null;
	BinaryWriter writer = null;
	List<TestClass> bundleFileList = null;

	#region BundleInfoFile
	public void StartVersionFile()
	{
		folderPath = Application.dataPath + "/";
		fileName = "TestFileInfo.dat";

		string filePath = folderPath + fileName;

		if (!Directory.Exists(folderPath))
		{
			Directory.CreateDirectory(folderPath);
		}

		// OpenOrCreate keeps existing content, and the file stays open until EndVersionFile.
		stream = File.Open(filePath, FileMode.OpenOrCreate);
		reader = new BinaryReader(stream);
		writer = new BinaryWriter(stream);

		bundleFileList = new List<TestClass>();
	}

	public void EndVersionFile()
	{
		reader.Close();
		writer.Close();
		stream.Close();
	}

	public void ReadVersionFile()
	{		
		ReadyForStream();		
		
		// An empty or new file has no count to read, so it yields an empty list.
		if (stream.Length == 0)
		{
			return;
		}
		// The leading Int32 written by WriteVersionFile says how many records follow.
		int listCount = reader.ReadInt32();

		for (int i = 0 ; i < listCount ; ++i)
		{
			TestClass bInfo = new TestClass();
			bInfo.Read(reader);

			bundleFileList.Add(bInfo);

			Debug.Log("[" + i + "] Read : " + bInfo.ToString() + " Pos : " + reader.BaseStream.Position);
		}
	}

	public void WriteVersionFile()
	{
		// Writing from the start does not shorten the file; bytes past the new data stay, and the
		// count prefix keeps ReadVersionFile from reading them.
		stream.Seek (0, SeekOrigin.Begin);

		int listCount = bundleFileList.Count;

		writer.Write (listCount);

		for (int i = 0 ; i < listCount ; ++i)
		{
			TestClass bInfo = bundleFileList [i];
			bInfo.Write (writer);

			Debug.Log ("[" + i + "] Write : " + bInfo.ToString () + " Pos : " + writer.BaseStream.Position);
		}
	}

	/// <summary>
	/// Goes back to the start and clears the list before each read.
	/// </summary>
	void ReadyForStream()
	{
		// 스트림 세팅
		stream.Seek(0, SeekOrigin.Begin);

		// 리스트 클리어
		bundleFileList.Clear();
	}

    public static byte[] ConvertToBinary(string str)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        // Returns the UTF-8 bytes, so "ab" gives 2 bytes and "가" gives 3.
        return encoding.GetBytes(str);
    }
	#endregion

	// Use this for initialization
	void Start ()
	{
		// The capacity of 10 is used as the record count below; the list itself stays empty.
		List<TestClass>bundleinfolist = new List<TestClass> (10);

		// save
		stream = File.Open(Application.dataPath + "/TestFile.aa", FileMode.OpenOrCreate);
		BinaryReader readertemp = new BinaryReader(stream);
		BinaryWriter writertemp = new BinaryWriter(stream);
		// size is never set and is written as 0; each record is 1 length byte plus a 36-character
		// GUID plus 12 bytes, so 49 bytes, and ten records fill 490.
		for (int i = 0 ; i < bundleinfolist.Capacity ; ++i)
		{
			TestClass bTemp = new TestClass();
			bTemp.name = Guid.NewGuid().ToString();
			bTemp.version = UnityEngine.Random.Range(0, 1000);
			bTemp.state = UnityEngine.Random.Range(0, 5);

			bTemp.Write(writertemp);

			Debug.Log("Write : " + bTemp.name + " : " + bTemp.version + " : " + bTemp.state + " Pos : " + writertemp.BaseStream.Position);
		}

		Debug.Log("Write Size : " + writertemp.BaseStream.Length);

		readertemp.Close();
		writertemp.Close();
		stream.Close();

		stream = File.Open(Application.dataPath + "/TestFile.aa", FileMode.Open);
		readertemp = new BinaryReader(stream);

		readertemp.BaseStream.Seek (0, SeekOrigin.Begin);

		// load
		for (int i = 0 ; i < bundleinfolist.Capacity ; ++i)
		{
			TestClass bInfo = new TestClass();
			bInfo.Read(readertemp);

			Debug.Log("Read : " + bInfo.name + " : " + bInfo.version + " : " + bInfo.state + " Pos : " + readertemp.BaseStream.Position);
		}

		Debug.Log("Read Size : " + readertemp.BaseStream.Length);

		readertemp.Close();
		stream.Close();
	}
}
