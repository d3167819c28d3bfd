/*
 * Declares a Platform subclass with an empty constructor.
 */
using UnityEngine;
using System.Security.Cryptography;

using Boomlagoon;

public class CyronexPlatform : Platform
{
	public CyronexPlatform()
	{
	}
}
