/*
 * Attaches a style id to a class, as GKWindow does with popwindow, which is OpenWindow's default
 * style id.
 */
using UnityEngine;
using System;

/// <summary>
/// 针对GKWindow的窗口风格属性
/// </summary>
[AttributeUsage(System.AttributeTargets.Class)]
public class StyleAttribute : System.Attribute {
	private string _styleID;
	
	public StyleAttribute(string styleID)
	{
		_styleID = styleID;
	}
	
	public string StyleID
	{
		get
		{
			return _styleID;
		}
	}
}
