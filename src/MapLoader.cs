/*
 * Builds the level list in Awake and turns a level's map file into an 11 by 11 character grid. In
 * product mode the list comes from a tab-separated Resources text asset and maps from Resources;
 * otherwise both come from .txt files in a Maps folder beside the data path. GetMapList, both
 * LoadMap overloads and GetMapName read the list built in Awake, so Awake must run first. XLevel
 * holds one row of level data.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using System;

public class MapLoader : MonoSingleton<MapLoader> {
    List<XLevel> listMap;

    string path_dir;

    public bool productMode = true;

    public MapLoader() : base() {}

    public List<XLevel> GetMapList() {
        // Outside product mode the list is rebuilt from the directory on each call, so newly added
        // files are picked up.
        if (!productMode) { //read direct in map folder
            listMap = this.getListMapFromMapsDirectory();
        }

        return listMap;
    }

    public List<XLevel> getListMapFromConfig() {
        List<XLevel> ret = new List<XLevel>();

        TextAsset binFile = Resources.Load<TextAsset>("Maps/_levels");
        string AllFileText = binFile.text;
        string[] lines = AllFileText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

        Debug.Log(lines[0]);
        for (int i = 1; i < lines.Length; i++) {
            string[] values = lines[i].Split('\t');

            XLevel xLevel = new XLevel();
            xLevel.level = int.Parse(values[0]);
            xLevel.group = int.Parse(values[1]);
            // Removes the last four characters, e.g. "map_001.txt" becomes "map_001".
            xLevel.mapPath = values[2].Substring(0, values[2].Length - 4); //remove txt ext
            // The star columns are read in reverse: column 5 feeds starNo1 and column 3 feeds
            // starNo3.
            xLevel.starNo1 = int.Parse(values[5]);
            xLevel.starNo2 = int.Parse(values[4]);
            xLevel.starNo3 = int.Parse(values[3]);

            ret.Add(xLevel);
        }
        
        return ret;
    }

    public  List<XLevel> getListMapFromMapsDirectory() {
        // Level numbers follow the order in which Directory.GetFiles returns the files.
        string[] files = Directory.GetFiles(path_dir, "*.txt", SearchOption.TopDirectoryOnly);
        List<XLevel> ret = new List<XLevel>();

        for (int i = 0; i < files.Length; i++) {
            XLevel xLevel = new XLevel();
            xLevel.level = i + 1;
            xLevel.mapPath = Path.GetFileNameWithoutExtension(files[i]); //remove txt ext
            // Generated thresholds: for i = 0, starNo1 = 10, starNo2 = 10 + 10 / 2 = 15, starNo3 =
            // 30; for i = 1 they are 11, 16 and 32.
            xLevel.starNo1 = 10 + i;
            xLevel.starNo2 = xLevel.starNo1 + xLevel.starNo1 / 2;
            xLevel.starNo3 = xLevel.starNo2 * 2;

            ret.Add(xLevel);
        }
        
        return ret;
    }

    public char[,] LoadMap(int level) {
        // Levels are 1-based here; an out-of-range level logs an error and returns a grid of
        // default '\0' characters.
        if (level < 1 || level > listMap.Count) {
            Debug.LogError("Invalid level");
            return new char[11, 11];
        }

        XLevel xLevel = listMap[level - 1];
        string name = xLevel.mapPath;

        return this.LoadMap(name);
    }

    string ReadAllTextWP(string path) {
        using (StreamReader streamReader = new StreamReader(path)) {
            return streamReader.ReadToEnd();
        }
    }
    
    public char[,] LoadMap(string name) {
        char[,] result = new char[11, 11];
        string AllFileText = string.Empty;
        if (productMode) {
            Debug.Log("Load text assest: " + name);
            TextAsset binFile = Resources.Load<TextAsset>("Maps/" + name);
            AllFileText = binFile.text;
        } else {
            string path = string.Format("{0}/{1}.txt", path_dir, name);

            AllFileText = File.ReadAllText(path);
        }

        // Needs at least 11 non-empty lines of at least 11 characters each; extra lines and
        // characters are ignored.
        string[] lines = AllFileText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

        Debug.Log(lines.Length);
        for (int i = 0; i < 11; i++) {
            string line = lines[i];
            for (int j = 0; j < 11; j++) {
                // Row i of the file becomes the first index, so result[i, j] is line i, column j.
                result[i, j] = line[j];
            }
        }

        return result;
    }

    void Awake() {
        path_dir = Application.dataPath + "/../Maps";
		// Overrides any value set in the inspector, so the list is built from the config asset
		// here.
		productMode = true;

        if (productMode)
        {
            this.listMap = this.getListMapFromConfig();
        }
        else { //read direct map folder
            this.listMap = this.getListMapFromMapsDirectory();
        }

        Debug.Log("co bao nhieu map" + this.listMap.Count);
        Debug.Log(" map cuoi cung la " + this.listMap[this.listMap.Count - 1].mapPath);
    }

    void Update() { }

    public string GetMapName(int currentLevel) {
        // Indexes the list directly, so currentLevel is 0-based here, unlike in LoadMap(int).
        return listMap [currentLevel].mapPath;
    }
	
	public string GetTutorialMapName(int currentLevel) {
		// D3 pads to three digits: level 7 gives "_tutorial_lvl_007".
		return "_tutorial_lvl_" + currentLevel.ToString ("D3");
	}
}

/// <summary>
/// Holds one level: its number, group, map name without extension and three star thresholds;
/// neither loader fills hardLevel.
/// </summary>
public class XLevel {
    public int level;
    public int group;
    public string mapPath;
    public int starNo1;
    public int starNo2;
    public int starNo3;
    public int hardLevel;
}
