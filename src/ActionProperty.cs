/// <summary>
/// One configured action of the target game, read by mainctrl from the game config. property names
/// the action ("Score", "NarratorSound", "Set" + key, "SetPropplayanime", "SetStaticPropplayanime"),
/// id the prop it is meant for (0 = the prop that runs it) and value the config entry it carries.
/// </summary>
public class ActionProperty
{
	public int id;
	public string property;
	public object value;
}
