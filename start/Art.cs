// Placeholder art (blank assets named as the code expects) and the UI helpers the scene builders share.
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TennisStart
{
	/// <summary>What a 3D part's renderer would show: its material (the preview models, the players).</summary>
	public class ModelPart : MonoBehaviour
	{
		public Material material;
	}

	public static class Art
	{
		public static Sprite Sprite(string name) => new Sprite { name = name };
		public static Texture Texture(string name) => new Texture { name = name };
		public static Material Material(string name) => new Material { name = name };
		public static Font Font(string name) => new Font { name = name };
		public static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, seconds);

		/// <summary>name0 … name(count-1), e.g. Hat0…Hat3.</summary>
		public static Texture[] Textures(string name, int count) => Enumerable.Range(0, count).Select(i => Texture(name + i)).ToArray();

		/// <summary>The players of Resources/Man.xml or Woman.xml, in order.</summary>
		public static string[] Players(string file) => XDocument.Parse(Resources.Load<TextAsset>(file).text).Root.Elements().Select(e => e.Name.LocalName).ToArray();
		/// <summary>One head sprite per player, named after the player.</summary>
		public static Sprite[] Heads(string file) => Players(file).Select(Sprite).ToArray();

		/// <summary>A UI object (RectTransform) under parent.</summary>
		public static GameObject Ui(Transform parent, string name, bool active = true)
		{
			var go = new GameObject(name);
			go.AddComponent<RectTransform>();
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static Image Image(Transform parent, string name, string sprite = null, bool active = true)
		{
			var image = Ui(parent, name, active).AddComponent<Image>();
			if (sprite != null) image.sprite = Sprite(sprite);
			return image;
		}

		/// <summary>A panel or button: an object with a (blank) background image.</summary>
		public static GameObject Panel(Transform parent, string name, bool active = true) => Image(parent, name, null, active).gameObject;

		public static Text Text(Transform parent, string name, string text = "")
		{
			var label = Ui(parent, name).AddComponent<Text>();
			label.text = text;
			return label;
		}

		public static T Toggle<T>(Transform parent, string name, ToggleGroup group = null, bool on = false) where T : Toggle
		{
			var toggle = Panel(parent, name).AddComponent<T>();
			toggle.isOn = on;
			toggle.group = group;
			return toggle;
		}

		/// <summary>A part of a 3D model showing a material.</summary>
		public static GameObject Part(Transform parent, string name, Material material, bool active = true)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.AddComponent<ModelPart>().material = material;
			go.SetActive(active);
			return go;
		}
	}
}
