// Stand-in for Unity's post-processing stack (namespace UnityEngine.PostProcessing), outside code that
// no package registry serves: only the members the scripts call. A profile holds bloom and vignette
// settings as structs that are read, changed and assigned back; nothing is rendered here.
namespace UnityEngine.PostProcessing
{
	public class PostProcessingBehaviour : MonoBehaviour
	{
		public PostProcessingProfile profile;
	}

	public class PostProcessingProfile : Object
	{
		public BloomModel bloom = new BloomModel();
		public VignetteModel vignette = new VignetteModel();

		/// <summary>An instantiated profile is independent of the original.</summary>
		internal override Object Clone()
		{
			PostProcessingProfile copy = (PostProcessingProfile)base.Clone();
			copy.bloom = new BloomModel { settings = bloom.settings };
			copy.vignette = new VignetteModel { settings = vignette.settings };
			return copy;
		}
	}

	public class BloomModel
	{
		public struct BloomSettings
		{
			public float intensity;
		}

		public struct Settings
		{
			public BloomSettings bloom;
		}

		public Settings settings { get; set; }
	}

	public class VignetteModel
	{
		public struct Settings
		{
			public float intensity;
		}

		public Settings settings { get; set; }
	}

	public static class GraphicsUtils
	{
		public static void Destroy(Object obj)
		{
			Object.Destroy(obj);
		}
	}
}
