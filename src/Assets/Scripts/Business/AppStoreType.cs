/// <summary>
/// Target Android store; the purchase manager maps each to a Unity AppStore.
/// </summary>
public enum AppStoreType
{
    STORE_GOOGLE,
    STORE_ANDROID_AMAZON
}
