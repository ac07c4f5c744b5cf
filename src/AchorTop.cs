using UnityEngine;

public class AchorTop : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        AdjustScreen();
    }

    void AdjustScreen()
    {
        // With an orthographic camera centred at 0, orthographicSize is half the view height, so
        // this places the object on the top edge.
        transform.position = new Vector3(transform.position.x, Camera.main.orthographicSize, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
	
    }
}
