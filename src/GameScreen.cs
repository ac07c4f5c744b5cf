/*
 * Holds fixed screen-name strings, shared as static read-only values for other code.
 */
using UnityEngine;

public class GameScreen
{
    public static readonly string StoryBoard = "Storyboard";

    public static readonly string GamePlay = "Gameplay";

    public static readonly string WorldMap = "Worldmap";

    public static readonly string Tableau = "TableauAppear";
}
