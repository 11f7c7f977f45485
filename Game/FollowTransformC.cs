/*
 * A chase camera that eases toward a point height above and distance behind the target, in the
 * target's local space. It turns to look at a target-local offset point, either smoothly or at
 * once.
 */
using UnityEngine;

public class FollowTransformC : MonoBehaviour
{
    public Transform target;
    public float distance = 3.0f;
    public float height = 1.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public float rotationDamping = 10.0f;
    public Vector3 targetLookAtOffset = new Vector3();
    private Transform myTransform;
    private Vector3 bumperRayOffset = new Vector3();

    public void Awake()
    {
        myTransform = transform;
    }

    public void Start()
    {
    }

    public void LateUpdate()
    {
        if (!target)
            return;


        Vector3 wantedPosition = target.TransformPoint(0, height, -distance);


        // With damping 5 at 50 frames a second the factor is 0.1, so the camera covers a tenth of
        // the remaining gap each frame; a factor of 1 or more snaps it into place.
        myTransform.position = Vector3.Lerp(myTransform.position, wantedPosition, Time.deltaTime*damping);


       

        // rotation
        if (smoothRotation)
        {
            Vector3 lookOffset = target.TransformPoint(targetLookAtOffset);
            // Using target.up as the up vector makes the camera roll with the ship.
            Quaternion wantedRotation = Quaternion.LookRotation(lookOffset - myTransform.position, target.up);
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, wantedRotation,
                Time.deltaTime*rotationDamping);
        }
        else
            myTransform.rotation = Quaternion.LookRotation(target.TransformPoint(targetLookAtOffset)
                                                           - myTransform.position, target.up);
    }

    public  void AttachSpaceShip(Transform spaceShip)
    {
        target = spaceShip;
    }
}
