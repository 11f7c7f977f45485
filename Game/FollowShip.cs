/*
 * A chase camera that sits distance units behind the target along a lagging copy of the target's
 * rotation. It looks at the target using the target's up as its own.
 */
using UnityEngine;

public class FollowShip : MonoBehaviour
{
    public Transform target;
    public float distance = 2.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    private Quaternion oldRotation;
    private Quaternion targetRotation;
    private Transform myTransform;

    public void Start()
    {
        myTransform = transform;
        if (!target)
            return;
        oldRotation = target.rotation;
    }

    public void LateUpdate()
    {
        if (!target)
            return;
        targetRotation = target.rotation;

        // With rotationDamping 3 at 60 frames a second the factor is 0.05. Each frame then closes
        // about 5% of the remaining turn, so the camera swings behind the ship over many frames.
        Quaternion lerped = Quaternion.Lerp(oldRotation, targetRotation, rotationDamping * Time.deltaTime);
        oldRotation = lerped;

        myTransform.position = target.position;
        myTransform.position -= lerped * Vector3.forward * distance;

        myTransform.LookAt(target,
            target.TransformDirection(Vector3.up));
    }

    public void AttachSpaceShip(Transform spaceShip)
    {
        target = spaceShip;
    }
}
