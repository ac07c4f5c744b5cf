/*
 * Runs a keyboard-driven map editor for an 11×11 character grid on the game board. Update maps the
 * keys A, E, R, L, S and B to applying edits, entering edit mode, generating a random map,
 * reloading, saving and starting a level. OnGUI lists map files after LoadMap has fetched them.
 * cacheMapData is the shared state: random generation, file loading and ApplyEdit store a grid
 * there and push it to the board, and ReloadMap replays it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapEditorGUI : MonoBehaviour
{
    /// <summary>
    /// Start sets this to a Maps folder next to the data folder, and SaveMap builds every file path
    /// from it.
    /// </summary>
    private string path_dir = "";
    bool loadmap = false;
    private List<XLevel> lstNameMap;
    private char[,] cacheMapData;
    void Start()
    {
        path_dir = Application.dataPath + "/../Maps";
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            ApplyEdit();
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            Edit();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            RandomMaps();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            ReloadMap();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            SaveMap();
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            LoadMapByLevel();
        }
    }

    /// <summary>
    /// Writes the fixed 11×11 grid row by row, ending each row with CRLF. Empty cells (char 0) are
    /// replaced by '.' in the passed array itself. For example, a row holding only 'P' at column 2
    /// becomes "..P........".
    /// </summary>
    string EncodeMapData(char[,] data)
    {
        string mapData = string.Empty;
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 11; j++)
            {
                if (data[i, j] == 0)
                {
                    data[i, j] = '.';
                }
                mapData = mapData + data[i, j];
            }
            mapData = mapData + "\r\n";
        }

        return mapData;
    }

    public void LoadMap()
    {
        lstNameMap =  MonoSingleton<MapLoader>.Instance.GetMapList();
        
        // Setting this flag makes OnGUI draw the list of map buttons on its next pass.
        loadmap = true;
    }

    [ContextMenu("LoadMapByLevel - B")]
    public void LoadMapByLevel()
    {
        // Turns off skills with all flags false, then starts the level numbered by level_loadMap.
        MonoSingleton<GameBoard>.Instance.ActiveSkill(false, false, false);
        MonoSingleton<GameBoard>.Instance.StartGame(level_loadMap);
    }

    public int level_loadMap = 1;

    Vector2 scrollPos = new Vector2();
    void OnGUI()
    {
         if (isResetLevel)
         {
             resetLevel = GUILayout.TextField(resetLevel);

         }

        if (loadmap)
        {
            scrollPos = GUILayout.BeginScrollView(scrollPos);
            for (int i = 0; i < lstNameMap.Count; i++)
            {

                if (GUILayout.Button(lstNameMap[i].mapPath))
                {
                    // A clicked file is loaded and cached, applied to the board, and the game
                    // state is reset. Clearing loadmap hides the list afterwards.
                    cacheMapData = MonoSingleton<MapLoader>.Instance.LoadMap(lstNameMap[i].mapPath);
                    Debug.Log("Map data:" + cacheMapData);
                    MonoSingleton<GameBoard>.Instance.ResetMapFromArray(cacheMapData);
                    MonoSingleton<GameBoard>.Instance.ResetGameState();
                    loadmap = false;
                }
            }
            GUILayout.EndScrollView();
        }
    }

    [ContextMenu("RandomMaps - R")]
    public void RandomMaps()
    {
        int wallCount =  4;
        // The four corners start the list, so they are never chosen as random points. They also
        // take the first four slots handed out by the placement loop.
        List<Vector2> ignorePoints = new List<Vector2>() 
        {
          new Vector2(0,0),
          new Vector2(0,10),
          new Vector2(10,0),
          new Vector2(10,10)
        };
        Dictionary<char, int> shipCount = new Dictionary<char, int>()
        {
            {'W',wallCount},
            {'P',numberPirateShip},
            {'R',numberRedShip},
            {'G',numberGhostShip},
            {'I',numberIslands},
            {'A',numberAttackShip},
        };
        // This total includes the four corners, which are already in the list. With the defaults,
        // 4+8+2+1+5+1 = 21 points are needed, so 17 are random.
        int pointsNeeded = wallCount + numberPirateShip + numberIslands + numberRedShip + numberGhostShip + numberAttackShip;

        totalShip = numberPirateShip + numberRedShip + numberGhostShip + numberAttackShip;
        // The level is set by the strongest ship type present, so any attack ship gives level 4
        // whatever the other counts are.
        level = numberAttackShip > 0 ? 4 
              : numberGhostShip > 0 ? 3 
              : numberRedShip != 0 ? 2
              : 1; 
        for (int i = 0; i < 500; i++)
        {
            // Range(0, 11) on ints yields 0 to 10, which covers the grid's columns and rows.
            Vector2 p = new Vector2(UnityEngine.Random.Range(0, 11), UnityEngine.Random.Range(0, 11));
            if (!ignorePoints.Contains(p))
            {

                // The distance test is strict. With the default 3, (8,5) is rejected at exactly 3
                // and (9,5) is kept at 4.
                if ((p - new Vector2(5, 5)).magnitude > safeDistance)
                {
                    ignorePoints.Add(p);
                }
            }
            if (ignorePoints.Count >= pointsNeeded)
            {
                break;
            }
        }

        // A fresh grid leaves the cells it does not fill as char 0, which EncodeMapData saves as
        // '.'.
        cacheMapData = new char[11, 11];
        int index = 0;
        foreach (var item in shipCount)
        {
            for (int i = 0; i < item.Value; i++)
            {
                int j = index + i;

                // Points hold x as the column and y as the row, so y indexes the first dimension.
                cacheMapData[(int)ignorePoints[j].y, (int)ignorePoints[j].x] = item.Key;

            }
            // Each type fills the next run of points, because the index moves forward by that
            // type's count.
            index += item.Value;
        }
        MonoSingleton<GameBoard>.Instance.ResetMapFromArray(cacheMapData);
        MonoSingleton<GameBoard>.Instance.ResetGameState();
    }

    [ContextMenu("ReloadMap - L")]
    public void ReloadMap()
    {
        // This does nothing until some grid has been cached.
        if (cacheMapData != null)
        {
            MonoSingleton<GameBoard>.Instance.ResetMapFromArray(cacheMapData);
            MonoSingleton<GameBoard>.Instance.ResetGameState();
        }
    }

    [ContextMenu("SaveMap - S")]
    public void SaveMap()
    {
        string fileName = string.Empty;
        if (!tutorialMap)
        {
            // Non-tutorial saves need score to be an integer string, since int.Parse throws
            // otherwise. With level 4, 12 ships and score "50", the name is ai.lvl4_x12_s050_
            // followed by the timestamp. totalShip and level are set only by RandomMaps.
            int s = int.Parse(score);
            fileName = path_dir + "/Ver2/" +  string.Format("ai.lvl{0}_x{1}_s{2}_{3}.txt", level, totalShip.ToString("D2"), s.ToString("D3"),DateTime.Now.ToString("yyyyMMdd.HHmmss")); 
        }
        else
        {
            fileName = path_dir + "/_tutorial_" + score + ".txt";
        }
        Debug.Log(fileName);
        // The folder is created if missing, so writing the first file does not fail.
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
        // This saves the board's own cachedMapData rather than this editor's cacheMapData.
        System.IO.File.WriteAllText(fileName, EncodeMapData(MonoSingleton<GameBoard>.Instance.cachedMapData));
    }

    [ContextMenu("Edit - E")]
    private void Edit()
    {
        Debug.Log("======Begin Edit Mode");
        MonoSingleton<GameBoard>.Instance.editorMode = true;
    }

    [ContextMenu("ApplyEdit - A")]
    private void ApplyEdit()
    {
        Debug.Log("======END Edit Mode");
        MonoSingleton<GameBoard>.Instance.editorMode = false;
        // The board's grid becomes the cache, so a later ReloadMap returns to this edited layout.
        cacheMapData = MonoSingleton<GameBoard>.Instance.cachedMapData;
        MonoSingleton<GameBoard>.Instance.ResetMapFromArray(cacheMapData);
        MonoSingleton<GameBoard>.Instance.ResetGameState();
    }

    public int numberIslands = 5;
    public int numberPirateShip = 8;
    public int numberRedShip = 2;
    public int numberGhostShip = 1;
    public int numberAttackShip = 1;
    int totalShip;
    int level = 1;
    /// <summary>
    /// Radius around the centre cell (5,5) in which random placement puts nothing.
    /// </summary>
    public float safeDistance = 3f;
    public string score = "50";

    private bool savingMap = false;
    public bool tutorialMap = false;

    private string resetLevel = "1";
    private bool isResetLevel = false;
}
