namespace Assets.CyneTec.Unity3D.NativePlugins
{
    /// <summary>Gives the native plugin of the platform the game runs on.</summary>
    public class NativePluginFactory
    {
        public INativePlugin GetNativePlugin()
        {
            return new DeviceNativePlugin();
        }
    }
}
