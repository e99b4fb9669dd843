/*
 * Keeps this object's own x while tracking the tagged Player's y and z plus the offset measured at
 * start, updated in FixedUpdate.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform player;
    public Vector3 offset;
    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        offset = transform.position - player.position;
    }

    void FixedUpdate()
    {
        transform.position = new Vector3(transform.position.x, player.position.y, player.position.z) + new Vector3(0, offset.y, offset.z);

    }
}
