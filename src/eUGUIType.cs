/// <summary>
/// UGUI显示类型
/// </summary>
public enum eUGUIType
{
    /// <summary>
    /// Text is 0 and the default; Image is 1.
    /// </summary>
    Text,
    Image,
}
