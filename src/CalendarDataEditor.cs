/*
 * ScriptableObject asset that holds an array of calendar months together with two deploy setting
 * strings.
 */
using UnityEngine;

public class CalendarDataEditor : ScriptableObject
{
	public string DeployPHPAddress;
	public string DeployPathAndFile;
	public CalendarData[] Calendar;
}
