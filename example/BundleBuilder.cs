// The Unity editor's part: writes asset bundles as the stand-in reads them, each bundle a zip of its
// one asset, and the manifest bundle, named after the folder, a line a bundle: "name hash dependency...".
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static class BundleBuilder
{
    public static void Build(string folder, params (string name, string dependencies, string asset, string text)[] bundles)
    {
        Write(Path.Combine(folder, Path.GetFileName(folder)), "AssetBundleManifest", string.Join("\n", bundles.Select(bundle =>
            bundle.name + " " + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(bundle.asset + bundle.text))) + " " + bundle.dependencies)));
        foreach (var bundle in bundles)
            Write(Path.Combine(folder, bundle.name), bundle.asset, bundle.text);
    }

    static void Write(string path, string asset, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry(asset).Open()))
            writer.Write(text);
    }
}
