// Plain stand-in for Unity's assets (Sprite, Texture, Material, Font, TextAsset, AudioClip, ShaderVariantCollection) and Resources.Load.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Font : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>Stand-in's own: a silent placeholder clip of that length (not Unity's Create signature).</summary>
        public static AudioClip Create(string name, float lengthSeconds) => new AudioClip { name = name, length = lengthSeconds };
    }

    public class ShaderVariantCollection : Object
    {
        /// <summary>Nothing is drawn here, so there are no shaders to compile.</summary>
        public void WarmUp() { }
    }

    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);

        /// <summary>Loads from Engine.ResourcesPath: a TextAsset from path.xml or path.txt, an AudioClip from path.wav; null otherwise.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Engine.ResourcesPath ?? "", path), name = Path.GetFileName(path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".xml", ".txt" })
                    if (File.Exists(file + ext)) return new TextAsset { name = name, text = File.ReadAllText(file + ext) } as T;
            if (typeof(T).IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav")) return ReadWav(file + ".wav", name) as T;
            return null;
        }

        // Length = size of the "data" chunk / byte rate of the "fmt " chunk.
        static AudioClip ReadWav(string file, string name)
        {
            byte[] b = File.ReadAllBytes(file);
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return null;
            int rate = 0;
            for (int i = 12, size; i + 8 <= b.Length; i += 8 + size + (size & 1))
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                size = System.BitConverter.ToInt32(b, i + 4);
                if (id == "fmt " && i + 20 <= b.Length) rate = System.BitConverter.ToInt32(b, i + 16);
                else if (id == "data" && rate > 0) return AudioClip.Create(name, size / (float)rate);
            }
            return null;
        }
    }
}
