/*
 * Each frame, while the renderer is visible, it turns the object to face the camera. It either
 * copies the camera's orientation or points at the camera's position, and uses the camera's up for
 * roll. The camera defaults to Camera.main.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;
    public bool m_AxisAligned = true;
    public Vector3 m_Front = Vector3.forward;
    private Transform myTransform;

    void Start()
    {
        myTransform = transform;
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
        }
    }

    void Update()
    {
        if (myTransform.renderer.isVisible)
        {
            if (m_AxisAligned)
            {
                // Looking along the camera's rotated m_Front gives every billboard the same
                // orientation wherever it sits on screen.
                myTransform.LookAt(
                    transform.position + m_Camera.transform.rotation * m_Front,
                    m_Camera.transform.rotation * Vector3.up);

            }
            else
            {
                // Face the camera position
                myTransform.LookAt(m_Camera.transform.position, m_Camera.transform.rotation * Vector3.up);

            }
        }
    }
}
