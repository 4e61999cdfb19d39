/*
 * Draws a beam from this object along its forward axis that stops at the first collider hit. Every
 * frame that the beam touches a FriendlyEntity or EnemyEntity, it passes that collider to the
 * parent ShootObject's HitCheck.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Laser : MonoBehaviour
{
    LineRenderer lr;
    ShootObject obj;

    void Awake()
    {
        // Found in Awake from the parent hierarchy, so the ShootObject must sit on this object or
        // an ancestor.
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
        // Has no maximum distance, so any collider ahead counts, however far; only the drawn beam
        // is capped.
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            // Sets the end point at the hit distance along z, so the beam stops where the ray
            // hits.
            lr.SetPosition(1, new Vector3(0, 0, hit.distance));
            // Runs every frame the beam rests on a target, so HitCheck is called once per frame
            // while contact lasts.
            if (hit.collider.GetComponent<FriendlyEntity>() || hit.collider.GetComponent<EnemyEntity>())
            {
                BeginAttack(hit);
            }
        }
        else
        {
            // With nothing hit, the beam is drawn at a fixed length of 100.
            lr.SetPosition(1, new Vector3(0, 0, 100));
        }
    }

    void BeginAttack(RaycastHit hit)
    {
        // When a collider has both components, FriendlyEntity is checked first and wins.
        if (hit.collider.GetComponent<FriendlyEntity>())
        {
            AttackPlayer(hit.collider);
        }
        else if (hit.collider.GetComponent<EnemyEntity>())
        {
            AttackEnemy(hit.collider);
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
