// Stand-in for Unity's renderers and materials, written for this project (not the maker's code); it draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;

        // Each renderer colours its own copy, as Unity's material does; a copied renderer makes a new one.
        public Material material
        {
            get
            {
                if (mat == null || mat.owner != this)
                {
                    mat = mat == null ? new Material() : new Material(mat);
                    mat.owner = this;
                }
                return mat;
            }
            set { mat = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Color color = new Color(1f, 1f, 1f, 1f);

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }
}
