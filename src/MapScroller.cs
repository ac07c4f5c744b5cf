/*
 * Scrolls the map sideways by touch drag, kept within MIN_LOCAL_POS..MAX_LOCAL_POS, and lets it
 * coast after release. Drag start records the touch point and time. Each drag frame moves the map
 * by the world-space delta. Drag end turns the whole gesture into a velocity that Update slows
 * down.
 */
using UnityEngine;

public class MapScroller : MonoBehaviour
{

    public float MAX_LOCAL_POS = -3.84f;
    public float MIN_LOCAL_POS = -37.12f;
    public float DEFAULT_Y = 0.4f;

    public float MAX_VELOCITY = 80f;
    public float ENDING_VELOCITY = 0.5f;
    public float ACCELERATION = -25f;

    Vector2 beginPos;
    float beginTime;
    Vector2 endPos;
    public float velocity;

    void Start()
    {
        int curLevel = MonoSingleton<PlayerInfo>.Instance.mData.level;
        Vector3 pos = MonoSingleton<SceneManager>.Instance._gameWorldMap.GetNode(curLevel).localPosition;
        ScrollToMakeCenter(pos, 0.2f);
    }

    void OnDragStart()
    {
        velocity = 0f;
        beginPos = UICamera.mainCamera.ScreenToWorldPoint(
            UICamera.currentTouch.pos
        );
        beginTime = Time.time;

        Debug.Log("");
    }

    void OnDrag(Vector2 delta)
    {
        // Subtracting the world point of the screen origin removes the camera offset and leaves
        // only the world distance of the drag.
        Vector3 worldDelta = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(delta.x, delta.y)) - UICamera.mainCamera.ScreenToWorldPoint(new Vector3(0, 0));
        MoveTransform(worldDelta.x);
    }

    void MoveTransform(float deltaX)
    {
        // The move is scaled by the local scale and clamped so the map never leaves its range; y
        // is pinned to DEFAULT_Y.
        float x = Mathf.Clamp(transform.localPosition.x + deltaX * transform.localScale.x, MIN_LOCAL_POS, MAX_LOCAL_POS);
        transform.localPosition = new Vector3(x, DEFAULT_Y);
    }

    void OnDragEnd()
    {
        Vector2 currentPos = UICamera.mainCamera.ScreenToWorldPoint(
            UICamera.currentTouch.pos
        );
        float currentTime = Time.time;
        Vector2 axis = currentPos - beginPos;
        float timePeriod = currentTime - beginTime;

        // Gestures of 10 ms or less leave the velocity at the zero set in OnDragStart, which
        // avoids a huge value from dividing by a tiny time.
        if (timePeriod > 0.01f)
        {
            velocity = axis.x / timePeriod;
            velocity = Mathf.Clamp(velocity, -MAX_VELOCITY, MAX_VELOCITY);
        }

        Debug.Log("VELOCITY " + velocity);
    }

    void Update()
    {
        if (velocity != 0f)
        {
            if (Mathf.Abs(velocity) > ENDING_VELOCITY)
            {
                // ACCELERATION is negative, so multiplying it by the velocity's sign pulls the
                // velocity toward zero. For example, a velocity of 10 with a deltaTime of 0.02
                // becomes 9.5.
                velocity += getPositive(velocity) * ACCELERATION * Time.deltaTime;
                MoveTransform(velocity * Time.deltaTime);
            }
            else
            {
                velocity = 0f;
                Debug.Log("End auto drag");
            }
        }
    }

    public void ScrollToMakeCenter(Vector3 worldPos, float scrollTime)
    {
        // Negating the node's x gives the map offset that brings that node toward the centre,
        // clamped to the scroll range; the tween itself runs for 1 second.
        worldPos.x = Mathf.Clamp(-worldPos.x, MIN_LOCAL_POS, MAX_LOCAL_POS);
        worldPos.y = DEFAULT_Y;
        iTween.MoveTo(gameObject, iTween.Hash("time", 1, "position", worldPos));
    }

    int getPositive(float number)
    {
        return number >= 0 ? 1 : -1;
    }
}
