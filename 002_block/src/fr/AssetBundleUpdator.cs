using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace fr
{
    /// <summary>
    /// Copies the bundles from StreamingAssets into persistentDataPath once a RES_CONFIG.VERSION,
    /// then brings in from RES_CONFIG.REMOTE_AB_URL the bundles whose hash has changed. Each phase
    /// runs in a coroutine; an error from WWW is logged, and the phase goes on with what it has.
    /// </summary>
    public class AssetBundleUpdator : MonoBehaviour
    {
        private int done_;
        private int total_;
        private List<string> update_list_ = new List<string>();

        public bool IsNeedExtract()
        {
            string path = LocalPath("version");
            return !File.Exists(path) || File.ReadAllText(path) != RES_CONFIG.VERSION;
        }

        public void StartExtract()
        {
            StartCoroutine(Extract());
        }

        public void StartCheck()
        {
            StartCoroutine(Check());
        }

        public bool IsNeedUpdate()
        {
            return update_list_.Count > 0;
        }

        public void StartUpdate()
        {
            // The new manifest comes last, once the bundles that it lists are in.
            update_list_.Add(RES_CONFIG.ASSETS_DIR);
            Begin(update_list_.Count);
            StartCoroutine(Copy(RES_CONFIG.REMOTE_AB_URL, Application.persistentDataPath, update_list_.ToArray()));
        }

        /// <summary>
        /// The share of the running phase's files that is done; 1 once the phase is over.
        /// </summary>
        public float Progress()
        {
            return done_ * 1f / total_;
        }

        IEnumerator Extract()
        {
            // On a phone StreamingAssets lies inside the package and is read as a URL.
            string url = Application.platform == RuntimePlatform.Android ? Application.streamingAssetsPath : "file:///" + Application.streamingAssetsPath;
            Begin(2); // the manifest and the version file, then the bundles that the manifest lists
            yield return StartCoroutine(Copy(url, Application.persistentDataPath, RES_CONFIG.ASSETS_DIR));
            AssetBundleManifest manifest = LoadManifest(LocalPath(RES_CONFIG.ASSETS_DIR));
            string[] names = manifest == null ? new string[0] : manifest.GetAllAssetBundles();
            total_ += names.Length;
            yield return StartCoroutine(Copy(url, Application.persistentDataPath, names));
            File.WriteAllText(LocalPath("version"), RES_CONFIG.VERSION);
            done_++;
        }

        IEnumerator Check()
        {
            string folder = LocalPath("remote");
            Begin(2); // the remote manifest, then the comparison
            yield return StartCoroutine(Copy(RES_CONFIG.REMOTE_AB_URL, folder, RES_CONFIG.ASSETS_DIR));
            AssetBundleManifest local = LoadManifest(AssetBundleManager.GetPath(RES_CONFIG.ASSETS_DIR));
            AssetBundleManifest remote = LoadManifest(Path.Combine(folder, RES_CONFIG.ASSETS_DIR));
            update_list_.Clear();
            foreach (string name in remote == null ? new string[0] : remote.GetAllAssetBundles())
            {
                if (local == null || !local.GetAssetBundleHash(name).Equals(remote.GetAssetBundleHash(name)))
                {
                    update_list_.Add(name);
                }
            }
            done_++;
        }

        IEnumerator Copy(string url, string folder, params string[] names)
        {
            foreach (string name in names)
            {
                WWW www = new WWW(url + "/" + name);
                yield return www;
                if (www.error != null)
                {
                    Debug.Log("AssetBundleUpdator: " + url + "/" + name + ": " + www.error);
                }
                else
                {
                    string path = Path.Combine(folder, name);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, www.bytes);
                }
                done_++;
            }
        }

        void Begin(int total)
        {
            done_ = 0;
            total_ = total;
        }

        static AssetBundleManifest LoadManifest(string path)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            if (bundle == null)
            {
                return null;
            }
            AssetBundleManifest manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            bundle.Unload(false);
            return manifest;
        }

        static string LocalPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }
    }
}
