/*
 * Paths for data tables: the protobuf bytes file read from StreamingAssets, plus project-relative
 * locations for proto files, Excel sheets and a code template.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataConst
{
    /// <summary>
    /// protobuf .proto文件路径
    /// </summary>
    public static string PROTO_LOCAL_PATH = Application.streamingAssetsPath + "/Protos/DataSources.bytes";
    public const string PROTO_FILE_PATH = "Assets/Framework/Protos";

    /// <summary>
    /// 本地化excel文件路径
    /// </summary>
    public static string EXCEL_PATH = Application.dataPath + "/Framework/Excels";

    /// <summary>
    /// 自定义protobuf 模板文件路径
    /// </summary>
    public static string PROTO_TEMP_PATH = "Assets/Framework/Base/Template/WelsaRio.cs.txt";
}
