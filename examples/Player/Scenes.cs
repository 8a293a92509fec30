// The host's part of the demo: the scenes' objects and the assets the scripts load, each holding only
// what the scripts look up, laid out as they expect. Art is a blank placeholder: plain materials.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
	/// <summary>
	/// Register pairs each name with the builder at the same index of its builders array, so the
	/// two arrays must keep the same length and order. The host's Main also checks its scene
	/// argument against this list.
	/// </summary>
	public static readonly string[] Names = { "Loader", "Book", "Vortex", "Epileptic", "EKG", "City", "REDQUAD", "QetaBalls" };

	/// <summary>Where each scene starts in the music when the demo runs through; DemoProgress jumps there when the run starts at it.</summary>
	static readonly Dictionary<string, float> musicStart = new Dictionary<string, float> { { "EKG", 120f } };

	/// <summary>Registers the scenes and assets, builds the persistent DemoProgress object and loads the first scene.</summary>
	public static void Start(string scene)
	{
		Register();
		float timeToStartOn;
		// TryGetValue leaves timeToStartOn at 0 for any scene missing from musicStart. A run
		// starting at EKG gets 120, and every other start gets 0.
		musicStart.TryGetValue(scene, out timeToStartOn);
		// DemoProgress here is the static builder further down, not the component of the same
		// name. Only that builder is handed over, and the scene is loaded after it.
		Host.Build(() => DemoProgress(timeToStartOn));
		SceneManager.LoadScene(scene);
	}

	static void Register()
	{
		// Epileptic, at index 3, gets an empty builder. Loading it builds nothing beyond the
		// persistent DemoProgress object and prints its log line.
		Action[] builders = { Loader, Book, Vortex, () => { }, EKG, City, RedQuad, QetaBalls };
		for (int i = 0; i < Names.Length; i++)
		{
			// Copying into locals gives each lambda its own name and builder. The loop's single i
			// would read 8 after the loop ends, and builders[8] is out of range.
			string name = Names[i];
			Action build = builders[i];
			Host.RegisterScene(name, () =>
			{
				// Time.time is printed with two decimals, left-padded to seven characters. At 120
				// s that gives "[ 120.00 s] scene EKG".
				Console.WriteLine("[" + Time.time.ToString("0.00").PadLeft(7) + " s] scene " + name);
				build();
			});
		}
		// The two materials are registered as they are. The five paths below register prefabs made
		// by handing their builder methods to Host.Asset.
		Host.RegisterResource("VortexMaterial", Mat("VortexMaterial"));
		Host.RegisterResource("EyeMaterial", Mat("EyeMaterial"));
		Host.RegisterResource("Vortex/Vortex", Host.Asset(VortexRing));
		Host.RegisterResource("Vortex/Eye", Host.Asset(EyeRing));
		Host.RegisterResource("City/FloorWireFrame", Host.Asset(FloorWireFrame));
		Host.RegisterResource("City/CityCar", Host.Asset(CityCar));
		Host.RegisterResource("City/CityWireFrameFlash", Host.Asset(CityWireFrameFlash));
	}

	/// <summary>
	/// The parent is assigned first and the local rotation, scale and position after it, so all
	/// three are relative to the parent. With a null parent they are world values.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Material Mat(string name)
	{
		return new Material(null) { name = name };
	}

	static Renderer Rend(GameObject go, params string[] materials)
	{
		Renderer r = go.AddComponent<Renderer>();
		// Each name becomes a fresh Material through Mat. Two renderers naming "Book Front" never
		// share one, so changing sharedMaterial changes only that renderer.
		r.sharedMaterials = Array.ConvertAll(materials, Mat);
		return r;
	}

	static Camera MainCamera(float x, float y, float z)
	{
		GameObject go = Obj("Main Camera", null, x, y, z);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	static PostProcessingProfile Profile(float bloom, float vignette)
	{
		// The settings are struct properties, so each is read into a local, changed and assigned
		// back. Assigning profile.bloom.settings.bloom.intensity directly would not compile.
		PostProcessingProfile profile = new PostProcessingProfile { name = "PostProcessingProfile" };
		BloomModel.Settings b = profile.bloom.settings;
		b.bloom.intensity = bloom;
		profile.bloom.settings = b;
		VignetteModel.Settings v = profile.vignette.settings;
		v.intensity = vignette;
		profile.vignette.settings = v;
		return profile;
	}

	static void DemoProgress(float timeToStartOn)
	{
		GameObject go = Obj("DemoProgress");
		Obj("Music", go.transform).AddComponent<AudioSource>();
		Transform canvas = Obj("Canvas", go.transform).transform;
		Obj("TIMER", canvas).AddComponent<Text>();
		Obj("FPS", canvas).AddComponent<Text>();
		go.AddComponent<DemoProgress>().timeToStartOn = timeToStartOn;
	}

	static void Loader()
	{
		GameObject bar = Obj("LoadingBar");
		RectTransform rect = bar.AddComponent<RectTransform>();
		// 484 by 16 is the whole bar's size, the rect handed to Loader.loadingbar below.
		rect.sizeDelta = new Vector2(484, 16);
		bar.AddComponent<Image>();
		Obj("Loader").AddComponent<Loader>().loadingbar = rect;
	}

	/// <summary>The host's physics: the falling book lands a moment after the scene starts.</summary>
	class BookLanding : MonoBehaviour
	{
		/// <summary>
		/// The landing fires once timer drops strictly below zero. That is a little over half a
		/// second, about 30 frames at the host's 1/60 s step.
		/// </summary>
		float timer = 0.5f;

		void Update()
		{
			timer -= Time.deltaTime;
			if (timer < 0f)
			{
				// SendMessage reaches every behaviour on the book, BookOfDoom among them, with an
				// empty Collision. Destroy(this) removes only this behaviour, so the landing
				// happens once.
				gameObject.SendMessage("OnCollisionEnter", new Collision());
				Destroy(this);
			}
		}
	}

	static void Book()
	{
		// The vortex room sits 100 below the book room at the origin, so the two sets are far
		// apart.
		Transform vortexRoom = Obj("VortexRoom", null, 0, -100, 0).transform;
		GameObject controller = Obj("VortexController", vortexRoom);
		controller.AddComponent<PostProcessingBehaviour>().profile = Profile(1.337f, 0f);
		controller.AddComponent<VortexController>();
		Camera flowerCamera = Obj("FlowerCamera", controller.transform).AddComponent<Camera>();
		// flowerCamera's RenderTexture is what BookOfDoom and the flower's RenderTextureHookUp
		// both receive below.
		flowerCamera.targetTexture = new RenderTexture { name = "FlowerRenderTexture" };
		Camera vortexCamera = Obj("VortexCamera", controller.transform).AddComponent<Camera>();
		// The vortex camera starts off. CameraCrossFade, given it as camera2, enables it when the
		// fade starts.
		vortexCamera.enabled = false;

		Transform room = Obj("BookRoom").transform;
		GameObject book = Obj("Book", room, 0.4f, 0.1f, 0.3f);
		book.AddComponent<Rigidbody>();
		BookOfDoom doom = book.AddComponent<BookOfDoom>();
		doom.cameraWithRenderTexture = flowerCamera;
		doom.pages = new Texture2D[] { new Texture2D { name = "Page1" }, new Texture2D { name = "Page2" }, new Texture2D { name = "Page3" } };
		Rend(Obj("Cover", book.transform), "Book Front", "Book Back");
		Rend(Obj("Pages", book.transform), "Book Front", "Book Back");
		GameObject flower = Obj("Flower", book.transform);
		Rend(flower, "FlowerInBook");
		flower.AddComponent<RenderTextureHookUp>().cameraWithRenderTexture = flowerCamera;
		Obj("Lazers", book.transform).AddComponent<ParticleSystem>();
		Obj("MegaBook", book.transform).AddComponent<MegaBookBuilder>();
		// Added last, so the book already holds BookOfDoom and its children when the landing
		// message arrives.
		book.AddComponent<BookLanding>();
		Rend(Obj("BlackTable", room, 0, -0.1f, 0), "BlackTable");

		GameObject dust = Obj("BookDust", null, 0, 0.1f, 0);
		dust.AddComponent<ParticleSystem>();
		dust.AddComponent<BookDustParticles>();

		GameObject rig = Obj("CameraRig", null, 0, 1.2f, -1.2f);
		rig.AddComponent<BookCameraController>();
		GameObject roomCamera = Obj("BookRoomCamera", rig.transform);
		// The room camera is the tagged main camera and also camera1 of the cross fade, which
		// disables it when the blend ends.
		roomCamera.tag = "MainCamera";
		roomCamera.AddComponent<Camera>();
		roomCamera.AddComponent<PostProcessingBehaviour>().profile = Profile(1.337f, 0f);
		roomCamera.AddComponent<BookTemporaryCamera>();
		GameObject bookCamera = Obj("BookCamera", rig.transform);
		bookCamera.AddComponent<Camera>();
		bookCamera.AddComponent<CreaseShading>();

		// fadeTime keeps its default of 3 s.
		CameraCrossFade fade = Obj("CameraCrossFade").AddComponent<CameraCrossFade>();
		fade.camera1 = roomCamera.GetComponent<Camera>();
		fade.camera2 = vortexCamera;
	}

	static GameObject VortexRing()
	{
		GameObject ring = Obj("Vortex");
		Vortex vortex = ring.AddComponent<Vortex>();
		vortex.vortexMaterial = Mat("VortexMaterial");
		vortex.rectVortex = Obj("Rect", ring.transform).transform;
		vortex.triVortex = Obj("Tri", ring.transform).transform;
		// The four sides of the rectangle ring render. The three sides of the triangle ring below
		// are built with their renderers disabled.
		for (int i = 0; i < 4; i++)
		{
			Rend(Obj("Side", vortex.rectVortex), "VortexMaterial");
		}
		for (int i = 0; i < 3; i++)
		{
			Rend(Obj("Side", vortex.triVortex), "VortexMaterial").enabled = false;
		}
		return ring;
	}

	static void Vortex()
	{
		Transform room = Obj("VortexRoom").transform;
		GameObject controller = Obj("VortexController", room);
		controller.AddComponent<PostProcessingBehaviour>().profile = Profile(1.337f, 0f);
		// Unlike the Book scene's controller, this one starts with hasStartedVortex set, since the
		// scene opens straight in the vortex.
		controller.AddComponent<VortexController>().hasStartedVortex = true;
		Obj("Directional Light", room).AddComponent<Light>().gameObject.AddComponent<VortexDirectionalLight>();

		// The eye stands 14 ahead, turned 40 degrees about y. VortexEye.SwayEyeFront turns it back
		// to zero local rotation over 1 s. Its Awake reads the scale of 1 set by Obj as
		// optimalScale.
		GameObject eye = Obj("VortexEye", controller.transform, 0, 0, 14);
		eye.transform.localRotation = Quaternion.Euler(0, 40, 0);
		eye.AddComponent<VortexEye>();
		Rend(Obj("Eye", eye.transform), "EyeMaterial");
		// VortexEye.ActivateLazorsAndSpin plays every ParticleSystem under the eye, which here is
		// these two.
		Obj("Lazer Left", eye.transform).AddComponent<ParticleSystem>();
		Obj("Lazer Right", eye.transform).AddComponent<ParticleSystem>();

		Camera camera = MainCamera(0, 0, 0);
		// The camera and the controller both sit at the origin, so reparenting leaves the camera
		// at the controller's origin.
		camera.transform.parent = controller.transform;
		camera.gameObject.AddComponent<CC_Wiggle>();
		camera.gameObject.AddComponent<VortexCameraController>().isRealSceneVortex = true;
		foreach (string shape in new[] { "Triangle", "Square", "Eclipse", "Cross", "Star", "Heart", "Money", "Sun" })
		{
			// Each shape sits 6 ahead of the camera. Its mesh child uses a material named after
			// the shape.
			GameObject go = Obj(shape, camera.transform, 0, 0, 6);
			go.AddComponent<VortexPolygonShape>();
			Rend(Obj(shape + "Mesh", go.transform), shape);
		}
	}

	static GameObject EyeRing()
	{
		GameObject ring = Obj("Eye");
		Rend(Obj("Eye", ring.transform), "EyeMaterial");
		Rend(Obj("Tunnel", ring.transform), "VortexMaterial");
		return ring;
	}

	static GameObject Pulse()
	{
		GameObject pulse = Obj("EKGPulse");
		pulse.AddComponent<EKGPulse>();
		GameObject head = Obj("PulseHead", pulse.transform);
		Rend(head, "EKGPulse");
		Obj("Trail", head.transform).AddComponent<TrailRenderer>();
		return pulse;
	}

	static void EKG()
	{
		Camera camera = MainCamera(0, 0.5f, -6);
		// The camera sits at (0, 0.5, -6) with no rotation, so the local (-10, -0.5, 6) puts the
		// EKG at world (-10, 0, 0). That is the same x as the FadeIn and ScanLine objects below.
		GameObject ekg = Obj("EKG", camera.transform, -10, -0.5f, 6);
		ekg.AddComponent<EKG>().ekgPulsePrefab = Host.Asset(Pulse);

		Light light = Obj("Directional Light").AddComponent<Light>();
		GameObject grid = Obj("EKGGrid", null, 0, 0, 1);
		// Setting the emission on sharedMaterial touches only the grid's own material, which Rend
		// made for it alone.
		Rend(grid, "EKGGrid").sharedMaterial.SetColor("_EmissionColor", new Color(0, 1, 0.4f));
		grid.AddComponent<EKGGrid>().directionalLight = light;
		Rend(Obj("FadeIn", null, -10, 0, 0.5f), "EKGFadeIn").gameObject.AddComponent<EKGFadeIn>();
		Rend(Obj("ScanLine", null, -10, 0, 0.5f), "ScanLine").gameObject.AddComponent<EKGMover>();
	}

	static GameObject FloorWireFrame()
	{
		GameObject floor = Obj("FloorWireFrame");
		Rend(floor, "FloorWireFrame");
		floor.AddComponent<WireFrameProgresser>();
		for (int i = 0; i < 2; i++)
		{
			// Two palms stand 6 off the floor's centre line, at x 0 and 25.
			GameObject palm = Obj("Palm", floor.transform, i * 25, 0, 6);
			palm.AddComponent<CityPalm>();
			Rend(Obj("PalmMesh", palm.transform), "Palm");
		}
		return floor;
	}

	static GameObject CityCar()
	{
		GameObject car = Obj("CityCar", null, 0, 0.2f, 0);
		car.AddComponent<CityCar>();
		Rend(car, "CityCar");
		// The tires sit 0.6 ahead of and behind the car's centre, 0.1 below it, which is 0.1 above
		// the ground.
		Obj("Tire Front", car.transform, 0.6f, -0.1f, 0).AddComponent<CarTires>();
		Obj("Tire Back", car.transform, -0.6f, -0.1f, 0).AddComponent<CarTires>();
		return car;
	}

	static GameObject CityWireFrameFlash()
	{
		GameObject flash = Obj("CityWireFrameFlash", null, 0, 3, 0);
		flash.AddComponent<CityWireFrameFlash>();
		Rend(flash, "CityWireFrameFlash");
		return flash;
	}

	static void City()
	{
		Camera camera = MainCamera(0, 1, -8);
		camera.backgroundColor = new Color(0.9f, 0.3f, 0.5f);
		camera.gameObject.AddComponent<PostProcessingBehaviour>().profile = Profile(1f, 0.44f);
		CC_Wiggle wiggle = camera.gameObject.AddComponent<CC_Wiggle>();
		wiggle.speed = 10f;
		wiggle.scale = 4f;
		camera.gameObject.AddComponent<CityCamera>();

		Obj("City", camera.transform).AddComponent<City>();
		GameObject road = Obj("CityRoad", null, 0, -0.05f, 0);
		// The road's renderer starts disabled.
		Rend(road, "CityRoad").enabled = false;
		road.AddComponent<CityRoad>();
		Transform ship = Obj("Ship", camera.transform).transform;
		// The sun hangs 250 ahead of and 20 above the ship, which is a child of the camera, so the
		// sun moves with the camera.
		GameObject sun = Obj("CitySun", ship, 0, 20, 250);
		sun.AddComponent<SpriteRenderer>().color = new Color(1, 0.6f, 0.2f);
		sun.AddComponent<CitySun>();
		Obj("SunBurst", sun.transform).AddComponent<ParticleSystem>();
		GameObject logo = Obj("Edison2017Logo", camera.transform, 0, 0, 5);
		logo.AddComponent<SpriteRenderer>();
		logo.AddComponent<Edison2017Logo>();

		for (int i = 0; i < 6; i++)
		{
			// Houses stand every 25 along x and alternate sides: even i at z 5, odd i at z -5.
			// Under the 3, 8, 3 scale the beacon's local y of 1 lands 8 above the house's base.
			GameObject house = Obj("House", null, i * 25, 0, i % 2 == 0 ? 5 : -5);
			house.transform.localScale = new Vector3(3, 8, 3);
			house.AddComponent<CityHouse>();
			Rend(Obj("HouseMesh", house.transform), "House");
			Obj("Beacon", house.transform, 0, 1, 0).AddComponent<CityHoueStrober>();
		}

		// This makes three shout-outs at z 15, 16 and 17. Only the first has isOrganizers set, and
		// their hack values are 0, 0 and 1.
		int[] hacks = { 0, 0, 1 };
		for (int i = 0; i < hacks.Length; i++)
		{
			GameObject shout = Obj("ShoutOut", camera.transform, 12, 0, 15 + i);
			shout.AddComponent<TextMesh>();
			CityShoutOut cso = shout.AddComponent<CityShoutOut>();
			cso.isOrganizers = i == 0;
			cso.hack = hacks[i];
		}
	}

	static void RedQuad()
	{
		GameObject blast = Obj("RedQuad");
		Rend(Obj("Quad", blast.transform, 0, 0, 1), "RedQuad").sharedMaterial.color = Color.red;
		blast.AddComponent<QetaBallIntroBlast>();
	}

	static void QetaBalls()
	{
		MainCamera(0, 0, -10).gameObject.AddComponent<QetaballCamera>();

		GameObject box = Obj("Container");
		// CubeGrid reads this scale as the box size. With resolution 0.5 that gives round(8 / 0.5)
		// = 16 cells per axis, 17 grid points and 4096 cubes over -4 to 4 in the container's
		// space.
		box.transform.localScale = new Vector3(8, 8, 8);
		box.AddComponent<MeshFilter>();
		Rend(box, "QetaBall");
		Container container = box.AddComponent<Container>();
		container.resolution = 0.5f;
		container.threshold = 1f;
		container.safeZone = 0.1f;
		container.calculateNormals = true;
		container.computeShader = new ComputeShader { name = "MarchingCubes" };
		box.AddComponent<QetaPuncher>();
		for (int i = 0; i < 3; i++)
		{
			// CubeGrid reads the balls' local positions in those same units, so the three balls
			// sit at x -1, 0 and 1 along the box's centre.
			BouncingBall ball = Obj("Ball", box.transform, i - 1, 0, 0).AddComponent<BouncingBall>();
			ball.radius = 1f;
			ball.speed = 1f;
		}
		MetaBall hole = Obj("NegativeBall", box.transform, 0, 1, 0).AddComponent<MetaBall>();
		hole.radius = 0.6f;
		hole.negativeBall = true;

		GameObject pivot = Obj("LightPivot");
		pivot.AddComponent<PointLightRotator>();
		Obj("Point Light", pivot.transform, 3, 2, 0).AddComponent<Light>();

		GameObject credits = Obj("Credits");
		// The clear background and the text's zero alpha make the credits start fully transparent.
		Obj("Background", credits.transform).AddComponent<Image>().color = Color.clear;
		Text text = Obj("CreditsText", credits.transform).AddComponent<Text>();
		text.text = "Thanks for watching";
		text.color = new Color(1, 1, 1, 0);
		credits.AddComponent<Credits>();
	}
}
