// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter (Unity is not available here).
// The geometry is kept and worked on for real: normals come from the triangles, bounds from the vertices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private Color[] _colors = new Color[0];
        private List<int[]> _subMeshes = new List<int[]> { new int[0] };
        private Bounds _bounds;

        // The MeshFilter whose own copy this is (see MeshFilter.mesh).
        internal MeshFilter owner;

        // Unity's arrays are copies: changing a returned array changes nothing until it is assigned back.
        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = Copy(value); }
        public Vector3[] normals { get => (Vector3[])_normals.Clone(); set => _normals = Copy(value); }
        public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = Copy(value); }
        public Color[] colors { get => (Color[])_colors.Clone(); set => _colors = Copy(value); }
        public int vertexCount => _vertices.Length;

        // All sub-meshes' triangles; assigning makes a single sub-mesh and, as in Unity, recalculates the bounds.
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (var t in _subMeshes) all.AddRange(t);
                return all.ToArray();
            }
            set
            {
                _subMeshes = new List<int[]> { Copy(value) };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get => _subMeshes.Count;
            set
            {
                while (_subMeshes.Count < value) _subMeshes.Add(new int[0]);
                if (value >= 0 && _subMeshes.Count > value) _subMeshes.RemoveRange(value, _subMeshes.Count - value);
            }
        }

        public Bounds bounds { get => _bounds; set => _bounds = value; }

        public int[] GetTriangles(int submesh) => (int[])_subMeshes[submesh].Clone();

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= _subMeshes.Count) subMeshCount = submesh + 1;
            _subMeshes[submesh] = Copy(triangles);
            RecalculateBounds();
        }

        public void SetTriangles(List<int> triangles, int submesh) => SetTriangles(triangles.ToArray(), submesh);

        public void Clear()
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _uv = new Vector2[0];
            _colors = new Color[0];
            _subMeshes = new List<int[]> { new int[0] };
            _bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        // Per vertex: the sum of the unit normals of the triangles using it, normalised.
        // Triangle a,b,c faces Cross(b - a, c - a) (Unity's left-handed convention: clockwise as seen = facing the viewer).
        public void RecalculateNormals()
        {
            var sums = new Vector3[_vertices.Length];
            foreach (var tris in _subMeshes)
            {
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                    Vector3 n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]).normalized;
                    sums[a] += n;
                    sums[b] += n;
                    sums[c] += n;
                }
            }
            for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
            _normals = sums;
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { _bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (var v in _vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            _bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Tangents matter only to shading, which is not done here.
        public void RecalculateTangents() { }

        internal Mesh Duplicate()
        {
            var m = new Mesh
            {
                name = name + " Instance",
                _vertices = _vertices, _normals = _normals, _uv = _uv, _colors = _colors, _bounds = _bounds,
                _subMeshes = new List<int[]>(_subMeshes),
            };
            return m; // arrays are never changed in place, so sharing them is safe
        }

        private static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh _sharedMesh;

        public Mesh sharedMesh { get => _sharedMesh; set => _sharedMesh = value; }

        // As in Unity: reading `mesh` gives this filter its own copy of the shared mesh (made on first read,
        // or a new empty mesh when there is none), so changing it leaves other users of that mesh alone.
        public Mesh mesh
        {
            get
            {
                if (_sharedMesh == null) _sharedMesh = new Mesh { owner = this };
                else if (_sharedMesh.owner != this)
                {
                    var own = _sharedMesh.Duplicate();
                    own.owner = this;
                    _sharedMesh = own;
                }
                return _sharedMesh;
            }
            set => _sharedMesh = value;
        }
    }
}
