/*
 * Eases the camera toward the target plus offest each physics step; FollowSpeed 5 with a 0.02 s
 * step closes 10% of the gap per step.
 */
using System;
using UnityEngine;
public class DalredorCamera : MonoBehaviour
{
    public Vector3 offest;
    [Range(1f, 10f)]
    public float FollowSpeed;
    public Transform pos;

    public void FixedUpdate()
    {
        Vector3 loc = pos.position+offest;
        Vector3 newLoc = Vector3.Lerp(transform.position,loc,FollowSpeed*Time.fixedDeltaTime );
        transform.position = newLoc;
    }
}
