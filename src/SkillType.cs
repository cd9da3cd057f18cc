/// <summary>
/// Two skill kinds, Poison and Ice, numbered 0 and 1 by default.
/// </summary>
public enum SkillType
{
    Poison,
    Ice
}
