/*
 * Turns keyboard keys, swipes and taps into actions for a FriendlyEntity or for the menu,
 * depending on the game type and game state. Each CheckInput call handles swipes first and then
 * taps. The entity passed to the one-argument overload is stored and reused by the parameterless
 * one, so an entity must have been given before gameplay input arrives. In the menu, taps toggle a
 * private unlock-view flag and report the new value through _UnlockScreenTapped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ControlManager : MonoBehaviour
{
    public static ControlManager instance;

    /// <summary>
    /// Null until CheckInput(entity) first runs.
    /// </summary>
    private FriendlyEntity _entity;

    public delegate void UnlockScreenTapped(bool viewMode);
    public static event UnlockScreenTapped _UnlockScreenTapped;

    /// <summary>
    /// Toggled by menu taps. RevertUnlockView clears it without raising the event, so the next tap
    /// reports true.
    /// </summary>
    private bool unlockView;

    /// <summary>
    /// Gates swipe and arrow-key handling only; taps are still processed when it is false.
    /// </summary>
    public bool enabled = true;

    void Awake()
    {
        instance = this;
    }

    public void CheckInput(FriendlyEntity entity)
    {
        _entity = entity;
        ProcessSwipes();
        ProcessTouches();
    }

    /// <summary>
    /// Handles swipes and taps, acting on the entity from the last CheckInput(entity) call.
    /// </summary>
    public void CheckInput()
    {
        ProcessSwipes();
        ProcessTouches();
    }

    void ProcessTouches()
    {
        // A tap counts only on the frame the first touch ends, and not when it lands on UI or is
        // part of a swipe.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            if (!IsPointerOverUIObject() && !SwipeManager.IsSwiping())
            {
                ProcessTouchInputConfirmed();
            }
        }
    }

    void ProcessTouchInputConfirmed()
    {
        if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
        {
            _entity.ShootWeapon();
        }
        else if (GameStateManager.GameState == GameState.Menu)
        {
            // Flips the flag and sends the new value, so successive taps report true, false, true.
            if (unlockView)
            {
                unlockView = false;
                if (_UnlockScreenTapped != null)
                {

                    _UnlockScreenTapped(false);
                }
            }
            else
            {
                unlockView = true;
                if (_UnlockScreenTapped != null)
                {
                    _UnlockScreenTapped(true);
                }
            }
        }
    }

    /// <summary>
    /// Any UI hit under the pointer counts, whatever element it is.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public void RevertUnlockView()
    {
        unlockView = false;
    }

    void ProcessSwipes()
    {
        if (!enabled)
            return;

        // Left and right move the menu camera only in the Menu game type and the Menu state.
        if(GameControl._instance._gameType == GameControl.GameType.Menu)
        {
            if (Input.GetKeyUp(KeyCode.LeftArrow) || SwipeManager.IsSwipingLeft())
            {
                if (GameStateManager.GameState == GameState.Menu)
                {
                    CameraMenu.instance.MoveCamera(Direction.Left);
                }
            }
            if (Input.GetKeyUp(KeyCode.RightArrow) || SwipeManager.IsSwipingRight())
            {
                if (GameStateManager.GameState == GameState.Menu)
                {
                    CameraMenu.instance.MoveCamera(Direction.Right);
                }
            }
        }
        

        // Diagonal upward swipes also count as up.
        if (Input.GetKeyUp(KeyCode.UpArrow) || SwipeManager.IsSwipingUp() || SwipeManager.IsSwipingUpLeft() || SwipeManager.IsSwipingUpRight())
        {
            if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
            {
                _entity.ShootSpecial();
            }
        }

        if (Input.GetKeyUp(KeyCode.DownArrow) || SwipeManager.IsSwipingDown())
        {
            if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
            {
                _entity.ActivateShield();
            }
        }

        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            // Invaders uses GetKey, so a held arrow moves the ship every frame, and only in
            // Playing, not Tutorial.
            if (Input.GetKey(KeyCode.LeftArrow) || SwipeManager.IsSwipingLeft())
            {
                if (GameStateManager.GameState == GameState.Playing)
                {
                    _entity.MoveLeft();
                }
            }
            if (Input.GetKey(KeyCode.RightArrow) || SwipeManager.IsSwipingRight())
            {
                if (GameStateManager.GameState == GameState.Playing )
                {
                    _entity.MoveRight();
                }
            }
        }

        if(GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            // Highway uses GetKeyUp, one move per release, and is also allowed in Tutorial.
            if (Input.GetKeyUp(KeyCode.LeftArrow) || SwipeManager.IsSwipingLeft())
            {
                if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
                {
                    _entity.MoveLeft();
                }
            }
            if (Input.GetKeyUp(KeyCode.RightArrow) || SwipeManager.IsSwipingRight())
            {
                if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
                {
                    _entity.MoveRight();
                }
            }
        }
    }
}
