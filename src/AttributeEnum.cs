/// <summary>
/// Lists four unit stat kinds, in this order: HP, ATK, REC and SPD.
/// </summary>
public enum AttributeEnum
{
	HP,
	ATK,
	REC,
	SPD,
}
