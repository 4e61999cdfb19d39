/*
 * Exposes a scene's boss object statically through a shared instance reference.
 */
using UnityEngine;

public class EnvironmentScene : MonoBehaviour
{
    public static EnvironmentScene instance;
    public GameObject _boss;

    public static GameObject GetBossObject()
    {
        return instance._boss;
    }
}
