//The factory keeps nothing of its own: BaseWorldModel holds whether it is unlocked, and its sales are paid at once
public class FactoryMachiemModel
{
}
