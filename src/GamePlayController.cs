using UnityEngine;

/// <summary>
/// Holds a reference to the GameBoard; it has no behavior of its own.
/// </summary>
public class GamePlayController : MonoBehaviour
{

    public GameBoard gameBoard;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
