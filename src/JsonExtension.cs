/*
 * Registers LitJson importers that widen int and uint JSON values to long for long-typed targets.
 */
using LitJson;
public static class JsonExtension
{
	public static void RegisterImporters()
	{
		JsonMapper.RegisterImporter(delegate(int value)
		{
			long result = value;
			return result;
		});
		JsonMapper.RegisterImporter(delegate(uint value)
		{
			long result = value;
			return result;
		});
	}
}
