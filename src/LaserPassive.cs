/*
 * Draws a beam from this object along its forward axis that stops at the first collider hit, or at
 * length 100 when nothing is hit. Its Update only resizes the beam.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LaserPassive : MonoBehaviour
{
    LineRenderer lr;
    ShootObject obj;

    void Awake()
    {
        // Looks up the ShootObject on this object or a parent.
        obj = GetComponentInParent<ShootObject>();
    }
    void Start()
    {
        lr = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            // The end point is placed at the hit distance along z.
            lr.SetPosition(1, new Vector3(0, 0, hit.distance));
        }
        else
        {
            lr.SetPosition(1, new Vector3(0, 0, 100));
        }
    }

    void AttackEnemy(Collider c)
    {
        obj.HitCheck(c);
    }

    void AttackPlayer(Collider c)
    {
        obj.HitCheck(c);
    }
}
