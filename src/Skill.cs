/// <summary>
/// Skill identifiers.
/// </summary>
public enum Skill
{
	NONE,
	LUFFY,
	ZORO,
	NAMI,
	USOPP,
	SANJI,
	ROBIN
}
