/*
 * Runs the demo's scenes as the Player builds them, through Demo.Start and fixed frames of 1/60 s
 * unless a test steps others. Scene loads are read back from the program's log, and the checks
 * follow each scene's timeline: the loader bar, DemoProgress's scene list, music and debug texts,
 * B-press timings, the book, the vortex and eye tunnel, EKG, City, the red flash, the metaball
 * mesh and the credits. Times are checked against Time.time, which each test restarts through
 * Demo.Fresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// The jobs that live in the demo's scenes, run as the Player builds them.
/// </summary>
public class SceneTests
{
	static string[] SceneLoads()
	{
		// Takes the text after "] scene " (8 characters) on each log line, in load order; "…]
		// scene Vortex" gives "Vortex".
		return Demo.Log.ToString().Split(Environment.NewLine).Where(l => l.Contains("] scene ")).Select(l => l.Substring(l.IndexOf("] scene ") + 8)).ToArray();
	}

	[Fact]
	public void LoaderFillsTheBarInSixStagesThenLoadsBook()
	{
		Demo.Start("Loader");
		RectTransform bar = Demo.Named("LoadingBar").GetComponent<RectTransform>();
		List<float> widths = new List<float>();
		// Records the bar width each frame until Book is logged, allowing up to 15 s.
		Assert.True(Demo.RunUntil(() => { widths.Add(bar.sizeDelta.x); return Demo.Loaded("Book"); }, 15));

		Assert.Equal(0f, widths[0]);
		int last = -1;
		foreach (float share in new[] { 0.2337f, 0.5387f, 0.6387f, 0.7387f, 0.8387f, 1.0f })
		{
			// Each stage is a share of the 484-unit full width; 0.2337 is about 113.11. The stages
			// must appear in this order.
			int reached = widths.FindIndex(w => Math.Abs(w - 484 * share) < 1e-3f);
			Assert.True(reached > last, "stage " + share + " reached after the one before");
			last = reached;
		}
		for (int i = 1; i < widths.Count; i++)
		{
			// The bar never shrinks by more than 1e-3.
			Assert.True(widths[i] >= widths[i - 1] - 1e-3f);
		}
		Assert.Equal(484f, widths[widths.Count - 1], 3);
		Demo.AssertNoErrors();
	}

	[Fact]
	public void DemoProgressKeepsTheMusicAndReturnStepsThroughItsList()
	{
		Demo.Start("EKG");
		DemoProgress progress = DemoProgress.instance;
		// Started at EKG, the music sits at 120 s.
		Assert.InRange(progress.masterAudioSource.time, 120f, 120.1f);

		// Each Return press, one per frame, loads the next scene; after QetaBalls the list wraps
		// back to EKG.
		Demo.Press(KeyCode.Return, 5);

		Assert.Equal(new[] { "EKG", "Vortex", "Epileptic", "REDQUAD", "QetaBalls", "EKG" }, SceneLoads());
		Assert.True(progress);
		// The same DemoProgress object survives all five loads.
		Assert.Same(progress, DemoProgress.instance);
		// Six frames since EKG started add about 0.1 s: the music plays on through the loads and
		// is not reset.
		Assert.InRange(progress.masterAudioSource.time, 120.09f, 120.11f);
	}

	[Fact]
	public void DebugTextsShowTheMusicTimeAndTheFrameRate()
	{
		Demo.Start("Epileptic");
		DemoProgress.instance.dbgDemo = true;
		for (int i = 0; i < 120; i++)
		{
			// 120 frames of 1/75 s give the FPS text time to settle at 75.
			Host.Step(1f / 75f);
		}
		DemoProgress.instance.masterAudioSource.time = 83.456f;
		Host.Step(1f / 75f);

		Text[] texts = DemoProgress.instance.GetComponentsInChildren<Text>();
		// 83.456 s shows as 01:23:45: one minute, 23 seconds and 45 hundredths, with 0.456 cut
		// rather than rounded.
		Assert.Equal("01:23:45", texts.First(t => t.name == "TIMER").text);
		Assert.Equal("75 FPS", texts.First(t => t.name == "FPS").text);
	}

	[Fact]
	public void BPressTimingsAreKeptAndWrittenOnDestroy()
	{
		Demo.InDumpFolder(() =>
		{
			Demo.Start("Epileptic");
			DemoProgress.instance.saveTimingsToDisk = true;
			Demo.Run(0.5f);
			Demo.Press(KeyCode.B);
			// The single press is kept as its time, just after the 0.5 s run.
			float pressed = DemoProgress.instance.timings.Single();
			Assert.InRange(pressed, 0.5f, 0.55f);
			Assert.Contains(pressed.ToString(), Demo.Log.ToString());

			UnityEngine.Object.Destroy(DemoProgress.instance.gameObject);
			Host.Step(Demo.Frame);
			// Destroying DemoProgress writes the kept time followed by a comma.
			Assert.Equal(pressed + ",", File.ReadAllText("C:/dump/timings.txt"));
		});
	}

	[Fact]
	public void BookLandsOpensAndHandsOverToTheVortex()
	{
		Demo.Start("Book");
		Host.Step(Demo.Frame);
		GameObject flower = Demo.Named("Flower");
		Texture flowerTexture = BookOfDoom.instance.cameraWithRenderTexture.targetTexture;
		// Set by RenderTextureHookUp in Start, before BookOfDoom's own hook-up one second later.
		Assert.Same(flowerTexture, flower.GetComponent<Renderer>().material.mainTexture);

		CreaseShading crease = BookCameraController.instance.bookCamera.GetComponent<CreaseShading>();
		float creaseMin = 99, creaseMax = 0;
		// Tracks the crease softness range until 12 s.
		Demo.RunUntil(() => { creaseMin = Math.Min(creaseMin, crease.softness); creaseMax = Math.Max(creaseMax, crease.softness); return Time.time > 12; }, 13);
		Assert.Equal(1f, creaseMin);
		Assert.Equal(11f, creaseMax);
		Assert.True(BookDustParticles.instance.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Demo.Named("Lazers").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(Vector3.zero, BookOfDoom.instance.transform.position);
		// By 12 s the book has turned to a page between 12 and 20.
		Assert.InRange(BookOfDoom.instance.GetComponentInChildren<MegaBookBuilder>().currentPage, 12, 20);
		Assert.Same(BookOfDoom.instance.pages[1], Demo.Named("Cover").GetComponent<Renderer>().materials[1].mainTexture);
		Assert.True(Demo.Named("BlackTable").GetComponent<Renderer>().material.color.r < 0.05f);
		Assert.True(BookCameraController.instance.transform.position.y < 1.2f);

		// Both references are taken before the book scene is replaced.
		PostProcessingProfile bookBloom = BookTemporaryCamera.instance.instantiatedProfile;
		Camera vortexCamera = CameraCrossFade.instance.camera2;
		Assert.True(Demo.RunUntil(() => Demo.Loaded("Vortex"), 15));
		// The Vortex scene loads between 21 and 24 s into the demo.
		Assert.InRange(Time.time, 21f, 24f);
		Assert.True(bookBloom.bloom.settings.bloom.intensity < 0.5f);
		Assert.True(vortexCamera.enabled);
		// The book is destroyed by then, while its bloom has faded and the vortex camera is on.
		Assert.True(BookOfDoom.instance == null);
		Assert.True(VortexController.instance.hasStartedVortex);
		Demo.AssertNoErrors();
	}

	/// <summary>
	/// Distance travelled along z in one second of frames.
	/// </summary>
	static float Speed(Transform controller)
	{
		float z = controller.position.z;
		Demo.Run(1);
		return controller.position.z - z;
	}

	[Fact]
	public void VortexRecyclesItsRingsAheadThenTurnsThemToTriangles()
	{
		Demo.Start("Vortex");
		Transform controller = VortexController.instance.transform;
		Demo.Run(5);
		List<Vortex> rings = Demo.All<Vortex>();
		Assert.Equal(20, rings.Count);
		// The 20 rings are kept from 5.5 units behind the controller to 20 ahead.
		Assert.All(rings, r => Assert.InRange(r.transform.position.z, controller.position.z - 5.5f, controller.position.z + 20));
		Assert.True(rings.Select(r => Math.Round(r.transform.localRotation.eulerAngles.z)).Distinct().Count() > 10, "each recycled ring turns further");
		Assert.Equal(0f, VortexController.instance.instantiatedProfile.bloom.settings.bloom.intensity);

		float before = Speed(controller);
		Demo.Press(KeyCode.UpArrow, 3);
		Demo.Run(3);
		float faster = Speed(controller);
		// Three frames of UpArrow raise the speed by more than 15 units per second.
		Assert.True(faster > before + 15, before + " then " + faster);
		Demo.Press(KeyCode.DownArrow, 3);
		Demo.Run(3);
		Assert.True(Speed(controller) < faster - 15);

		Demo.RunUntil(() => Time.time > 59, 60);
		// By 59 s some ring shows its triangle, hides its rectangle and sits at local y 0.3.
		Assert.Contains(Demo.All<Vortex>(), r => r.triVortex.GetComponentInChildren<Renderer>().enabled && !r.rectVortex.GetComponentInChildren<Renderer>().enabled && Math.Abs(r.transform.localPosition.y - 0.3f) < 1e-4f);
		Assert.Equal("rotationParent", Demo.All<VortexDirectionalLight>()[0].transform.parent.name);
		Assert.True(Math.Abs(VortexEye.instance.transform.localPosition.y) > 0.1f);

		Assert.True(Demo.RunUntil(() => EyeVortexController.instance != null, 15));
		Assert.Empty(Demo.All<Vortex>());
		// Once the eye tunnel starts, every ring and the vortex controller are gone.
		Assert.True(VortexController.instance == null);
		Demo.AssertNoErrors();
	}

	[Fact]
	public void BeatsScaleTheShapesInTurnAndDriveTheEye()
	{
		Demo.Start("Vortex");
		// Where the Vortex scene sits in the music when the demo runs through: the beats start at once.
		DemoProgress.instance.masterAudioSource.time = 24.74f;
		List<VortexPolygonShape> shapes = Demo.All<VortexPolygonShape>();
		Dictionary<VortexPolygonShape, Vector3> scales = shapes.ToDictionary(s => s, s => s.transform.localScale);
		List<string> played = new List<string>();
		VortexEye eye = VortexEye.instance;
		float eyeMax = 0f;
		Demo.RunUntil(() =>
		{
			foreach (VortexPolygonShape s in shapes)
			{
				// A drop to zero scale from a non-zero one marks that shape's beat, recorded once
				// per drop.
				if (s.transform.localScale == Vector3.zero && scales[s] != Vector3.zero)
				{
					played.Add(s.name);
				}
				scales[s] = s.transform.localScale;
			}
			eyeMax = Math.Max(eyeMax, eye.transform.localScale.x);
			return played.Count == 31;
		}, 40);

		string[] cycle = { "Triangle", "Square", "Eclipse", "Cross", "Star", "Heart", "Money" };
		// The first eight beats run through the seven shapes in turn and begin the cycle again.
		Assert.Equal(cycle.Concat(new[] { "Triangle" }), played.Take(8));
		// "Sun" takes every fourth beat from the 17th to the 29th.
		Assert.Equal(new[] { 16, 20, 24, 28 }, Enumerable.Range(0, played.Count).Where(i => played[i] == "Sun"));
		// The eye grows more than 0.5 beyond 1.337 on the beats.
		Assert.True(eyeMax > 1.337f + 0.5f, "the eye pulses on the beats");

		Demo.Run(1.5f);
		Assert.True(eye.GetComponentInChildren<ParticleSystem>().isPlaying);
		float turn = eye.transform.localRotation.eulerAngles.z;
		Demo.Run(0.5f);
		// The eye stays at zero yaw, to two decimals, while its turn about z keeps changing.
		Assert.Equal(0f, Mathf.DeltaAngle(0f, eye.transform.localRotation.eulerAngles.y), 2);
		Assert.NotEqual(turn, eye.transform.localRotation.eulerAngles.z);

		CC_Wiggle wiggle = Camera.main.GetComponent<CC_Wiggle>();
		Assert.False(wiggle.enabled);
		Demo.RunUntil(() => played.Count > 31 || wiggle.enabled, 20);
		Demo.Run(1.1f);
		// 1.1 s after the wiggle is switched on, its speed and scale have reached 30 and 12.
		Assert.Equal(30f, wiggle.speed);
		Assert.Equal(12f, wiggle.scale);
		Demo.Run(22);
		// 22 s later the wiggle has died down to zero speed.
		Assert.Equal(0f, wiggle.speed);
		Demo.AssertNoErrors();
	}

	[Fact]
	public void EyeTunnelRecyclesFasterAndTheTenthRecycleLoadsEpileptic()
	{
		Demo.Start("Vortex");
		Assert.True(Demo.RunUntil(() => EyeVortexController.instance != null, 75));
		List<InfinitEye> eyes = Demo.All<InfinitEye>();
		Assert.Equal(3, eyes.Count);
		Transform light = Demo.All<VortexDirectionalLight>()[0].transform;
		Dictionary<InfinitEye, float> z = eyes.ToDictionary(e => e, e => e.transform.localPosition.z);
		int recycles = 0;
		float swayMin = 360, swayMax = 0;
		Demo.Run(0.3f);
		// Shortly after the tunnel starts, the second eye is partway through growing in.
		Assert.InRange(eyes[1].transform.localScale.x, 0.05f, 0.6f);
		Assert.True(Demo.RunUntil(() =>
		{
			// Eyes that are already destroyed are skipped.
			foreach (InfinitEye e in eyes.Where(e => e))
			{
				// A jump of more than 10 forward in local z counts as one recycle.
				recycles += e.transform.localPosition.z > z[e] + 10 ? 1 : 0;
				z[e] = e.transform.localPosition.z;
			}
			// The minimum is taken only once the sway has peaked near 100, so it measures the
			// swing back and not the start angle.
			if (light && swayMax > 99.5f)
			{
				swayMin = Math.Min(swayMin, light.localRotation.eulerAngles.y);
			}
			if (light)
			{
				swayMax = Math.Max(swayMax, light.localRotation.eulerAngles.y);
			}
			return Demo.Loaded("Epileptic");
		}, 20));
		// Nine recycles are seen; the tenth loads Epileptic, which takes the eyes with it in that frame.
		Assert.Equal(9, recycles);
		Assert.Equal(50f, swayMin, 0);
		// The light's yaw swings between 50 and 100 degrees, to the nearest whole degree.
		Assert.Equal(100f, swayMax, 0);
		Demo.AssertNoErrors();
	}

	[Fact]
	public void EKGPulsesPunchOnTheBeatsAndTheCameraRidesOneIntoCity()
	{
		Demo.Start("EKG");
		// The beat times, read from EKG's Start on, are read the same where a comma is the decimal separator.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Demo.Run(3);
		// After 3 s, two to four pulses exist, each tinted the current EKG colour.
		Assert.InRange(EKG.pulses.Count, 2, 4);
		Assert.All(EKG.pulses, p => Assert.Equal(EKG.instance.currentEKGColor, p.GetComponentInChildren<Renderer>().material.color));
		Assert.True(EKGGrid.instance.GetComponent<Renderer>().material.color.a > 0.5f);

		float punchBefore = 0, punchAfter = 0;
		Demo.RunUntil(() =>
		{
			// A pulse's first child moves in y when it is punched.
			float punch = EKG.pulses.Max(p => Math.Abs(p.transform.GetChild(0).localPosition.y));
			if (DemoProgress.instance.masterAudioSource.time < 124f) punchBefore = Math.Max(punchBefore, punch); else punchAfter = Math.Max(punchAfter, punch);
			return Time.time > 10.1f;
		}, 8);
		Assert.Equal(0f, punchBefore);
		// Before the music reaches 124 s no pulse is punched; after it, some swing by more than
		// 0.3.
		Assert.True(punchAfter > 0.3f);

		EKGPulse followed = EKGPulse.theFollowInstance;
		Assert.Same(followed.transform, Camera.main.transform.root);
		// The camera rides the followed pulse, the only one left in EKG's list.
		Assert.Equal(new[] { followed }, EKG.pulses);

		Assert.True(Demo.RunUntil(() => Demo.Loaded("City"), 12));
		Host.Step(Demo.Frame);
		Assert.True(followed);
		Assert.Equal("CameraInPulseTransform", CityCamera.instance.transform.parent.name);
		// After City loads, the followed pulse survives, and the city camera is held under it in
		// "CameraInPulseTransform".
		Assert.Same(followed.transform, CityCamera.instance.transform.root);
		Demo.AssertNoErrors();
	}

	[Fact]
	public void CityRunsItsTimelineThenLoadsRedQuad()
	{
		Demo.Start("EKG");
		Assert.True(Demo.RunUntil(() => Demo.Loaded("City"), 25));
		float start = Time.time;
		HashSet<string> seen = new HashSet<string>();
		// A label is kept once its condition has held in any frame; shout-out texts are collected
		// as they appear.
		Action<bool, string> see = (happened, what) => { if (happened) seen.Add(what); };
		Assert.True(Demo.RunUntil(() =>
		{
			if (Demo.Loaded("REDQUAD"))
			{
				return true;
			}
			see(Demo.All<CityPulsor>().Count == 14, "pulsors");
			see(Demo.All<WireFrameProgresser>().Any(w => w.startFadeIn), "floor");
			see(Camera.main.GetComponent<CC_Wiggle>()?.speed == 0f, "wiggle");
			see(CitySun.instance.GetComponent<SpriteRenderer>().color.a == 1f, "sun");
			see(CityRoad.instance && CityRoad.instance.GetComponent<Renderer>().enabled, "road");
			see(Demo.All<CityHouse>().Count(h => h.startPoppingIn) == 6, "houses");
			see(Demo.All<CityWireFrameFlash>().Count == 28, "flashes");
			see(CityCar.instance, "car");
			see(Edison2017Logo.instance.GetComponent<SpriteRenderer>().color.a > 0.9f, "logo in");
			see(seen.Contains("logo in") && Edison2017Logo.instance.GetComponent<SpriteRenderer>().color.a < 0.1f, "logo out");
			foreach (CityShoutOut s in Demo.All<CityShoutOut>())
			{
				seen.Add(s.GetComponent<TextMesh>().text);
			}
			see(seen.Contains("car") && Demo.All<CityHouse>().Count == 0, "teardown");
			see(CityCar.instance && Camera.main.transform.parent == CityCar.instance.transform, "car to the sun");
			return false;
		}, 60));
		// City lasts 50 to 52 s before REDQUAD loads.
		Assert.InRange(Time.time - start, 50, 52);
		Assert.Subset(seen, new HashSet<string> { "pulsors", "floor", "wiggle", "sun", "road", "houses", "flashes", "car", "logo in", "logo out", "Nebulon", "Ostrin", "Crew01", "Crew23", "Team01", "Team23", "teardown", "car to the sun" });

		// Return, pressed at a reader's pace, steps back to EKG, which leads into City once more: the
		// first City's houses and shout-outs are gone, and the new ones pop in and shout; the crew's
		// shout-out, destroyed before its turn, is left out.
		for (int i = 0; i < 5; i++)
		{
			Demo.Press(KeyCode.Return);
			// One second between presses, so that each load is done before the next press.
			Demo.Run(1);
		}
		// Waits until the second City's three shout-outs exist.
		Assert.True(Demo.RunUntil(() => Demo.All<CityShoutOut>().Count == 3, 30));
		UnityEngine.Object.Destroy(Demo.All<CityShoutOut>().Single(s => !s.isOrganizers && s.hack == 0).gameObject);
		Assert.True(Demo.RunUntil(() => Demo.All<CityHouse>().Count(h => h.startPoppingIn) == 6, 60));
		Assert.True(Demo.RunUntil(() => Demo.All<CityShoutOut>().Any(s => s.GetComponent<TextMesh>().text == "Team01"), 60));
		Demo.AssertNoErrors();
	}

	[Fact]
	public void RedFlashLoadsQetaBallsAndFadesOverIt()
	{
		Demo.Start("REDQUAD");
		GameObject flash = Demo.Named("RedQuad");
		Material red = flash.GetComponentInChildren<Renderer>().material;
		// QetaBalls loads within half a second, while the flash is still full red.
		Assert.True(Demo.RunUntil(() => Demo.Loaded("QetaBalls"), 0.5f));
		Assert.Equal(Color.red, red.color);
		Demo.Run(0.25f);
		Assert.True(flash);
		// The flash object outlives the load and is partway through its fade 0.25 s later.
		Assert.InRange(red.color.a, 0.2f, 0.8f);
		Demo.Run(0.3f);
		// After 0.3 s more, the flash is destroyed.
		Assert.False(flash);
		Demo.AssertNoErrors();
	}

	[Fact]
	public void MetaballMeshLiesWhereTheFieldMeetsTheThreshold()
	{
		Demo.Start("QetaBalls");
		Demo.Run(0.1f);
		Container container = Demo.All<Container>().Single();
		Mesh mesh = container.GetComponent<MeshFilter>().mesh;
		MetaBall[] balls = container.GetComponentsInChildren<MetaBall>();
		Assert.NotEmpty(mesh.vertices);
		// As many vertices as triangle indices: each triangle has its own three vertices.
		Assert.Equal(mesh.vertices.Length, mesh.triangles.Length);
		// The field sums factor over squared distance to each ball, in container-local space like
		// the vertices.
		Func<Vector3, float> field = p => balls.Sum(b => b.factor / (p - b.transform.localPosition).sqrMagnitude);
		Vector3[] steps = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
		foreach (Vector3 v in mesh.vertices)
		{
			// Within a cell of each vertex the field passes the threshold.
			float[] around = steps.Select(s => field(v + s * container.resolution)).ToArray();
			Assert.True(around.Min() < container.threshold && around.Max() > container.threshold);
		}
		Vector3[] before = mesh.vertices;
		Demo.Run(1);
		// After a second the moving balls give a different mesh.
		Assert.NotEqual(before, container.GetComponent<MeshFilter>().mesh.vertices);
		Demo.AssertNoErrors();
	}

	[Fact]
	public void PunchesAndLightTurnThenCreditsFadeInAndTheProgramQuits()
	{
		Demo.Start("QetaBalls");
		Transform puncher = Demo.All<QetaPuncher>().Single().transform;
		Transform light = Demo.All<PointLightRotator>().Single().transform;
		float punch = 0;
		Demo.RunUntil(() => { punch = Math.Max(punch, puncher.localPosition.z); return Time.time > 1.5f; }, 2);
		Assert.True(punch > 0.05f);
		// By 1.5 s the punch has swung out by more than 0.05 and settled back at zero.
		Assert.Equal(0f, puncher.localPosition.z, 3);
		Assert.NotEqual(0f, light.localRotation.eulerAngles.y);

		Image background = Demo.Named("Background").GetComponent<Image>();
		Text text = Demo.Named("CreditsText").GetComponent<Text>();
		Demo.RunUntil(() => Time.time > 27.5f, 30);
		Assert.True(background.color.a > 0.2f);
		// At 27.5 s the background is partly in while the text is still invisible.
		Assert.Equal(0f, text.color.a);
		Demo.RunUntil(() => Time.time > 32f, 5);
		// By 32 s the text is more than half in.
		Assert.True(text.color.a > 0.5f);
		Assert.True(Demo.RunUntil(() => Host.QuitRequested, 20));
		// The program asks to quit at about 47 s.
		Assert.InRange(Time.time, 47f, 47.2f);
		Demo.AssertNoErrors();
	}
}
