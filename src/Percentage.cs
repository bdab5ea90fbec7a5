/// <summary>
/// Pairs a display label with its selection weight for the rolling number components.
/// </summary>
public class Percentage
{
    public string txt;
    public float percent;
}
