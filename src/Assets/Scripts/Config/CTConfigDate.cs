/*
 * XmlSerializer maps level base data onto these types: a root object holds four lists, one per
 * level category, and each list item is a CTBasiDate read from the attributes of its XML element.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio;

/// <summary>
/// 关卡基础数据的解析文档，值不会改变
/// </summary>
public class PVECTBasiDate
{
	[XmlArray("NormalLevelBasi"), XmlArrayItem("normalDate")]
	public List<CTBasiDate> normalDate = new List<CTBasiDate>();
	[XmlArray("ItemLevelBasi"), XmlArrayItem("itemDate")]
	public List<CTBasiDate> itemDate = new List<CTBasiDate>();
	[XmlArray("EveilRoseLevelBasi"), XmlArrayItem("eveilRoseDate")]
	public List<CTBasiDate> eveilRoseDate = new List<CTBasiDate>();
	[XmlArray("ResidentLevelBasi"), XmlArrayItem("residentDate")]
	public List<CTBasiDate> residentDate = new List<CTBasiDate>();
}
/// <summary>
/// One level entry. Each field comes from an XML attribute, so an attribute missing from the XML
/// leaves its field at the default 0 or 0f.
/// </summary>
public class CTBasiDate
{
	[XmlAttribute("levelid")]
	public int levelid;
	[XmlAttribute("chapter")]
	public int Chapter;
	[XmlAttribute("section")]
	public int Section;
	//是否送宝箱
	[XmlAttribute("isGift")]
	public int isGift;
	//难度分级
	[XmlAttribute("hardLevel")]
	public int HardLevel;
	//掉落的倍数
	[XmlAttribute("sorceRate")]
	public float SorceRate;
}
