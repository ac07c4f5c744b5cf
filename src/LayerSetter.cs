/*
 * Copies the configured sorting layer ID and order onto this object's Renderer when it wakes or is
 * enabled, in the editor too.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LayerSetter : MonoBehaviour
{
    public int layer;
    public int orderInLayer;

    void Awake()
    {
        this.OnEnable();
    }

    void OnEnable()
    {
        this.GetComponent<Renderer>().sortingLayerID = layer;
        this.GetComponent<Renderer>().sortingOrder = orderInLayer;
    }
}
