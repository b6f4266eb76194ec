/*
 * Creates a Lua state and runs the main script, either from files under RES_CONFIG.LUA_PATH or
 * from a text asset in the Lua bundle; Tick then calls the script's global Tick.
 */
using NLua;
using UnityEngine;

namespace fr
{
    /// <summary>
    /// Runs the script "main" from LUA_PATH or the Lua bundle; Tick calls its global Tick.
    /// </summary>
    public class LuaManager : Singleton<LuaManager>
    {
        private Lua lua_;

        public void Init()
        {
            lua_ = new Lua();
            if (RES_CONFIG.IS_LUA_USE_FILE)
            {
                // Lets require find modules in LUA_PATH.
                lua_["package.path"] = RES_CONFIG.LUA_PATH + "?.lua";
                lua_.DoFile(RES_CONFIG.LUA_PATH + "main.lua");
            }
            else
            {
                AssetBundle bundle = AssetBundleManager.instance.LoadAssetBundle(RES_CONFIG.LUA_AB_NAME);
                lua_.DoString(bundle.LoadAsset<TextAsset>(RES_CONFIG.LUA_TMP_FOLDER + "main" + RES_CONFIG.LUA_EXT).text, "main");
            }
        }

        public void Tick()
        {
            // Does nothing before Init, or when main defines no Tick.
            LuaFunction tick = lua_ == null ? null : lua_["Tick"] as LuaFunction;
            if (tick != null)
            {
                tick.Call();
            }
        }
    }
}
