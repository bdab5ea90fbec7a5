//Resource slots of a need list; Diamond is the coin slot, like BoxType.Money
public enum eResourceType
{
	Diamond = 4,
}
