/*
 * Update records where the first touch began, and the static queries compare that point with where
 * the touch ends. Each IsSwiping call reruns GetSwipeDirection, so the calls answer true only in
 * the frame the touch ends. Any number of callers can ask in that frame without using up the
 * swipe. The instance set in Awake gives these static methods their start point and threshold.
 */
using UnityEngine;

/// <summary>
/// Reads the first touch and, in the frame it ends, reports a swipe when it moved further than
/// _minSwipeDistance; the direction is the nearest of CardinalDirection's eight.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    static SwipeManager instance;

    public float _minSwipeDistance = 50f;

    Vector2 _startPosition;

    static readonly Vector2[] _directions = { CardinalDirection.Up, CardinalDirection.Down, CardinalDirection.Right, CardinalDirection.Left,
        CardinalDirection.UpRight, CardinalDirection.UpLeft, CardinalDirection.DownRight, CardinalDirection.DownLeft };

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            _startPosition = Input.touches[0].position;
        }
    }

    // The swipe of the touch ending this frame, or Vector2.zero when there is none.
    static Vector2 GetSwipeDirection()
    {
        // With no instance, no touch, or a touch that has not ended, the result is zero, so every
        // IsSwiping query returns false.
        if (instance == null || Input.touchCount == 0 || Input.touches[0].phase != TouchPhase.Ended)
            return Vector2.zero;

        Vector2 delta = Input.touches[0].position - instance._startPosition;
        // Touch positions are in screen pixels. With the default of 50, a 30-pixel drag counts as
        // no swipe, and a drag of exactly 50 also fails because the test is <=.
        if (delta.magnitude <= instance._minSwipeDistance)
            return Vector2.zero;

        Vector2 nearest = Vector2.zero;
        float best = float.MinValue;
        foreach (Vector2 direction in _directions)
        {
            // Normalizing both vectors makes the score the cosine of the angle between them, so
            // only the direction of the drag matters, not its length. Because the comparison is
            // strict, a tie keeps the entry that comes earlier in _directions.
            float alignment = Vector2.Dot(delta.normalized, direction.normalized);
            if (alignment > best)
            {
                best = alignment;
                nearest = direction;
            }
        }
        return nearest;
    }

    public static bool IsSwiping()
    {
        return GetSwipeDirection() != Vector2.zero;
    }

    public static bool IsSwipingLeft()
    {
        return GetSwipeDirection() == CardinalDirection.Left;
    }

    public static bool IsSwipingRight()
    {
        return GetSwipeDirection() == CardinalDirection.Right;
    }

    public static bool IsSwipingUp()
    {
        return GetSwipeDirection() == CardinalDirection.Up;
    }

    public static bool IsSwipingDown()
    {
        return GetSwipeDirection() == CardinalDirection.Down;
    }

    public static bool IsSwipingUpLeft()
    {
        return GetSwipeDirection() == CardinalDirection.UpLeft;
    }

    public static bool IsSwipingUpRight()
    {
        return GetSwipeDirection() == CardinalDirection.UpRight;
    }
}
