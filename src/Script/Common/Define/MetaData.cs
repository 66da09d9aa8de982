using UnityEngine;
using System.Collections.Generic;

// 安装包的meta-data配置(Resources/Settings)
public static class MetaData
{
	private static Dictionary<string, string> mValues = null;

	private static Dictionary<string, string> Values
	{
		get
		{
			if (null == mValues)
			{
				mValues = new Dictionary<string, string>();
				TextAsset ta = Resources.Load("Settings") as TextAsset;
				if (ta != null)
				{
					foreach (string line in ta.text.Split('\n'))
					{
						int i = line.IndexOf('=');
						if (!line.StartsWith("#") && i > 0)
						{
							mValues[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
						}
					}
				}
			}
			return mValues;
		}
	}

	public static string getString(string key, string defaultValue)
	{
		string val;
		return Values.TryGetValue(key, out val) ? val : defaultValue;
	}

	public static int getInt(string key, int defaultValue = 0)
	{
		int val;
		return int.TryParse(getString(key, null), out val) ? val : defaultValue;
	}

	public static bool getBoolean(string key, bool defaultValue)
	{
		bool val;
		return bool.TryParse(getString(key, null), out val) ? val : defaultValue;
	}
}
