using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug helpers: whether this is a debug build, profiler sections and a small mesh builder for
/// debug drawing.
/// </summary>
public static class D
{
    public static bool isDebug
    {
        get { return Debug.isDebugBuild; }
    }

    /// <summary>
    /// Marks a named profiler section for the length of a using block.
    /// </summary>
    public class Profiler : IDisposable
    {
        public Profiler(string name)
        {
            UnityEngine.Profiling.Profiler.BeginSample(name);
        }

        public void Dispose()
        {
            UnityEngine.Profiling.Profiler.EndSample();
        }
    }

    /// <summary>
    /// Collects coloured quads and turns them into one mesh.
    /// </summary>
    public class MeshHolder
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        readonly List<Color> colors = new List<Color>();
        readonly List<int> triangles = new List<int>();

        /// <summary>
        /// Adds the quad with corners a, b (one edge) and c, d (the opposite edge), its front face
        /// turned toward facing.
        /// </summary>
        public void AddQuadFacing(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Color colour, Vector3 facing)
        {
            int first = vertices.Count;
            vertices.Add(a);
            vertices.Add(b);
            vertices.Add(c);
            vertices.Add(d);
            for (int i = 0; i < 4; i++)
            {
                colors.Add(colour);
            }
            // The face normal of triangle (a, b, c) is the cross product of its two edges from a.
            bool flip = Vector3.Dot(Vector3.Cross(b - a, c - a), facing) < 0f;
            triangles.AddRange(flip
                ? new[] { first, first + 2, first + 1, first + 1, first + 2, first + 3 }
                : new[] { first, first + 1, first + 2, first + 1, first + 3, first + 2 });
        }

        public Mesh ConstructMesh()
        {
            var mesh = new Mesh();
            mesh.vertices = vertices.ToArray();
            mesh.colors = colors.ToArray();
            mesh.triangles = triangles.ToArray();
            return mesh;
        }
    }
}
