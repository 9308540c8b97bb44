/*
 * Asset that holds a server address, a script name and a list of name/value string pairs, with
 * inspector spacing between the groups.
 */
using UnityEngine;

public class HttpPostTestEditor : ScriptableObject 
{
	[Space(10)]
	public string ServerAddress;
	[Space(10)]
	public string ScriptName;
	[Space(30)]
	public DataHash[] DataHash;
}

[System.Serializable]
public class DataHash
{
	public string Name;
	public string Value;
}
