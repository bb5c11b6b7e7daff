// Stand-in for the INI reader/writer IniParser (with IniFiles) of the expo build, handed on to ini-parser-netstandard.
extern alias IniLib;
using System.IO;
using System.Linq;
using IniLib::IniParser;
using IniLib::IniParser.Model;

public enum IniFiles
{
    exposetting
}

public class IniParser
{
    private IniData data = new IniData();

    private static string FilePath(string path, string fileName)
    {
        return Path.Combine(path, fileName + ".ini");
    }

    public bool DoesExist(string path, string fileName)
    {
        return File.Exists(FilePath(path, fileName));
    }

    public void Load(string path, string fileName)
    {
        data = new FileIniDataParser().ReadFile(FilePath(path, fileName));
    }

    public void Save(IniFiles file, string path)
    {
        Directory.CreateDirectory(path);
        new FileIniDataParser().WriteFile(FilePath(path, file.ToString()), data);
    }

    // A key without its section: the first section that holds it.
    public string Get(string key)
    {
        return data.Global[key] ?? data.Sections.Select(section => section.Keys[key]).FirstOrDefault(value => value != null);
    }

    public string Get(string section, string key)
    {
        return data[section][key];
    }

    public void Set(string section, string key, string value)
    {
        data[section][key] = value;
    }
}
