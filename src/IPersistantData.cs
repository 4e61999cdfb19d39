using UnityEngine;

/// <summary>
/// Base of the saved-data singletons; _clearData makes each one write a fresh file instead of
/// loading the saved one.
/// </summary>
public class IPersistantData : MonoBehaviour
{
	public bool _clearData;
}
