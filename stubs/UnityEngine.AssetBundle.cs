// Stand-in for Unity's asset bundles and WWW. Unity's bundle format is not rebuilt: a bundle file is a zip
// archive whose entries are its assets by name, and the manifest asset is text, a line a bundle:
// "name hash dependency...".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Task task_;
        public bool isDone => task_.IsCompleted;
        internal override bool keepWaiting => !isDone;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle => ((Task<AssetBundle>)task_).Result;
    }

    public class AssetBundle : Object
    {
        private Dictionary<string, byte[]> assets_;

        // null where there is no such file, as in Unity.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
                return null;
            using (ZipArchive zip = ZipFile.OpenRead(path))
                return new AssetBundle { assets_ = zip.Entries.ToDictionary(entry => entry.FullName, entry => ReadAll(entry.Open())) };
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { task_ = Task.Run(() => LoadFromFile(path)) };

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets_.TryGetValue(name, out byte[] bytes))
                return null;
            return typeof(T) == typeof(AssetBundleManifest) ? new AssetBundleManifest(Encoding.UTF8.GetString(bytes)) as T : new TextAsset { bytes = bytes } as T;
        }
        public void Unload(bool unloadAllLoadedObjects) => assets_.Clear();

        static byte[] ReadAll(Stream stream)
        {
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }
    }

    public class AssetBundleManifest : Object
    {
        private Dictionary<string, string[]> bundles_;
        internal AssetBundleManifest(string text) =>
            bundles_ = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(line => line.Split(' ')).ToDictionary(words => words[0]);

        public string[] GetAllAssetBundles() => bundles_.Keys.ToArray();
        public string[] GetAllDependencies(string name) => bundles_.TryGetValue(name, out string[] words) ? words.Skip(2).ToArray() : new string[0];
        public Hash128 GetAssetBundleHash(string name) => new Hash128 { value_ = bundles_.TryGetValue(name, out string[] words) ? words[1] : null };
    }

    public struct Hash128
    {
        internal string value_;
        public override string ToString() => value_;
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    // Waits as an AsyncOperation does. Reads file:// URLs from disk ("file:///" and an absolute path
    // too) and hands other URLs to WebClient.
    public class WWW : AsyncOperation
    {
        public WWW(string url) => task_ = Task.Run(() => url.StartsWith("file://") ? File.ReadAllBytes(LocalPath(url)) : new WebClient().DownloadData(url));
        public byte[] bytes => ((Task<byte[]>)task_).Result;
        public string error => task_.Exception?.InnerException.Message;

        static string LocalPath(string url)
        {
            string path = url.Substring(7).TrimStart('/');
            return Path.IsPathRooted(path) ? path : "/" + path;
        }
    }
}
