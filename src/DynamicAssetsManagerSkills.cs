using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public partial class DynamicAssetsManager
{
	/// <summary>
	/// The skill assets: one data file a skill, Data/Skills/&lt;type&gt;/&lt;name&gt;.json, naming its
	/// class and its field values.
	/// </summary>
	public static string SkillsPath = Path.Combine(AppContext.BaseDirectory, "Data", "Skills");

	/// <summary>
	/// A fresh instance of the named skill asset.
	/// </summary>
	public SkillBase LoadSkill(SkillType type, string skillName)
	{
		var json = File.ReadAllText(Path.Combine(SkillsPath, type.ToString(), skillName + ".json"));
		var skill = (SkillBase)ScriptableObject.CreateInstance(Type.GetType((string)JObject.Parse(json)["Class"]));
		JsonConvert.PopulateObject(json, skill);
		skill.name = skillName;
		return skill;
	}
}
