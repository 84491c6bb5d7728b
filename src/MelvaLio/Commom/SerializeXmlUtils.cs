/*
 * Reads and writes XML data files for a Unity player, resolving a location per platform. LoadXML
 * reads a bundled file from the streaming-assets folder into a UTF-8 MemoryStream.
 * LoadXMLFromPersistent prefers a copy in the persistent data folder and falls back to LoadXML.
 * DeserializeXml<T> feeds LoadXML's stream to XmlSerializer, and SerializeXmlToPersistent writes
 * an object out. The other methods build asset-bundle base paths, normalise slashes and convert
 * UTF-8 bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

namespace MelvaLio.Commom
{
public class SerializeXmlUtils
{
    FileInfo fileInfo;
    private string _data;
    private string _filename;

	/// <summary> 读取本地xml文件 </summary>
	public static T DeserializeXml<T>(string path) where T : class
	{
        // Returns null for empty content and for any exception during deserialisation, and the
        // stream is closed in finally either way; a missing file throws from LoadXML before the
        // try is entered.
        MemoryStream stream = SerializeXmlUtils.LoadXML(path) as MemoryStream;
		if(stream == null)
		{
			return null;
		}
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			XmlTextReader xmlReader = new XmlTextReader(stream);
			// With no resolver, the reader does not fetch external DTDs or entities that the
			// document references.
			xmlReader.XmlResolver = null;
			T result = serializer.Deserialize(xmlReader) as T;
			
			if(result == null)
			{
				return null;
			}
			return result;
			
		}
		catch(Exception)
		{
			return null;
		}
		finally
		{
			stream.Close();
		}
	}

	public static void SerializeXmlToPersistent<T>(string path,T t) where T : class
	{
        if (t == null)
        {
            return;
        }
		FileStream stream = null;
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			 // FileMode.Create overwrites any existing file; an exception is swallowed after the
			 // stream is closed, so the caller gets no indication of failure.
			 stream = new FileStream(path, FileMode.Create, FileAccess.Write);
			serializer.Serialize(stream, t);
			t = null;
			stream.Close();
		}
		catch
		{
            if (stream != null)
            {
                stream.Close();
            }
		}
	}

	public static string GetBaseUrlToStreamingAssets()
	{
		string baseUrl = string.Empty;
        // Each player layout keeps streaming assets in a different place, so the suffix after
        // dataPath or streamingAssetsPath varies; platforms not listed get an empty string.
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                {
                    baseUrl = Application.dataPath + "/StreamingAssets/AssetBundles/";
                    break;
                }
            case RuntimePlatform.OSXPlayer:
                {
                    baseUrl = Application.dataPath + "/Data/StreamingAssets/AssetBundles/";
                    break;
                }
            case RuntimePlatform.WindowsPlayer:
                {
                    baseUrl = Application.dataPath + "/StreamingAssets/AssetBundles/";
                    break;
                }
            case RuntimePlatform.IPhonePlayer:
                {
                    baseUrl = Application.dataPath + "/Raw/AssetBundles/";
                    break;
                }
            case RuntimePlatform.Android:
                {
                    baseUrl = Application.streamingAssetsPath + "!/assets/AssetBundles/";
                    break;
                }
            default: break;
        }
        return baseUrl;
	}

	public static string NormalizeURL(string str)
	{
		if (!string.IsNullOrEmpty(str))
		{
			// For example C:\data\ becomes C:/data: backslashes turn into forward slashes, then
			// trailing slashes are removed.
			str = str.Replace('\\', '/');
			str = str.TrimEnd('/');
		}
		return str;
	}

    public static Stream LoadXML(string filename)
    {
        MemoryStream memorySteam = null;
        string dataAsString = string.Empty;
        string path = filename;
        FileInfo fileInfo = null;
        //加载流
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.dataPath + "/Raw/" + filename;
            fileInfo = new FileInfo(path);
            StreamReader reader = fileInfo.OpenText();
            dataAsString = reader.ReadToEnd();
            reader.Close();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.streamingAssetsPath + "/" + filename;
            WWW srcData = new WWW(path);
            while (srcData.error == null && !srcData.isDone) { }
            dataAsString = srcData.text;
        }
        else
        {
            path = Application.dataPath + "/StreamingAssets/" + filename;
            fileInfo = new FileInfo(path);
            StreamReader reader = fileInfo.OpenText();
            dataAsString = reader.ReadToEnd();
            reader.Close();
        }

        // Empty content yields null rather than an empty stream.
        if (dataAsString.ToString() != string.Empty)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(dataAsString);
            memorySteam = new MemoryStream(bytes, true);
        }
        return memorySteam;
    }

    public static Stream LoadXMLFromPersistent(string filename)
    {
        string dataAsString = string.Empty;
        string path = filename;
        MemoryStream memorySteam = null;
        FileInfo fileInfo = null;
        // Only iOS and the macOS editor look in the persistent folder; on any other platform
        // dataAsString stays empty, and the bundled file is used.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/" + filename;
            fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                StreamReader reader = fileInfo.OpenText();
                dataAsString = reader.ReadToEnd();
                reader.Close();
            }
        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = "file://" + Application.persistentDataPath + "/" + filename;
            WWW srcData = new WWW(path);
            while (srcData.error == null && !srcData.isDone) { }
            if (srcData.error == null)
            {
                dataAsString = srcData.text;
            }
        }
        
        // Missing or whitespace-only persistent data also falls back to the bundled copy, for
        // example a saved file holding only a newline.
        if (dataAsString.Trim()==string.Empty)
        {
            memorySteam = LoadXML(filename) as MemoryStream;
        }
        else
        {
            byte[] bytes = Encoding.UTF8.GetBytes(dataAsString);
            memorySteam = new MemoryStream(bytes, true);
        } 
        return memorySteam;
    }

    public static string UTF8ByteArrayToString(byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        string constructedString = encoding.GetString(characters);
        return (constructedString);
    }

    public static Byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        Byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }
}
}
