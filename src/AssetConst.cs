/*
 * Path constants for downloadable bundles: a server folder under the data path, its bundle folder
 * and file list, and the relative names of those same parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetConst
{
    public static string SERVER_FOLDER = Application.dataPath+"/ServerFolder";
    /// <summary>
    /// Static initializers run once, in order, so reassigning SERVER_FOLDER later does not change
    /// the paths derived from it.
    /// </summary>
    public static string AB_SAVE_PATH = SERVER_FOLDER+"/AB";
    public static string AB_FILE_PATH = SERVER_FOLDER+"/files.txt";
    public const string FILE_NAME = "files.txt";
    public const string AB_PATH = "AB";
    public const string SERVER_PATH = "/ServerFolder";
    public const string AB_WEB_PATH = "http://192.168.30.67:3000/";
    public const string PROTO_FILE_PATH = "/Protos/DataSources.bytes";
    public const string EXTERNAL_FILE_PATH = "/Emf/emfile.json";
}
