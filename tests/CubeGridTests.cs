/*
 * Builds a 4-unit container with metaball children, runs a CubeGrid over them and checks the
 * surface it yields. The evaluate helper sets the cell size and threshold, parents and starts each
 * ball, then calls evaluateAll. The tests read vertices and getTriangles to check an empty or tiny
 * field, a one-ball sphere's radius, winding and closure, and a negative ball's dent.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CubeGridTests
	{
		const float Cell = 0.25f;

		/// <summary>
		/// A 4-unit container with the balls (position, radius, negative) as children.
		/// </summary>
		static CubeGrid evaluate(float threshold, params (Vector3 at, float radius, bool negative)[] balls)
		{
			Container container = new GameObject("container").AddComponent<Container>();
			container.resolution = Cell;
			container.threshold = threshold;
			container.transform.localScale = new Vector3(4, 4, 4);
			MetaBall[] metaBalls = new MetaBall[balls.Length];
			for (int i = 0; i < balls.Length; i++)
			{
				GameObject ball = new GameObject("ball");
				ball.transform.parent = container.transform;
				ball.transform.localPosition = balls[i].at;
				metaBalls[i] = ball.AddComponent<MetaBall>();
				metaBalls[i].radius = balls[i].radius;
				metaBalls[i].negativeBall = balls[i].negative;
				// No frame is stepped here, so each ball's Start is called by hand before the grid
				// reads it.
				metaBalls[i].Start();
			}
			CubeGrid grid = new CubeGrid(container, null);
			grid.evaluateAll(metaBalls);
			return grid;
		}

		[Fact]
		public void EmptyFieldGivesNoVerticesEvenAfterAFullOne()
		{
			CubeGrid grid = evaluate(1, (Vector3.zero, 1, false));
			Assert.NotEmpty(grid.vertices);
			// The same grid is reused with no balls: the earlier vertices must be dropped, not
			// kept.
			grid.evaluateAll(new MetaBall[0]);
			Assert.Empty(grid.vertices);
			// A surface radius of 0.01 / sqrt(1) = 0.01 is far below the 0.25 cell, so no vertex
			// appears.
			Assert.Empty(evaluate(1, (new Vector3(0.1f, 0.1f, 0.1f), 0.01f, false)).vertices);
		}

		[Fact]
		public void OneBallGivesClosedOutwardSphereAtRadiusOverSqrtThreshold()
		{
			Vector3 centre = new Vector3(0.1f, -0.2f, 0.05f);
			// Threshold 4 and radius 1.5 put the surface at 1.5 / sqrt(4) = 0.75 from the centre.
			CubeGrid grid = evaluate(4, (centre, 1.5f, false));
			List<Vector3> v = grid.vertices;
			int[] triangles = grid.getTriangles();
			Assert.NotEmpty(triangles);
			HashSet<(Vector3, Vector3)> edges = new HashSet<(Vector3, Vector3)>();
			for (int i = 0; i < triangles.Length; i += 3)
			{
				Vector3 a = v[triangles[i]], b = v[triangles[i + 1]], c = v[triangles[i + 2]];
				// A positive dot of the face normal with the centre-to-vertex direction means the
				// face points outward.
				Assert.True(Vector3.Dot(Vector3.Cross(b - a, c - a), a - centre) > 0, "faces inward");
				foreach (Vector3 p in new[] { a, b, c })
				{
					// r / sqrt(t) = 1.5 / 2; linear interpolation stays well within a quarter cell.
					Assert.InRange(Vector3.Distance(p, centre), 0.75f - Cell / 4, 0.75f + Cell / 4);
				}
				// Each directed edge may occur once; with the reverse check below, every edge
				// joins two oppositely wound triangles, so the surface is closed.
				Assert.True(edges.Add((a, b)) && edges.Add((b, c)) && edges.Add((c, a)), "edge used twice one way");
			}
			foreach ((Vector3 a, Vector3 b) in edges)
			{
				Assert.Contains((b, a), edges);
			}
		}

		[Fact]
		public void NegativeBallDentsPositiveOneOnItsSide()
		{
			Vector3 centre = new Vector3(0.01f, 0.02f, 0.03f);
			List<Vector3> v = evaluate(1, (centre, 1, false), (new Vector3(0.9f, 0, 0), 0.5f, true)).vertices;
			// On the negative ball's side (+x), some vertex lies more than a cell inside the
			// undented radius 1.
			Assert.Contains(v, p => p.x > 0.3f && Vector3.Distance(p, centre) < 1 - Cell);
			// On the far side (-x) none does, so the dent stays on one side.
			Assert.DoesNotContain(v, p => p.x < 0 && Vector3.Distance(p, centre) < 1 - Cell);
		}
	}
}
