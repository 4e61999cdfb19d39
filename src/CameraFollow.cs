/*
 * Follows the player's ship at the offset it starts with. In Highway this runs from FixedUpdate
 * and stops once the game is won; in Invaders it runs from Update with the vertical offset
 * doubled.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    private Vector3 offset;

    public float smoothing = 5f;

    /// <summary>
    /// Only Highway mode looks for the ship this early. Start covers the other modes.
    /// </summary>
    void Awake()
    {
        if (GameControl._instance)
        {
            if (GameControl._instance._gameType == GameControl.GameType.Highway)
            {
                if (target == null)
                {
                    target = FindObjectOfType<FriendlyEntity>().transform;
                }
            }
        }
    }

    void Start()
    {
        if(target == null)
        {
            target = FindObjectOfType<FriendlyEntity>().transform;
        }

        // The offset is captured from the starting positions, so the target must be found by this
        // point. With smoothing 5 and a 0.02 s step, each Lerp closes 10% of the remaining gap.
        offset = transform.position - target.position;
    }

    void FixedUpdate()
    {
        if (target == null)
            return;

        if (GameControl._instance._gameType == GameControl.GameType.Highway && GameStateManager.GameState != GameState.Won)
        {
            Vector3 targetCamPos = target.position + offset;
            transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
        }
    }

    void Update()
    {
        if (target == null)
            return;

        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            Vector3 targetCamPos = target.position + new Vector3(offset.x, offset.y * 2f, offset.z);
            transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
        }
    }
}
