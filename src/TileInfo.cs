/*
 * Records what occupies one board cell as a set of flags plus the renderers on it. Reset clears
 * the flags and empties the renderer list, creating it on first use. ToString lists only the names
 * of the flags that are true.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileInfo {
  public bool isWhirl;
  public bool isIsland;
  public bool isWreck;
  public bool isMine;
  public bool isEnemy;
  public bool isCollider;
  public List <TileRenderer> lstRenderers;

  public void Reset() {
    this.isMine = false;
    this.isWhirl = false;
    this.isIsland = false;
    this.isWreck = false;
    this.isEnemy = false;
    this.isCollider = false;

    if (this.lstRenderers == null) {
      this.lstRenderers = new List<TileRenderer> ();
    } else {
      this.lstRenderers.Clear ();
    }
  }

  public override string ToString () {
    int renderer_count = this.lstRenderers != null? this.lstRenderers.Count : 0;
    string [] arr = new string[] {
      "isMine", this.isMine.ToString(),
      "isWhirl", this.isWhirl.ToString(),
      "isIsland", this.isIsland.ToString(),
      "isWreck", this.isWreck.ToString(),
      "isEnemy", this.isEnemy.ToString(),
      "isCollider", this.isCollider.ToString(),
      renderer_count.ToString(), (renderer_count > 0).ToString(),
    };


    string ret = string.Empty;

    for (int i = 0; i < arr.Length; i += 2) {
      // bool.ToString gives "True" or "False", so this keeps the set flags; a mine with one
      // renderer gives "isMine 1 ".
      if (arr[i+1] != "False") {
        ret += arr[i] + " ";
      }
    }

    return ret;
  }
}
