/*
 * Places the player marker on the current level's node. Move turns the marker to face a target
 * node, tweens it there, and then opens either the rating window or the level window. The rating
 * window opens when a PlayerPrefs key equals the level, and the key is then pushed
 * NUMBER_RATE_LATER levels ahead.
 */
using UnityEngine;

public class MeWorldMapController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        int level = MonoSingleton<PlayerInfo>.Instance.mData.level;
        transform.localPosition = MonoSingleton<SceneManager>.Instance._gameWorldMap.GetNode(level).localPosition;
    }

    public void Move(Transform node)
    {
        Vector3 target = node.localPosition;

        // Atan2 of the local-space difference gives the heading in degrees; for example, a node
        // straight above gives 90.
        float angel = (Mathf.Atan2(node.localPosition.y - transform.localPosition.y, node.localPosition.x - transform.localPosition.x) * Mathf.Rad2Deg);

        Vector3 angle = new Vector3(0, 0, angel);

        iTween.RotateTo(gameObject, iTween.Hash("rotation", angle, "time", 0.25f));

        // The 0.2 s delay lets most of the 0.25 s turn finish before the marker travels; OpenNew
        // runs when the move completes.
        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "delay", 0.2f, "time", 1f, "position", target, "oncomplete", "OpenNew"));
    }

    void OpenNew()
    {
        int rated = PlayerPrefs.GetInt("leveRated");
        if (rated == MonoSingleton<PlayerInfo>.Instance.mData.level)
        {
            PlayerPrefs.SetInt("leveRated", MonoSingleton<PlayerInfo>.Instance.mData.level + GameplayConfig.NUMBER_RATE_LATER);
            OpenWindowRate();
        }
        else
            OpenNewLevel();
    }

    void OpenNewLevel()
    {
        WindowPlace placeWindow = MonoSingleton<WindowManager>.Instance.Load<WindowPlace>(WindowType.PLACE);
        placeWindow.SetData(MonoSingleton<PlayerInfo>.Instance.mData.level);
        placeWindow.Show();
    }

    void OpenWindowRate()
    {
        WindowRate rateWindow = MonoSingleton<WindowManager>.Instance.Load<WindowRate>(WindowType.RATE);
        rateWindow.Show();
    }
	 
}
