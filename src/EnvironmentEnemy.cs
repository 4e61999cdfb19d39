/*
 * Holds a list of EnvironmentScene references that the inspector can set.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentEnemy : MonoBehaviour
{
    public List<EnvironmentScene> _compatibleEnvironments;
}
