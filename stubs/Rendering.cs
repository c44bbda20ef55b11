// Stand-in for UnityEngine's Light, Camera, Material, Renderer, MeshRenderer, CanvasGroup and TextAsset: values
// only, nothing is drawn.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        private Material[] slots = new Material[1];
        private bool ownCopy;

        public Material sharedMaterial { get => slots[0]; set => slots[0] = value; }

        // the first read gives the renderer its own copy, so objects sharing the material are left alone
        public Material material
        {
            get
            {
                if (!ownCopy)
                {
                    slots[0] = new Material(slots[0]) { name = slots[0].name + " (Instance)" };
                    ownCopy = true;
                }
                return slots[0];
            }
            set
            {
                slots[0] = value;
                ownCopy = true;
            }
        }

        public Material[] materials { get => (Material[])slots.Clone(); set => slots = (Material[])value.Clone(); }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }
}
