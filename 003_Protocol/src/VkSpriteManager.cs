/*
 * Packs textures into one shared atlas, row by row, and records each placed area as a VKSprite in
 * a hashtable keyed by string. A write cursor moves right after each texture and moves down by the
 * incoming texture's height when a row overflows. Removing a key drops it from the table and
 * queues its sprite in m_RemoveVKSpriteList, but the atlas pixels and the cursor are not
 * reclaimed. GetUVRect converts a stored area into 0 to 1 coordinates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VkSpriteManager : Singleton<VkSpriteManager>
{
	private Material memoryMaterial;
	private Texture2D memoryTexture;
	private Hashtable hashtableSprite;

	/// <summary>
	/// The cursor is in pixels. SetPixels uses Unity's bottom-left origin, so a larger Y is higher
	/// in the texture.
	/// </summary>
	int curWritePosX;
	int curWritePosY;

	protected int m_CurPhotoCount;
	protected int m_MaxPhotoCount;

	private object locker = new object();

	private System.Collections.Generic.List<VKSprite> m_RemoveVKSpriteList;

	MonoBehaviour m_game;

	public Material GetMaterial()
	{
		return memoryMaterial;
	}

	public bool Init(int width, int height)
	{
		return false;
	}

	public bool append(string str_key, string file_name)
	{
		// A duplicate key is refused, leaving the existing sprite and the cursor unchanged.
		if(hashtableSprite.ContainsKey(str_key) == true)
		{
			return false;
		}

		Texture2D sourceTexture = Resources.Load(file_name) as Texture2D;

		if(sourceTexture == null)
		{
			return false;
		}

		// Example: on a 512x512 atlas with the cursor at (400, 0), a 128x64 texture gives 400+128
		// > 512. The cursor wraps to (0, 64), and the texture is written there.
		bool isLineReturn = false;

		if(curWritePosX+sourceTexture.width > memoryTexture.width)
		{
			if(curWritePosY+sourceTexture.height > memoryTexture.height)
			{
				return false;
			}

			curWritePosX = 0;
			curWritePosY += sourceTexture.height;
			isLineReturn = true;
		}
		else
		{
			if(curWritePosY+sourceTexture.height > memoryTexture.height)
			{
				return false;
			}
		}


		memoryTexture.SetPixels(curWritePosX, curWritePosY, sourceTexture.width, sourceTexture.height, sourceTexture.GetPixels());

		VKSprite spr = new VKSprite(str_key, new Rect(curWritePosX, curWritePosY, sourceTexture.width, sourceTexture.height), memoryMaterial);
		hashtableSprite.Add(spr.key, spr);

		// After a wrap, the cursor moves down by the height again instead of right. In the example
		// it ends at (0, 128), so the next texture starts above this one.
		if(isLineReturn)
		{
			curWritePosY += sourceTexture.height;
		}
		else
		{
			curWritePosX += sourceTexture.width;
		}

		sourceTexture = null;
		return true;
	}
	
	public void AddTexture2D(string str_key, Texture2D tex)
	{
	}

	/// <summary>
	/// Coroutine variant. It first removes any sprite with the same key. It writes only while the
	/// cursor Y plus the height stays strictly below the atlas height, and it wraps on &gt;= at the
	/// right edge. A failed SetPixels is only logged: the sprite is still registered, the atlas
	/// applied and the cursor advanced.
	/// </summary>
	IEnumerator AppendTexture2D(string str_key, Texture2D tex)
	{
		if(tex != null)
		{
				RemoveTexture2D(str_key);
				
				bool isLineReturn = false;
				
				if(curWritePosY + tex.height < memoryTexture.height)
				{
					if(curWritePosX+tex.width >= memoryTexture.width)
					{
						curWritePosX = 0;
						curWritePosY += tex.height;
						isLineReturn = true;
					}

					Debug.Log("curWritePosX = " + curWritePosX + " | curWritePosY = " + curWritePosY + " | tex.width = " + tex.width + " | tex.height = " + tex.height);

					try{	
						memoryTexture.SetPixels(curWritePosX, curWritePosY, tex.width, tex.height, tex.GetPixels());
					}
					catch(Exception e)
					{
						Debug.Log("appendTexture2D Error 2 !!!!!!!!!!!!!!!!!!! : " + e);
						Debug.Log("appendTexture2D Size 2 !!!!!!!!!!!!!!!!!!! : " + curWritePosX + ",  " + curWritePosY + ",   " + tex.width + ",   " + tex.height);
					}

					VKSprite spr = new VKSprite(str_key, new Rect(curWritePosX, curWritePosY, tex.width, tex.height), memoryMaterial);
					hashtableSprite.Add(spr.key, spr);

					apply();

					if(isLineReturn)
					{
						curWritePosY += tex.height;
					}
					else
					{
						curWritePosX += tex.width;
					}
					
					tex = null;
				}
		}
		yield return null;
	}

	public void RemoveTexture2D(string str_key)
	{
		if (hashtableSprite == null)
			return;

		// The removal runs under a lock, and the sprite is kept in m_RemoveVKSpriteList rather
		// than dropped.
		lock (locker) {
			if (hashtableSprite.ContainsKey (str_key)) {

				VKSprite spr = (VKSprite)(hashtableSprite [str_key]);
				m_RemoveVKSpriteList.Add (spr);
				hashtableSprite.Remove (str_key); 
			}
		}
	}

	/// <summary>
	/// Returns null when the size already matches. Otherwise each target pixel index px is sampled
	/// bilinearly at column px % width and row px / width, each scaled by 1/target size. Example:
	/// for a 4x2 target, px 5 is column 1, row 1, sampled at (0.25, 0.5).
	/// </summary>
	public Texture2D ScaleTexture(Texture2D _Source, int _TargetWidth, int _TargetHeight)
	{
		if(_Source.width == _TargetWidth && _Source.height == _TargetHeight)
			return null;
		Texture2D  _Result = new Texture2D(_TargetWidth, _TargetHeight, _Source.format, true);
		Color[] _ResultPixels = _Result.GetPixels(0);
		
		float _IncX = ((1.0f / _Source.width) * ((float)_Source.width )/ _TargetWidth);
		float _IncY = ((1.0f / _Source.height) * ((float) _Source.height  )/ _TargetHeight );
		
		for (int px = 0; px < _ResultPixels.Length; px++)
		{
			_ResultPixels[px] = _Source.GetPixelBilinear(_IncX * ( (float)px % (float)_TargetWidth),_IncY * Mathf.Floor((float)(px / _TargetWidth)) );
		}
		
		_Result.SetPixels(_ResultPixels, 0);
		_Result.Apply();
		Debug.Log(string.Format("petz ScaleTexture Size : W {0}, H {1}, format {2}", _TargetWidth, _TargetHeight, _Result.format.ToString()));
		return _Result;
	}

	public void apply()
	{
		memoryTexture.Apply();
	}

	public VKSprite find(string str_key)
	{
		return null;
	}

	public Rect GetUVRect(VKSprite vkSprite)
	{
		Rect rsltRect = new Rect ();

		// Example: area (256, 128, 64, 64) on a 512x512 texture gives (0.5, 0.25, 0.125, 0.125).
		rsltRect.x 		= vkSprite.area.x / vkSprite.material.mainTexture.width;
		rsltRect.y 		= vkSprite.area.y / vkSprite.material.mainTexture.height;
		rsltRect.width 	= vkSprite.area.width / vkSprite.material.mainTexture.width;
		rsltRect.height = vkSprite.area.height / vkSprite.material.mainTexture.height;

		return rsltRect;
	}
}
