/*
 * A bonus target that drifts along negative x at _movementSpeed units per second while Invaders is
 * being played and the target is activated. It vanishes with an effect when it touches a Portal.
 */
using UnityEngine;

public class BonusInvadersEnemy : MonoBehaviour
{

    private Vector3 moveDir = Vector3.zero;

    public bool _activated = false;
    public float _movementSpeed = 0.2f;

    public GameObject _spawnCollideEffect;

    // Start is called before the first frame update
    void Start()
    {
        moveDir.x = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameStateManager.GameState == GameState.Playing && GameControl._instance._gameType == GameControl.GameType.Invaders && _activated)
        {
            transform.position += moveDir * _movementSpeed * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if(_activated)
        {
            // The Portal may sit on the collider's object or any child, and both objects go back
            // to the pool. Inactive targets ignore contacts.
            if (c.gameObject.GetComponentInChildren<Portal>())
            {
                ObjectPoolManager.Spawn(_spawnCollideEffect, transform.position, _spawnCollideEffect.transform.rotation);
                ObjectPoolManager.Unspawn(this.gameObject);
                ObjectPoolManager.Unspawn(c.gameObject);
            }
        }
    }
}
