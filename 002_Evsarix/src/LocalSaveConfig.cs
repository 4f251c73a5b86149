/*
 * Static ES2 save settings, filled by the static constructor through Init. In the Unity editor,
 * data goes to PlayerPrefs and GetSavePath prefixes save names with the persistent data path. On
 * devices, data goes to files and names get no prefix.
 */
using UnityEngine;

public static class LocalSaveConfig {
    public static bool IsEncryptionOn = false;
    public static string EncryptionPW = "ENCRYPTION_PASSWORD_PLACEHOLDER";
    public static ES2Settings ES2Config = new ES2Settings();
    private static string _FilePathPrefix = string.Empty;

    static LocalSaveConfig() {
        Init();
    }

    public static void Init() {
        ES2Config.encrypt = IsEncryptionOn;
        ES2Config.encryptionPassword = EncryptionPW;
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            ES2Config.saveLocation = ES2.SaveLocation.PlayerPrefs;
            _FilePathPrefix = Application.persistentDataPath + "/";
        } else {
            ES2Config.saveLocation = ES2.SaveLocation.File;
            _FilePathPrefix = string.Empty;
        }
    }

    public static string GetSavePath(string saveName) {
        return _FilePathPrefix + saveName;
    }
}
