using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marching-cubes surface of the metaballs' field over a Container's box, in the container's local
/// space, built on the CPU; the balls are read into the GPUBall struct of _GPU_STRUCTS.cs.
/// </summary>
public class CubeGrid
{
	/// <summary>
	/// Three new vertices per triangle, none shared; rebuilt by each evaluateAll.
	/// </summary>
	public List<Vector3> vertices = new List<Vector3>();

	private Container container;
	/// <summary>
	/// Kept for a GPU path; nothing is dispatched here.
	/// </summary>
	private ComputeShader computeShader;

	/// <summary>
	/// Corner offsets in cells, in the standard numbering.
	/// </summary>
	private static readonly int[,] corners = { { 0, 0, 0 }, { 1, 0, 0 }, { 1, 0, 1 }, { 0, 0, 1 }, { 0, 1, 0 }, { 1, 1, 0 }, { 1, 1, 1 }, { 0, 1, 1 } };
	/// <summary>
	/// The corners of each edge in the standard numbering, the lower one first, so that two cubes
	/// sharing an edge interpolate its point the same way, to the bit.
	/// </summary>
	private static readonly int[,] edges = { { 0, 1 }, { 1, 2 }, { 3, 2 }, { 0, 3 }, { 4, 5 }, { 5, 6 }, { 7, 6 }, { 4, 7 }, { 0, 4 }, { 1, 5 }, { 2, 6 }, { 3, 7 } };
	/// <summary>
	/// The six faces, corners in cyclic order.
	/// </summary>
	private static readonly int[,] faces = { { 0, 1, 2, 3 }, { 4, 5, 6, 7 }, { 0, 1, 5, 4 }, { 1, 2, 6, 5 }, { 2, 3, 7, 6 }, { 3, 0, 4, 7 } };
	/// <summary>
	/// Per case (bit i set when corner i is inside): the cut edges as a bit mask.
	/// </summary>
	private static readonly int[] edgeTable = new int[256];
	/// <summary>
	/// Per case: the triangles, three edge numbers each.
	/// </summary>
	private static readonly int[][] triTable = new int[256][];

	/// <summary>
	/// Builds the tables from the cube's geometry. On each face, segments join the cut edges; a face
	/// with four cut edges keeps its two inside corners apart, a choice that depends on the face
	/// alone, so both cubes sharing it agree and the surface has no holes. Each segment is oriented
	/// so that the surface faces outside, then the segments chain into loops fanned into triangles.
	/// </summary>
	static CubeGrid()
	{
		for (int index = 0; index < 256; index++)
		{
			for (int e = 0; e < 12; e++)
			{
				if (isInside(index, edges[e, 0]) != isInside(index, edges[e, 1]))
				{
					edgeTable[index] |= 1 << e;
				}
			}

			int[] next = new int[12];
			List<int> cut = new List<int>();
			for (int f = 0; f < 6; f++)
			{
				// cut[i] runs from face corner i to i + 1 when all four edges are cut.
				cut.Clear();
				for (int i = 0; i < 4; i++)
				{
					int e = edgeBetween(faces[f, i], faces[f, (i + 1) % 4]);
					if ((edgeTable[index] & (1 << e)) != 0)
					{
						cut.Add(e);
					}
				}
				if (cut.Count == 2)
				{
					addSegment(next, index, f, cut[0], cut[1]);
				}
				else if (cut.Count == 4 && isInside(index, faces[f, 0]))
				{
					addSegment(next, index, f, cut[3], cut[0]);
					addSegment(next, index, f, cut[1], cut[2]);
				}
				else if (cut.Count == 4)
				{
					addSegment(next, index, f, cut[0], cut[1]);
					addSegment(next, index, f, cut[2], cut[3]);
				}
			}

			List<int> triangles = new List<int>();
			int done = 0;
			for (int e = 0; e < 12; e++)
			{
				if ((edgeTable[index] & ~done & (1 << e)) == 0)
				{
					continue;
				}
				done |= 1 << e | 1 << next[e];
				for (int a = next[e], b = next[a]; b != e; a = b, b = next[b])
				{
					triangles.Add(e);
					triangles.Add(a);
					triangles.Add(b);
					done |= 1 << b;
				}
			}
			triTable[index] = triangles.ToArray();
		}
	}

	public CubeGrid(Container container, ComputeShader computeShader)
	{
		this.container = container;
		this.computeShader = computeShader;
	}

	/// <summary>
	/// Rebuilds vertices from the balls' current field, at the container's current scale and
	/// resolution.
	/// </summary>
	public void evaluateAll(MetaBall[] balls)
	{
		vertices.Clear();
		GPUBall[] gpuBalls = new GPUBall[balls.Length];
		for (int i = 0; i < balls.Length; i++)
		{
			gpuBalls[i] = new GPUBall { factor = balls[i].factor, position = balls[i].transform.localPosition };
		}

		Vector3 size = container.transform.localScale;
		float threshold = container.threshold;
		int nx = (int)System.Math.Round(size.x / container.resolution);
		int ny = (int)System.Math.Round(size.y / container.resolution);
		int nz = (int)System.Math.Round(size.z / container.resolution);
		Vector3 cell = new Vector3(size.x / nx, size.y / ny, size.z / nz);
		Vector3 min = size * -0.5f;

		// Each grid point is shared by up to eight cubes: its field is evaluated once.
		float[,,] field = new float[nx + 1, ny + 1, nz + 1];
		for (int x = 0; x <= nx; x++)
		{
			for (int y = 0; y <= ny; y++)
			{
				for (int z = 0; z <= nz; z++)
				{
					field[x, y, z] = fieldAt(gridPoint(min, cell, x, y, z), gpuBalls);
				}
			}
		}

		Vector3[] c = new Vector3[8];
		float[] f = new float[8];
		for (int x = 0; x < nx; x++)
		{
			for (int y = 0; y < ny; y++)
			{
				for (int z = 0; z < nz; z++)
				{
					int index = 0;
					for (int i = 0; i < 8; i++)
					{
						c[i] = gridPoint(min, cell, x + corners[i, 0], y + corners[i, 1], z + corners[i, 2]);
						f[i] = field[x + corners[i, 0], y + corners[i, 1], z + corners[i, 2]];
						if (f[i] > threshold)
						{
							index |= 1 << i;
						}
					}
					foreach (int e in triTable[index])
					{
						vertices.Add(cutPoint(c, f, e, threshold));
					}
				}
			}
		}
	}

	/// <summary>
	/// Each vertex is used once, in order.
	/// </summary>
	public int[] getTriangles()
	{
		int[] triangles = new int[vertices.Count];
		for (int i = 0; i < triangles.Length; i++)
		{
			triangles[i] = i;
		}
		return triangles;
	}

	private static bool isInside(int index, int corner)
	{
		return (index & (1 << corner)) != 0;
	}

	private static int edgeBetween(int a, int b)
	{
		for (int e = 0; e < 12; e++)
		{
			if ((edges[e, 0] == a && edges[e, 1] == b) || (edges[e, 0] == b && edges[e, 1] == a))
			{
				return e;
			}
		}
		return -1;
	}

	private static Vector3 cornerOffset(int corner)
	{
		return new Vector3(corners[corner, 0], corners[corner, 1], corners[corner, 2]);
	}

	/// <summary>
	/// Links edge from to edge to on face f, in the direction of Cross(toward the face's outside
	/// corners, the face's outward normal): then the loops fan into outward-facing triangles.
	/// </summary>
	private static void addSegment(int[] next, int index, int f, int from, int to)
	{
		Vector3 faceNormal = (cornerOffset(faces[f, 0]) + cornerOffset(faces[f, 2])) * 0.5f - Vector3.one * 0.5f;
		int inner = edges[from, isInside(index, edges[from, 0]) ? 0 : 1];
		int outer = edges[from, isInside(index, edges[from, 0]) ? 1 : 0];
		Vector3 toOutside = cornerOffset(outer) - cornerOffset(inner);
		Vector3 along = cornerOffset(edges[to, 0]) + cornerOffset(edges[to, 1]) - cornerOffset(edges[from, 0]) - cornerOffset(edges[from, 1]);
		if (Vector3.Dot(along, Vector3.Cross(toOutside, faceNormal)) > 0)
		{
			next[from] = to;
		}
		else
		{
			next[to] = from;
		}
	}

	private static Vector3 gridPoint(Vector3 min, Vector3 cell, float x, float y, float z)
	{
		return new Vector3(min.x + x * cell.x, min.y + y * cell.y, min.z + z * cell.z);
	}

	private static float fieldAt(Vector3 point, GPUBall[] balls)
	{
		float sum = 0;
		foreach (GPUBall ball in balls)
		{
			// The floor keeps a ball lying exactly on a grid point finite.
			sum += ball.factor / Mathf.Max((point - ball.position).sqrMagnitude, 1e-6f);
		}
		return sum;
	}

	/// <summary>
	/// The point of edge e, one that is cut, where the field crosses the threshold.
	/// </summary>
	private static Vector3 cutPoint(Vector3[] c, float[] f, int e, float threshold)
	{
		int a = edges[e, 0];
		int b = edges[e, 1];
		return Vector3.Lerp(c[a], c[b], (threshold - f[a]) / (f[b] - f[a]));
	}
}
