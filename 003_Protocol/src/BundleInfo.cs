/*
 * Describes a bundle by name, version, size and a list of bundle names, and writes or reads those
 * fields as binary in one fixed order.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class BundleInfo : IStream
{
	public string name;
	public int version;
	public long size;
	public List<string> priorBundleList; // 다운로드전 확인이 되어야 하는 번들 리스트

	public BundleInfo()
	{
		Init();
	}

	public BundleInfo(string _name, int _version, long _size)
	{
		Init();
		name = _name;
		version = _version;
		size = _size;
	}

	/// <summary>
	/// Both constructors call this; because it is virtual, an override such as Bundle.Init runs
	/// before that subclass's own constructor body.
	/// </summary>
	protected virtual void Init()
	{
		name = "none";
		version = -1;
		size = 0;
		priorBundleList = new List<string>();
	}

	public virtual void Read(BinaryReader br)
	{
		name = br.ReadString();
		version = br.ReadInt32();
		size = br.ReadInt64();

		// Entries are appended, so reading into an instance whose list already has entries keeps
		// the old ones ahead of the new.
		int count = br.ReadInt32();
		for (int i = 0 ; i < count ; i++)
		{
			priorBundleList.Add(br.ReadString());
		}
	}

	public virtual void Write(BinaryWriter bw)
	{
		bw.Write(name);
		bw.Write(version);
		bw.Write(size);

		bw.Write(priorBundleList.Count);
		for (int i = 0 ; i < priorBundleList.Count ; i++  )
		{
			bw.Write(priorBundleList[i].ToString());
		}
	}
}
