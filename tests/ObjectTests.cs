/*
 * Checks scripts that no demo scene holds by building their objects inside Host.Build, then
 * stepping frames of Demo.Frame and reading transforms, renderers, materials and files. Each test
 * starts with Demo.Fresh so that no objects or static lists from an earlier test remain. Near
 * compares positions within 1e-3, and At waits for a condition and checks that Time.time is then
 * within 0.1 s of the expected moment. The jobs covered are the music start and timing dump, the
 * polygon shapes, the wheel controller, the car light tween, the material factory and the bouncing
 * ball.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>
/// The jobs whose scripts no scene of the demo holds, on objects set up as a scene would hold them.
/// </summary>
public class ObjectTests
{
	static void Near(Vector3 want, Vector3 got)
	{
		Assert.True(Vector3.Distance(want, got) < 1e-3f, "want " + want + ", got " + got);
	}

	/// <summary>Steps until done, which must come at about that time.</summary>
	static void At(float time, Func<bool> done)
	{
		// RunUntil gives up after 3 s of frames; ±0.1 s is about six frames of 1/60 s.
		Assert.True(Demo.RunUntil(done, 3f));
		Assert.InRange(Time.time, time - 0.1f, time + 0.1f);
	}

	/// <summary>Two "Poly" objects under the shape, each with a child renderer; the second turned.</summary>
	static Renderer[] Polys(GameObject shape)
	{
		Renderer[] renderers = new Renderer[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject poly = new GameObject("Poly");
			poly.transform.parent = shape.transform;
			// The second poly is turned 90° about z, so its own down axis differs from the
			// world's.
			poly.transform.localRotation = Quaternion.Euler(0, 0, 90 * i);
			GameObject mesh = new GameObject("Mesh");
			mesh.transform.parent = poly.transform;
			renderers[i] = mesh.AddComponent<Renderer>();
		}
		return renderers;
	}

	[Fact]
	public void MusicStartsAtOffsetAndSpaceTimesAreLoggedAndWrittenOnDestroy()
	{
		Demo.Fresh();
		Demo.InDumpFolder(() =>
		{
			GameObject go = null;
			AudioSource music = null;
			Host.Build(() =>
			{
				go = new GameObject("Music");
				music = go.AddComponent<AudioSource>();
				go.AddComponent<SetMusicStart>();
			});
			// Read straight after Build, so the 23-second start is already set by then.
			Assert.Equal(23f, music.time);
			Demo.Run(0.5f);
			// 0.5 s is 30 frames, so the music time advances with the frames to 23.5.
			Assert.Equal(23.5f, music.time, 3);
			Host.Press(KeyCode.Space);
			Demo.Run(0.5f);
			Host.Press(KeyCode.Space);
			Demo.Run(0.5f);
			UnityEngine.Object.Destroy(go);
			Host.Step(Demo.Frame);
			string[] times = File.ReadAllText("C:/dump/timings.txt").Split(',');
			Assert.Equal(3, times.Length);
			// The first Space is seen in frame 31 (30 frames, then the frame after Press), so
			// 31/60; the second in frame 61.
			Assert.Equal(31 * Demo.Frame, float.Parse(times[0]), 3);
			Assert.Equal(61 * Demo.Frame, float.Parse(times[1]), 3);
			// Each time is followed by a comma, so the split leaves an empty last part.
			Assert.Equal("", times[2]);
			Assert.StartsWith(times[0] + Environment.NewLine + times[1] + Environment.NewLine, Demo.Log.ToString());
		});
	}

	[Fact]
	public void PolygonCircleAndTriangleHideThenGrowCollapseAndRepeat()
	{
		foreach (bool circle in new[] { true, false })
		{
			Demo.Fresh();
			GameObject shape = null;
			Renderer[] renderers = null;
			Host.Build(() =>
			{
				shape = new GameObject("Shape");
				renderers = Polys(shape);
				if (circle)
				{
					shape.AddComponent<VortexPolygonCircle>().delayUntilTrigger = 1;
				}
				else
				{
					shape.AddComponent<VortexPolygonTriangle>().delayUntilTrigger = 1;
				}
			});
			Host.Step(Demo.Frame);
			// One frame after the build, both renderers are hidden.
			Assert.All(renderers, r => Assert.False(r.enabled));
			// delayUntilTrigger = 1 shows the renderers at 1 s, with the shape still at zero
			// scale.
			At(1, () => renderers[0].enabled && renderers[1].enabled && shape.transform.localScale == Vector3.zero);
			At(2, () => shape.transform.localScale == new Vector3(35, 35, 35));
			// By 2.75 s the shape has flattened to zero in x and y and stretched far along z.
			At(2.75f, () => shape.transform.localScale == new Vector3(0, 0, 3500));
			At(3, () => shape.transform.localScale.x > 0);
			// One cycle at a time: the second growth is not restarted before it ends.
			At(4, () => shape.transform.localScale == new Vector3(35, 35, 35));
		}
	}

	[Fact]
	public void PolygonCircleGivesEachPolyAVortexPolygonThatShootsAwayDownItsLocalY()
	{
		Demo.Fresh();
		Renderer[] renderers = null;
		Host.Build(() =>
		{
			GameObject circle = new GameObject("Circle");
			renderers = Polys(circle);
			circle.AddComponent<VortexPolygonCircle>();
		});
		Assert.All(renderers, r => Assert.False(r.enabled));
		// Each VortexPolygon sits on the Poly object, the parent of the renderer's object.
		VortexPolygon[] polys = Array.ConvertAll(renderers, r => r.transform.parent.GetComponent<VortexPolygon>());
		Assert.All(polys, p => Assert.NotNull(p));
		Transform shot = polys[1].transform;
		Vector3 start = shot.position;
		polys[1].ShootAway();
		Demo.Run(1);
		Assert.True(renderers[1].enabled);
		Assert.False(renderers[0].enabled);
		// For the second poly, turned 90° about z, 17 units along its local down means 17 along
		// world +x.
		Near(start + shot.rotation * Vector3.down * 17, shot.position);
		// The poly that was not shot keeps its place and its hidden renderer.
		Near(Vector3.zero, polys[0].transform.position);
	}

	[Fact]
	public void WheelSpinsWithArrowsAndSetsClampedMotionAmount()
	{
		Demo.Fresh();
		Rigidbody wheel = null;
		Renderer motion = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("Wheel");
			wheel = go.AddComponent<Rigidbody>();
			motion = new GameObject("Motion").AddComponent<Renderer>();
			motion.sharedMaterials = new[] { new Material(null) { name = "Motion" } };
			ExampleWheelController controller = go.AddComponent<ExampleWheelController>();
			controller.acceleration = 50;
			controller.motionVectorRenderer = motion;
		});
		int id = Shader.PropertyToID("_MotionAmount");
		// Twelve frames at acceleration 50 give 50 * 12/60 = 10, spinning the wheel backward about
		// x.
		Demo.Press(KeyCode.UpArrow, 12);
		Assert.Equal(-10f, wheel.angularVelocity.x, 3);
		// The checked values fit -angularVelocity.x / 100 capped at 0.25: -10 gives 0.1, -50 gives
		// 0.25 instead of 0.5, and +10 gives -0.1.
		Assert.Equal(0.1f, motion.material.GetFloat(id), 4);
		Assert.True((wheel.transform.rotation * Vector3.up).z < -0.5f);
		// 60 frames in all, one second at 50, reach -50.
		Demo.Press(KeyCode.UpArrow, 48);
		Assert.Equal(-50f, wheel.angularVelocity.x, 2);
		Assert.Equal(0.25f, motion.material.GetFloat(id));
		// 72 frames down add 50 * 72/60 = 60, so -50 becomes +10.
		Demo.Press(KeyCode.DownArrow, 72);
		Assert.Equal(10f, wheel.angularVelocity.x, 2);
		Assert.Equal(-0.1f, motion.material.GetFloat(id), 4);
	}

	[Fact]
	public void CarLightEasesToLocalTargetOverFiveSeconds()
	{
		Demo.Fresh();
		CityCarLight light = null;
		Host.Build(() =>
		{
			GameObject car = new GameObject("Car");
			car.transform.localPosition = new Vector3(10, 0, 0);
			// The car is moved and turned, so only a local-space move gives the expected local
			// positions.
			car.transform.localRotation = Quaternion.Euler(0, 90, 0);
			GameObject go = new GameObject("Light");
			go.transform.parent = car.transform;
			go.transform.localPosition = new Vector3(1, 2, 3);
			light = go.AddComponent<CityCarLight>();
		});
		light.LerpToTargetLocalPosition(new Vector3(5, 2, -1));
		Demo.Run(1.25f);
		// easeInOutSine: (1 - cos(pi / 4)) / 2 of the way
		Near(new Vector3(1, 2, 3) + new Vector3(4, 0, -4) * 0.1464f, light.transform.localPosition);
		Demo.Run(1.25f);
		// At 2.5 s of 5, t = 0.5 and easeInOutSine gives 0.5: halfway from (1,2,3) to (5,2,-1).
		Near(new Vector3(3, 2, 1), light.transform.localPosition);
		// Two extra frames make sure t reaches 1 despite frame rounding, so the tween ends at the
		// target.
		Demo.Run(2.5f + 2 * Demo.Frame);
		Near(new Vector3(5, 2, -1), light.transform.localPosition);
	}

	[Fact]
	public void MaterialFactoryCachesOneMaterialPerShaderAndDisposeDestroysThem()
	{
		Demo.Fresh();
		Shader bloom = Host.RegisterShader("Hidden/Post FX/Bloom");
		Host.RegisterShader("Hidden/Post FX/Uber");
		MaterialFactory factory = new MaterialFactory();
		Material material = factory.Get("Hidden/Post FX/Bloom");
		Material uber = factory.Get("Hidden/Post FX/Uber");
		Assert.Equal("PostFX - Bloom", material.name);
		Assert.Same(bloom, material.shader);
		// A second Get of the same shader returns the cached material, not a new one.
		Assert.Same(material, factory.Get("Hidden/Post FX/Bloom"));
		Assert.NotSame(material, uber);
		// An unregistered shader name throws instead of returning a material.
		Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/None"));
		factory.Dispose();
		Host.Step(Demo.Frame);
		// The destroy takes effect after a frame; destroyed objects then compare equal to null.
		Assert.True(material == null && uber == null);
	}

	static BouncingBall Ball(Vector3 scale, Vector3 at)
	{
		BouncingBall ball = null;
		Host.Build(() =>
		{
			Container container = new GameObject("Container").AddComponent<Container>();
			// The container is disabled and only gives the ball its bounds; safeZone is 0.1 and
			// the ball's radius 0.5.
			container.enabled = false;
			container.safeZone = 0.1f;
			container.transform.localPosition = at;
			container.transform.localScale = scale;
			ball = new GameObject("Ball").AddComponent<BouncingBall>();
			ball.transform.parent = container.transform;
			ball.transform.localPosition = Vector3.zero;
			ball.radius = 0.5f;
		});
		return ball;
	}

	[Fact]
	public void BouncingBallTargetsStayInsideParentScale()
	{
		Demo.Fresh();
		Vector3 s = new Vector3(1, 2, 3);
		BouncingBall ball = Ball(s, new Vector3(5, 6, 7));
		float moved = 0;
		for (int i = 0; i < 1200; i++)
		{
			Host.Step(Demo.Frame);
			Vector3 p = ball.transform.localPosition;
			// With s.x = 1, x must stay within -0.4 and 0.1: lower bound -s/2 + 0.1, upper bound
			// s/2 - 0.4.
			Assert.InRange(p.x, -s.x / 2 + 0.0999f, s.x / 2 - 0.3999f);
			Assert.InRange(p.y, -s.y / 2 + 0.0999f, s.y / 2 - 0.3999f);
			Assert.InRange(p.z, -s.z / 2 + 0.0999f, s.z / 2 - 0.3999f);
			moved = Math.Max(moved, p.magnitude);
		}
		// Without this, a ball that never moved would pass the range checks.
		Assert.True(moved > 0.1f);
	}

	[Fact]
	public void BouncingBallIsNudgedBackFromEachWallItPokesThrough()
	{
		Demo.Fresh();
		Vector3 centre = new Vector3(1, 2, 3);
		BouncingBall ball = Ball(new Vector3(4, 4, 4), centre);
		// Start is called by hand so that updatePosition can be driven directly.
		ball.Start();
		// The walls lie 2 units from the centre; at 1.7 a radius of 0.5 pokes through, at 1.2 it
		// does not.
		Vector3[] at = { new Vector3(1.7f, -1.7f, 1.7f), new Vector3(-1.7f, 1.7f, -1.7f), new Vector3(1.2f, -1.2f, 1.2f) };
		Vector3[] nudged = { new Vector3(-0.02f, 0.02f, -0.02f), new Vector3(0.02f, -0.02f, 0.02f), Vector3.zero };
		for (int i = 0; i < at.Length; i++)
		{
			ball.transform.position = centre + at[i];
			ball.updatePosition(Demo.Frame);
			ball.updatePosition(Demo.Frame);
			// Two updates push the ball 0.02 back on each axis that poked through, and leave it in
			// place when it is inside.
			Near(centre + at[i] + nudged[i], ball.transform.position);
		}
	}
}
