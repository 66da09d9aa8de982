
// 安装包的资源字符串(与meta-data同在Resources/Settings)
public static class ResData
{
	public static string getString(string key, string defaultValue)
	{
		return MetaData.getString(key, defaultValue);
	}
}
