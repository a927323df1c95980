using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// One field of an .ent plugin. Offset is relative to the selected tag's meta, or to the
    /// current chunk of the parent struct. The base versions of the virtual methods do nothing, so
    /// an option or an unknown plugin element in the list is shown and saved as nothing.
    /// </summary>
    public class BaseNode
    {
        public Map map;
        public StructNode Parent;
        public string Name;
        public int Offset;
        /// <summary>
        /// The plugin's visible flag.
        /// </summary>
        public bool Visible;
        /// <summary>
        /// Set from Globals.MetaEditorShownItems by UpdateVisibility.
        /// </summary>
        public bool IsVisible;
        public int Size;
        public NodeType NodeType;

        public virtual void InitializeControls()
        {
        }
        /// <summary>
        /// Adds the node's controls to pnl at xpos, ypos and returns the top of the next row.
        /// </summary>
        public virtual int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            return ypos;
        }
        public virtual void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
        }
        public virtual void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
        }
        public virtual void UpdateVisibility()
        {
        }
        /// <summary>
        /// A seekOffset of -1 means the selected tag's MetaOffset; any other value is an absolute
        /// base such as a struct chunk.
        /// </summary>
        protected int Position(int seekOffset)
        {
            return (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
        }
    }
}
