// The Unity editor's part: writes bundles of one asset each, and the manifest bundle named after the
// folder. A bundle's hash is its content in hex.
using System.IO.Compression;
using System.Text;

public static class BundleBuilder
{
    public static void Build(string folder, params (string name, string dependencies, string asset, string text)[] bundles)
    {
        Write(Path.Combine(folder, Path.GetFileName(folder)), "AssetBundleManifest", string.Join("\n", bundles.Select(bundle =>
            bundle.name + " " + Convert.ToHexString(Encoding.UTF8.GetBytes(bundle.asset + bundle.text)) + " " + bundle.dependencies)));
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
