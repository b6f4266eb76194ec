/*
 * Keeps one AssetBundle per name, opened on request after every dependency the manifest lists, and
 * holds that manifest, which LoadManifestAync has to have set before LoadAssetBundle is called.
 * Each file comes from persistentDataPath if a copy is there, else from StreamingAssets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace fr
{
    /// <summary>
    /// Loads each bundle once, after its dependencies, from persistentDataPath else StreamingAssets.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        public static AssetBundleManager instance;
        public AssetBundleManifest manifest { get; private set; }
        private Dictionary<string, AssetBundle> bundles_ = new Dictionary<string, AssetBundle>();

        void Awake()
        {
            instance = this;
        }

        public void LoadManifestAync(Action complete_cb)
        {
            StartCoroutine(LoadManifest(complete_cb));
        }

        IEnumerator LoadManifest(Action complete_cb)
        {
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(GetPath(RES_CONFIG.ASSETS_DIR));
            yield return request;
            // ReadManifest gives null when the file could not be opened and unloads the manifest
            // bundle, so it never enters bundles_; the callback runs in both cases.
            manifest = ReadManifest(request.assetBundle);
            complete_cb();
        }

        // null for no bundle; the bundle is unloaded.
        public static AssetBundleManifest ReadManifest(AssetBundle bundle)
        {
            if (bundle == null)
            {
                return null;
            }
            AssetBundleManifest manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            bundle.Unload(false);
            return manifest;
        }

        public AssetBundle LoadAssetBundle(string abname)
        {
            AssetBundle bundle;
            // A name already in bundles_ returns at once, so a bundle that several others share
            // opens only once.
            if (!bundles_.TryGetValue(abname, out bundle))
            {
                foreach (string dependency in manifest.GetAllDependencies(abname))
                {
                    LoadAssetBundle(dependency);
                }
                bundle = AssetBundle.LoadFromFile(GetPath(abname));
                bundles_[abname] = bundle;
            }
            return bundle;
        }

        public static string GetPath(string abname)
        {
            string path = Path.Combine(Application.persistentDataPath, abname);
            // For example, "common/shaders" resolves to the copy that an extract or update wrote,
            // and to the shipped file only when there is none.
            return File.Exists(path) ? path : Path.Combine(Application.streamingAssetsPath, abname);
        }
    }
}
