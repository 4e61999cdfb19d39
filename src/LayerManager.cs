/*
 * Static accessors return fixed Unity layer indices for consumables and blockades; valid indices
 * are 0 to 31.
 */
using UnityEngine;

public class LayerManager : MonoBehaviour
{
    static int _layerConsumable = 31;
    static int _layerBlockade = 30;

    public static int LayerConsumable()
    {
        return _layerConsumable;
    }

    public static int LayerBlockade()
    {
        return _layerBlockade;
    }
}
