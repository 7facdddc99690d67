/// <summary>
/// Logs through Unity's Debug.Log, appending a CPAPI command line that names a filter or a watch
/// after the message, while Clear does nothing.
/// </summary>
public static class ConsoleProDebug
{
	static public void Clear()
	{
	}
	
	static public void LogToFilter( string inLog, string inFilterName )
	{
		UnityEngine.Debug.Log( inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}" );
	}
	
	static public void Watch( string inName, string inValue )
	{
		UnityEngine.Debug.Log( inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}" );
	}
}
