/*
 * Floats this object on the ocean in each LateUpdate by sampling water heights at points given as
 * XZ offsets in the parent's space. The override values may first move or turn the parent. The
 * mean of the samples then sets this object's height and the plane through them sets its tilt,
 * both blended in by strength. The WorldBouyancyController singleton supplies the water heights
 * and is looked up on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class FakeBouyancy : MonoBehaviour
{
    public Vector2[] samples = new Vector2[] { new Vector2(0,0) };
    private WorldBouyancyController bouyancyController;
    private List<Vector3> heightSamples = new List<Vector3>();
    public float strength = 1;

    [System.NonSerialized]
    public Vector3? overridePosition;

    [System.NonSerialized]
    public Quaternion? overrideRotation;

    public Vector3 gizmoSize = new Vector3(0.25f, 1, 0.25f);
    public Color gizmoColor = Color.yellow.WithAlpha(0.25f);
    public GizmoMode gizmos = GizmoMode.SELECTED;

    private void LateUpdate()
    {
        if (bouyancyController == null)
        {
            bouyancyController = WorldBouyancyController.instance;
        }

        Vector3 curPos = transform.parent.position;

        // The overrides move the parent itself, so the samples below are taken around the new
        // place.
        if (overridePosition != null && overridePosition.HasValue)
        {
            curPos = overridePosition.Value;
            transform.parent.position = curPos;
        }

        if (overrideRotation != null && overrideRotation.HasValue)
        {
            transform.parent.rotation = overrideRotation.Value;
        }

        Vector3 normal;
        Vector3 midpoint = Vector3.zero;

        heightSamples.Clear();
        for (int i = 0; i < samples.Length; i++)
        {
            Vector3 toSample = transform.parent.TransformPoint(samples[i].ToVec3XZ());
            Vector3 height = bouyancyController.GetWaterHeight(toSample, out normal);

            heightSamples.Add(height);
            midpoint += height;
        }

        // The mean height is made relative to the parent; the parent's height is added back when
        // the object is positioned.
        midpoint /= samples.Length;

        midpoint.y = midpoint.y - transform.parent.position.y;

        // Four samples are split into triangles 0-1-2 and 0-2-3 and their UpNormals averaged,
        // three samples form one plane, and any other count takes the controller's average normal.
        if (heightSamples.Count == 4)
        {
            Plane plane1 = new Plane(heightSamples[0], heightSamples[1], heightSamples[2]);
            Plane plane2 = new Plane(heightSamples[0], heightSamples[2], heightSamples[3]);
            normal = (plane1.UpNormal() + plane2.UpNormal()) / 2;
        }
        else if (heightSamples.Count == 3)
        {
            Plane plane = new Plane(heightSamples[0], heightSamples[1], heightSamples[2]);
            normal = plane.UpNormal();
        }
        else
        {
            bouyancyController.GetAverageWaterHeight(transform, samples, out normal);
        }



        // A strength of 0 keeps the parent's position, 1 moves fully to the mean water point, and
        // 0.5 lands halfway.
        transform.position = Vector3.Lerp(curPos, midpoint + Vector3.up * transform.parent.position.y, strength);

        // The normal is brought into the parent's space because the rotation is set locally.
        normal = ( Quaternion.Inverse(transform.parent.rotation) * normal);
        transform.localRotation = Quaternion.Lerp(Quaternion.identity, Quaternion.FromToRotation(transform.parent.up, normal), strength);
    }

    void OnDrawGizmos()
    {
        if (GizmoUtils.ShouldShowGizmos(this, gizmos))
        {
            if (bouyancyController == null)
            {
                bouyancyController = WorldBouyancyController.instance;
            }

            Vector3 normal;
            List<Vector3> samp = new List<Vector3>(samples.Length);

            for (int i = 0; i < samples.Length; i++)
            {
                Vector3 toSample = transform.parent.TransformPoint( samples[i].ToVec3XZ() );
                Vector3 height = bouyancyController.GetWaterHeight(toSample, out normal);

                samp.Add(height);
                ShowBouyancyNode(height, normal);
            }
        }
    }

    /// <summary>
    /// Draws a cube of half gizmoSize at the sample's water point and a ray of ten times the
    /// normal.
    /// </summary>
    void ShowBouyancyNode(Vector3 pos, Vector3 normal)
    {
        Matrix4x4 mmm = Gizmos.matrix;

        Gizmos.color = gizmoColor;
        Gizmos.DrawCube(pos, gizmoSize * 0.5f);
        Gizmos.DrawRay(pos, normal * 10);

        Gizmos.matrix = mmm;
    }
}
