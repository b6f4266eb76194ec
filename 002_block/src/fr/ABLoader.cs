namespace fr
{
    /// <summary>
    /// Loads one asset bundle, after its dependencies, through AssetBundleManager.
    /// </summary>
    public class ABLoader : BaseAction
    {
        private string abname_;

        public ABLoader(string abname)
        {
            abname_ = abname;
        }

        public override bool Tick(float dt)
        {
            AssetBundleManager.instance.LoadAssetBundle(abname_);
            return true;
        }
    }
}
