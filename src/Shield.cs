/*
 * Follows the parent FriendlyEntity's rotation on every physics step. Outside the menu, Magnetic
 * and Quantum shields also pull nearby consumables toward the ship. Magnetism repeats because each
 * coroutine starts a new one after waiting _magnetismPulse seconds.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
	public enum ShieldType
	{
		Standard,
		Magnetic,
		Dark,
		Regenerative,
		Quantum
	}

	public ShieldType _shieldType;

	public float _defaultShield = 30;
	public float _shieldRegenRate = 5;
	public float _shieldRegenInterval = 1;

	// Magnetism
	public float _magnetismPulse = 0.5f;
	public float _magnetismRadius = 1;
	public float _magnetismSpeed = 1;

	// START
	void Start()
	{
		if (GameStateManager.GameState == GameState.Menu)
			return;

		if (_shieldType == ShieldType.Magnetic
			|| _shieldType == ShieldType.Quantum)
		{
			InitiateMagnetism();
		}
	}

	// Initiate Magentism
	public void InitiateMagnetism()
	{
		StartCoroutine(StartMagnetism());
	}

	// Start Magnetism
	System.Collections.IEnumerator StartMagnetism()
	{
		yield return new WaitForSeconds(_magnetismPulse);
		SearchForConsumables();
		StartCoroutine(StartMagnetism());
	}

	// Search For Consumables
	void SearchForConsumables()
	{
		// Shifting 1 by the layer index gives a mask that selects only that layer.
		LayerMask consumableLayer = (1 << LayerManager.LayerConsumable());
		Collider[] itemsInRange = Physics.OverlapSphere(transform.position, _magnetismRadius, consumableLayer);

		for (int i = 0; i < itemsInRange.Length; i++)
		{
			// Get comsumable and relocate to end of the screen (doesn't matter which end)
			itemsInRange[i].GetComponent<Collectable>().BeginMovement(transform, _magnetismSpeed);
			// Leaving the loop here means at most one consumable is pulled per pulse.
			break;
		}
	}

	// FIXED UPDATE
	void FixedUpdate()
	{
		// Update rotation
		if (transform.rotation != GetComponentInParent<FriendlyEntity>().transform.rotation)
		{
			transform.rotation = GetComponentInParent<FriendlyEntity>().transform.rotation;
		}
	}
}
