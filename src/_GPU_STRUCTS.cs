/*
 * Declares four value structs built only from ints, floats and Vector3s, holding edge vectors,
 * positions, a weighted ball and edge values.
 */
using UnityEngine;

/// <summary>
/// C# lays structs out sequentially by default, so field order fixes the memory layout that any
/// byte-level reader sees.
/// </summary>
struct GPUEdgeVertices {
    public int index;
    public Vector3 edge0;
    public Vector3 edge1;
    public Vector3 edge2;
    public Vector3 edge3;
    public Vector3 edge4;
    public Vector3 edge5;
    public Vector3 edge6;
    public Vector3 edge7;
    public Vector3 edge8;
    public Vector3 edge9;
    public Vector3 edge10;
    public Vector3 edge11;
}

struct GPUPositions {
    public Vector3 centerPos;
    public Vector3 edge0Pos;
    public Vector3 edge1Pos;
    public Vector3 edge2Pos;
    public Vector3 edge3Pos;
    public Vector3 edge4Pos;
    public Vector3 edge5Pos;
    public Vector3 edge6Pos;
    public Vector3 edge7Pos;
}

struct GPUBall {
    public float factor;
    public Vector3 position;
}

struct GPUEdgeValues {
    public float edge0Val;
    public float edge1Val;
    public float edge2Val;
    public float edge3Val;
    public float edge4Val;
    public float edge5Val;
    public float edge6Val;
    public float edge7Val;
}
