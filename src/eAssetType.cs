/// <summary>
/// 资源类型
/// </summary>
public enum eAssetType
{
    /// <summary>
    /// Implicit values run from Prefab = 0 to Framework = 13; this is the type key for the asset,
    /// cache and load managers.
    /// </summary>
    Prefab,
    Text,
    Character,
    Effect,
    Texture,
    Material,
    Audio,
    Anim,
    UI,
    AssetBundle,
    Localization,
    Shader,
    UpdateFile,
    Framework
}
