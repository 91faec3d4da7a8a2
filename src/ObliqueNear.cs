/*
 * Before each cull, skews the camera projection so its near clip plane passes through
 * plane.position and faces world down.
 */
using System;
using UnityEngine;

[Serializable]
public class ObliqueNear : MonoBehaviour
{

    public Transform plane;

    public virtual Matrix4x4 CalculateObliqueMatrix(Matrix4x4 projection, Vector4 clipPlane)
    {
        // q is the frustum corner opposite the clip plane, mapped back to camera space.
        Vector4 q = projection.inverse * new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1f, 1f);
        Vector4 c = clipPlane * (2f / (Vector4.Dot(clipPlane, q)));
        // Indices 2, 6, 10 and 14 form the third row; c minus the fourth row makes the near plane
        // match clipPlane.
        projection[2] = c.x - projection[3];
        projection[6] = c.y - projection[7];
        projection[10] = c.z - projection[11];
        projection[14] = c.w - projection[15];
        return projection;
    }

    public virtual void OnPreCull()
    {

        Matrix4x4 cameraProjection = camera.projectionMatrix;
        Matrix4x4 worldToCameraMatrix = camera.worldToCameraMatrix;


        Vector3 planePosition = worldToCameraMatrix.MultiplyPoint(plane.position);
        Vector3 planeNormal = worldToCameraMatrix.MultiplyVector(-Vector3.up);

        planeNormal.Normalize();

        Vector4 clipPlane = planeNormal;
        // Chosen so that dot(normal, planePosition) + w equals zero.
        clipPlane.w = -Vector3.Dot(planeNormal, planePosition);

        camera.projectionMatrix = CalculateObliqueMatrix(cameraProjection, clipPlane);
    }

}
