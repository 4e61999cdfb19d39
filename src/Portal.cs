/*
 * Handles the player entering a portal by doing these steps in order: it plays a sound, spawns an
 * effect attached to the player, returns the portal to the pool, clears spawned objects and
 * switches the environment.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
	public AudioClip _portalClip;
	public GameObject _portalEnteredEffect;

	Transform _playerTransform;

	public void Transition(Transform _transform)
	{
		_playerTransform = _transform;

		// Play Sound
		AudioManager.PlayClip(_portalClip);

		// Transition to space
		FriendlyEntity entity = _transform.GetComponentInChildren<FriendlyEntity>().GetFriendlyEntity();

		// Remove Portal
		RemovePortal();

		// Destroy
		Spawner.DestroyAllObjects();

		// Switch Env
		Environment.SwitchEnvironment();
	}

	// Remove Portal
	void RemovePortal()
	{
		// The cast uses Unity's object truth test, which is false for an unassigned or destroyed
		// prefab.
		if((bool)_portalEnteredEffect)
		{
			GameObject go = ObjectPoolManager.Spawn(_portalEnteredEffect, transform.position, _portalEnteredEffect.transform.rotation);
			go.transform.SetParent(_playerTransform);
		}
		ObjectPoolManager.Unspawn(gameObject);
	}
}
