/*
 * Drives the ship-select menu camera along a row of ship positions, each carrying a FriendlyEntity
 * and an Unlockable. shipSelected and target change together, and every move tells GameControl
 * which ship is selected and raises _CameraMoved. At start the camera steps right until it reaches
 * the ship chosen earlier. The lock-visual methods add or remove the locked overlay at every
 * position whose unlock key matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraMenu : MonoBehaviour
{
    public static CameraMenu instance;

    public delegate void CameraMoved();
    public static event CameraMoved _CameraMoved;

    public static Direction _directions;

    public Transform target;
    private Vector3 offset;

    private int shipSelected = 0;

    public List<Transform> _cameraShipPositions;

    public float smoothing = 5f;

    void Awake()
    {
        instance = this;

        target = _cameraShipPositions[0];
        shipSelected = 0;
    }

    /// <summary>
    /// An empty choice leaves the camera on the first position; otherwise it steps right one
    /// position at a time until the entity names match.
    /// </summary>
    void SetInitialTargetPosition()
    {
        if(GameControl._instance._chosenGameShip != string.Empty)
        {
            while(target.GetComponent<FriendlyEntity>()._entityName != GameControl._instance._chosenGameShip)
            {
                MoveCamera(Direction.Right);
            }
        }
    }

    void Start()
    {
        // The offset is taken from the first position before any stepping, so every position is
        // framed the same way.
        offset = transform.position - target.position;
        SetInitialTargetPosition();
        GameControl._instance.SetSelectedShip(target.GetComponent<FriendlyEntity>());

        if (_CameraMoved != null)
        {
            _CameraMoved();
        }
    }

    void FixedUpdate()
    {
        if (target == null && GameStateManager.GameState != GameState.Menu)
            return;

        Vector3 targetCamPos = target.position + offset;
        transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
    }

    public bool CameraIsLeft()
    {
        if (shipSelected == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With three positions, index 2 is the right edge.
    /// </summary>
    public bool CameraIsRight()
    {
        if(shipSelected == _cameraShipPositions.Count - 1)
        {
            return true;
        }

        return false;
    }
 
    /// <summary>
    /// Moving past either edge leaves the index and target unchanged, yet _CameraMoved is still
    /// raised.
    /// </summary>
    public void MoveCamera(Direction direction)
    {
        if(direction == Direction.Left)
        {
            if (shipSelected != 0)
            {
                target = _cameraShipPositions[shipSelected - 1];
                shipSelected--;
                GameControl._instance.SetSelectedShip(target.GetComponent<FriendlyEntity>());
            }
        }
        else
        {
            if (shipSelected != _cameraShipPositions.Count - 1)
            {
                target = _cameraShipPositions[shipSelected + 1];
                shipSelected++;
                GameControl._instance.SetSelectedShip(target.GetComponent<FriendlyEntity>());
            }
        }

        if (_CameraMoved != null)
        {
            _CameraMoved();
        }
    }

    public void ActivateVisualsAtShipPositions(Unlockable unlockable)
    {
        foreach(Transform tr in _cameraShipPositions)
        {
            Unlockable trObj = tr.GetComponent<Unlockable>();

            if(trObj._unlockKey == unlockable._unlockKey)
            {
                // The LockVisuals check stops a second overlay being added to a position that
                // already has one.
                if(!tr.GetComponentInChildren<LockVisuals>())
                {
                    Instantiate(unlockable._lockedVisuals, tr.position, tr.rotation, tr);
                }
            }
        }
    }

    public void DeactivateVisualsAtShipPositions(Unlockable unlockable)
    {
        foreach (Transform tr in _cameraShipPositions)
        {
            Unlockable trObj = tr.GetComponent<Unlockable>();

            if (trObj._unlockKey == unlockable._unlockKey)
            {
                // Only the first LockVisuals found under the position is destroyed.
                if (tr.GetComponentInChildren<LockVisuals>())
                {
                    Destroy(tr.GetComponentInChildren<LockVisuals>().gameObject);
                }
            }
        }
    }
}
