/*
 * Holds static settings for asset bundle names, the Lua and config source folders, and the base
 * URL that asset bundles are fetched from.
 */
using UnityEngine;

namespace fr
{
    public class RES_CONFIG
    {
        public static string VERSION = "0.1.0";

        public static string ASSETS_DIR = "StreamingAssets";
        public const string MENU_LUA_USE_FILE = "Build/Lua use file";
        public const string MENU_CONFIG_USE_FILE = "Build/Config use file";

        public static string LUA_AB_NAME = "luaab";
        public static string CONFIG_AB_NAME = "configs";

        public static bool IS_CONFIG_USE_FILE = true;
        public static bool IS_LUA_USE_FILE = false;
        public static bool IS_ENCODE_LUA = false;
        /// <summary>
        /// Built from Application.dataPath once, when the class is first used.
        /// </summary>
        public static string LUA_PATH = Application.dataPath + "/LuaScript/";
        
        public static string LUA_TMP_FOLDER = "Assets/LuaScriptTmp/";
        public static string LUA_TMP_PATH = Application.dataPath + "/LuaScriptTmp/";
        public static string LUA_EXT = ".bytes";

        public static string CONFIG_PATH = Application.dataPath + "/Config/";

        public static bool IS_TMP_REMOTE_URL = true;
        public static string REMOTE_AB_URL
        {
            get
            {
                // While IS_TMP_REMOTE_URL is set, bundles come from the local StreamingAssets
                // folder: Android gets the path as is, and other platforms get a file URL prefix.
                if (IS_TMP_REMOTE_URL)
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        return Application.streamingAssetsPath;
                    }
                    return "file:///" + Application.streamingAssetsPath;
                }
                // Otherwise a fixed remote HTTP base is used.
                return "http://203.0.113.41/unity_abs/block";
            }
        }
    }
}
