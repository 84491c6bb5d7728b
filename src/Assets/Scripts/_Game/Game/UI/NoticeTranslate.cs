/*
 * Converts notice HTML into Unity rich text: paragraphs become newlines, colored spans become
 * color tags, and rgb() colors become hex.
 */
using System;
using System.Linq;
using System.Text;

//公告格式翻译
public class NoticeTranslate
{
	public static string TranslateNotice(string notice)
	{
		StringBuilder str = new StringBuilder();
		str.Append(notice);
		str = str.Replace("<p>", string.Empty);
		str = str.Replace("</p>", "\n");
		str = str.Replace("&nbsp;", "　");
		str = str.Replace("<br/>", string.Empty);
		str = str.Replace("<span style=\"color:", "<color=");
		str = str.Replace("\">", ">");
		str = str.Replace("</span>", "</color>");

		//rgb颜色类型
		while (true)
		{
			// Example: <span style="color: rgb(255, 0, 0);"> has by now become <color= rgb(255, 0,
			// 0);>. The text from the space up to just before > is replaced by #FF0000, giving
			// <color=#FF0000>. Each pass removes one " rgb", so the loop ends.
			int index = str.ToString().IndexOf(" rgb");
			if (index == -1)
				break;
			int length = str.ToString().IndexOf(")", index) - index + 1;
			string target = str.ToString().Substring(index, length);
			StringBuilder str2 = new StringBuilder();
			str2.Append(target);
			int[] rgb = new int[3];
			str2 = str2.Replace("rgb(", string.Empty);
			str2 = str2.Replace(")", string.Empty);
			string[] rgbStr = str2.ToString().Split(',');
			for (int i = 0; i < rgb.Length; i++)
			{
				rgb[i] = int.Parse(rgbStr[i]);
			}
			string colorStr = string.Format("#{0:X2}{1:X2}{2:X2}", rgb[0], rgb[1], rgb[2]);
			int tagEnd = str.ToString().IndexOf(">", index);
			str = str.Remove(index, tagEnd - index).Insert(index, colorStr);
		}
		return str.ToString();
	}
}
