using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace fr
{
    /// <summary>
    /// Copies the bundles into persistentDataPath once a VERSION, then brings in changed ones from
    /// REMOTE_AB_URL. A WWW error is logged; the phase goes on with what it has.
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
            // The new manifest comes last, after the bundles that it lists.
            update_list_.Add(RES_CONFIG.ASSETS_DIR);
            done_ = 0;
            total_ = update_list_.Count;
            StartCoroutine(Copy(RES_CONFIG.REMOTE_AB_URL, Application.persistentDataPath, update_list_.ToArray()));
        }

        // The share of the running phase's files that is done; 1 once the phase is over.
        public float Progress()
        {
            return done_ * 1f / total_;
        }

        IEnumerator Extract()
        {
            // On a phone StreamingAssets lies inside the package and is read as a URL.
            string url = Application.platform == RuntimePlatform.Android ? Application.streamingAssetsPath : "file:///" + Application.streamingAssetsPath;
            done_ = 0;
            total_ = 2; // the manifest and the version file, then its bundles
            yield return StartCoroutine(Copy(url, Application.persistentDataPath, RES_CONFIG.ASSETS_DIR));
            string[] names = LoadManifest(AssetBundleManager.GetPath(RES_CONFIG.ASSETS_DIR)).GetAllAssetBundles();
            total_ += names.Length;
            yield return StartCoroutine(Copy(url, Application.persistentDataPath, names));
            File.WriteAllText(LocalPath("version"), RES_CONFIG.VERSION);
            done_++;
        }

        IEnumerator Check()
        {
            string folder = LocalPath("remote");
            done_ = 0;
            total_ = 2; // the remote manifest, then the comparison
            yield return StartCoroutine(Copy(RES_CONFIG.REMOTE_AB_URL, folder, RES_CONFIG.ASSETS_DIR));
            AssetBundleManifest local = LoadManifest(AssetBundleManager.GetPath(RES_CONFIG.ASSETS_DIR));
            AssetBundleManifest remote = LoadManifest(Path.Combine(folder, RES_CONFIG.ASSETS_DIR));
            update_list_.Clear();
            foreach (string name in remote == null ? new string[0] : remote.GetAllAssetBundles())
            {
                if (!local.GetAssetBundleHash(name).Equals(remote.GetAssetBundleHash(name)))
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
                    Debug.Log(url + "/" + name + ": " + www.error);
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

        static AssetBundleManifest LoadManifest(string path)
        {
            return AssetBundleManager.ReadManifest(AssetBundle.LoadFromFile(path));
        }

        static string LocalPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }
    }
}
