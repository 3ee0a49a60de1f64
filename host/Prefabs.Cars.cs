using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>How many cars there are: Cars/Car_1 .. Cars/Car_CarCount.</summary>
		public const int CarCount = 5;

		/// <summary>The class letter of each car, Car_1 first.</summary>
		static readonly string[] CarClasses = { "E", "D", "C", "B", "A" };

		/// <summary>
		/// Blank materials and textures the car looks load by path: ten of each paint, glass, neon
		/// and wheel colour, the empty decal, and each car's fourteen decals (names ending in the
		/// two-digit slot CarUserControl.FindDecals files them under).
		/// </summary>
		static void RegisterArt ()
		{
			for (int i = 1; i <= 10; i++) {
				foreach (string kind in new string[] { "Body_", "Glass_", "Neon_", "Wheel_" }) {
					Resources.Register ("Materials/" + kind + i, Build.Mat (kind + i));
				}
			}
			Resources.Register ("Decals/alpha0", Build.Tex ("alpha0"));
			for (int car = 1; car <= CarCount; car++) {
				for (int slot = 0; slot < 14; slot++) {
					string name = "Car_" + car + "_" + slot.ToString ("00");
					Resources.Register ("Decals/Car_" + car + "/" + name, Build.Tex (name));
				}
			}
		}

		/// <summary>The car prefabs Cars/Car_1 .. Car_5, classes E to A.</summary>
		static void RegisterCars ()
		{
			for (int i = 1; i <= CarCount; i++) {
				int id = i;
				Resources.RegisterPrefab ("Cars/Car_" + id, () => Car (id));
			}
		}

		/// <summary>
		/// One car. CarUserControl reads the id from the root's name: "Car_3(Clone)" gives 3
		/// (two digits "3(" don't parse, so it takes the one). Its look is the Body's two
		/// material slots (paint 0, glass 1), four wheel positions each holding the fourteen
		/// wheel variants and one more child it leaves alone, and four neon lights.
		/// </summary>
		static GameObject Car (int id)
		{
			GameObject car = Build.Obj ("Car_" + id);
			car.AddComponent<Rigidbody> ();
			AudioSource engine = car.AddComponent<AudioSource> ();
			engine.loop = true;

			GameObject body = Build.Obj ("Body", car);
			MeshRenderer bodyRenderer = body.AddComponent<MeshRenderer> ();
			bodyRenderer.materials = new Material[] { Build.Mat ("Body"), Build.Mat ("Glass") };
			body.AddComponent<RenderCubemapReflection> ();

			GameObject wheels = Build.Obj ("WheelTransforms", car);
			for (int w = 1; w <= 4; w++) {
				GameObject wheel = Build.Obj ("Wheel_" + w, wheels);
				for (int v = 1; v <= 14; v++) {
					GameObject variant = Build.Obj ("Wheel_" + v, wheel);
					variant.AddComponent<MeshRenderer> ().material = Build.Mat ("Wheel");
					variant.AddComponent<RenderCubemapReflection> ();
				}
				Build.Obj ("Hub", wheel);
			}

			for (int n = 1; n <= 4; n++) {
				Build.Obj ("NeonLight_" + n, car).AddComponent<MeshRenderer> ();
			}

			// The drive comes first, so it has started before CarUserControl's upgrades add to it.
			Build.Script<CarController> (car);
			CarControllerV2 drive = Build.Script<CarControllerV2> (car);
			drive.engineAudio = engine;
			engine.clip = drive.EngineSound;

			CarUserControl user = car.AddComponent<CarUserControl> ();
			user.Class = CarClasses [id - 1];
			user.Body = body;
			user.BodyShaderNum = 0;
			user.GlassShaderNum = 1;
			Build.Fill (user);
			return car;
		}
	}
}
