/// <summary>
/// A teammate's id, name and colour; color is an NGUI colour code such as "[00ffff]" that is put
/// before the name in broadcast messages.
/// </summary>
public class HumanIdNameColor
{
	public string id;
	public string name;
	public string color;

	public HumanIdNameColor (string _id, string _name, string _color)
	{
		id = _id;
		name = _name;
		color = _color;
	}
}
