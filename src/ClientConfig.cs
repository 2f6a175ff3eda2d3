/*
 * Keeps a small key/value file, ClientConfig.conf, in the persistent data folder, holding a
 * downloaded flag, a version and an update link. LoadConfig writes a default file when none
 * exists, then reads the two integers back through Config, whose generic Read parses lines of the
 * form key = value.
 */
using System;
using System.IO;
using UnityEngine;
public class ClientConfig : MonoBehaviour {
    public static int StoreVersion = 8; // we use this value to let server know the correct update file. Don't change it! Thay đổi này gửi lên server

    public static int IsDownloaded {get;set;}
    public static int Version {get;set;}
    public static string UpdateLink {get;set;}
    
    static string Path;
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    public static void LoadConfig()
    {
        // Path is set only here, so LoadConfig must run before WriteClientConfig.
        Path = Application.persistentDataPath;
		Debug.Log (Path);
        if (!File.Exists(Path + "/ClientConfig.conf"))
        {
            IsDownloaded = 0;
            Version = 0;
            // Creates the file with zeros so that the read below finds it.
            WriteClientConfig();
        } 
        Config config = new Config(Path + "/ClientConfig.conf");
        IsDownloaded = config.Read("Client.IsDownloaded", 0);
        Version = config.Read("Client.Version", 0);
    }
    public static void WriteClientConfig()
    {
        string file = Path + "/ClientConfig.conf";
        // The tabs around '=' are harmless, because Read matches keys by prefix and trims the
        // value.
        string data = "Client.IsDownloaded\t=\t\t" + IsDownloaded + "\n"
            + "Client.Version\t\t=\t\t" + Version + "\n"
            + "Client.UpdateLink\t=\t\t" + UpdateLink + "\n";

        if (File.Exists(file))
            File.Delete(file);

        File.WriteAllText(file, data);
    }
}
public class Config
{
    public string ConfigFile { get; set; }
    /// <summary>
    /// Stays null when the file was missing; Read then falls into its catch and returns the
    /// default.
    /// </summary>
    string[] ConfigContent;

    public Config(string config)
    {
        ConfigFile = config;
        if (!File.Exists(config))
        {
            Debug.Log(config + " doesn't exist!");
            return;
        }
        ConfigContent = File.ReadAllLines(config, System.Text.Encoding.UTF8);
    }
    public T Read<T>(string name, T value, bool hex = false)
    {
        string getValue = null;
        int currentLine = 0;
        try
        {
            foreach (string item in ConfigContent)
            {

                string[] now = item.Split('=');
                // Matches by prefix and never breaks, so the last line whose key starts with name
                // wins.
                if (now[0].StartsWith(name, StringComparison.Ordinal))
                {
                    // An empty value yields the default's text, which then goes through the same
                    // conversion.
                    if (now[1].Trim() == string.Empty)
                    {
                        getValue = value.ToString();
                    }
                    else
                    {
                        getValue = now[1].Replace("\"", string.Empty).Trim();
                    }
                }
                currentLine++;
            }
        }
        catch
        {
            // Scanning stops at the first exception, but any value found so far is kept.
            Debug.Log("Error in " + ConfigFile + " in line " + currentLine);
        }
        // A key that no line sets (or a missing file) gives the default.
        if (getValue == null)
            return value;
        if (hex == true)
            return (T)Convert.ChangeType(Convert.ToInt32(getValue, 16), typeof(T));

        // For bool, only "0" and "1" are mapped directly; any other text is logged and still
        // passed to Convert.ChangeType below.
        if (typeof(T) == typeof(bool))
        {
            switch (getValue)
            {
                case "0": return (T)Convert.ChangeType(false, typeof(T));
                case "1": return (T)Convert.ChangeType(true, typeof(T));
            }
            Debug.Log("Error in " + ConfigFile + " in line " + currentLine);
            Debug.Log("Use default value for boolean config option: " + name + ". Default: " + value);
        }
        return (T)Convert.ChangeType(getValue, typeof(T));
    }
}
