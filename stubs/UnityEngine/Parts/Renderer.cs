// Stand-in for Unity's engine (UnityEngine.Renderer): material slots with Unity's per-renderer copies, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] slots = new Material[0];

        public bool enabled { get; set; } = true;

        // The shared slots: the assets themselves (or this renderer's copies once made).
        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set
            {
                if (slots.Length == 0)
                {
                    slots = new Material[1];
                }
                slots[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // As in Unity: the first read replaces the slot with a copy owned by this renderer
        // (named "<name> (Instance)"), so changes stay on this renderer. A renderer without
        // any material gets a blank one, as a placeholder would.
        public Material material
        {
            get
            {
                if (slots.Length == 0)
                {
                    slots = new Material[] { new Material() };
                }
                return OwnSlot(0);
            }
        }

        public Material[] materials
        {
            get
            {
                var result = new Material[slots.Length];
                for (int i = 0; i < slots.Length; i++)
                {
                    result[i] = OwnSlot(i);
                }
                return result;
            }
        }

        private Material OwnSlot(int index)
        {
            Material current = slots[index];
            if (ReferenceEquals(current, null) || ReferenceEquals(current.owner, this))
            {
                return current;
            }
            var copy = new Material(current);
            copy.name = current.name + " (Instance)";
            copy.owner = this;
            slots[index] = copy;
            return copy;
        }
    }
}
