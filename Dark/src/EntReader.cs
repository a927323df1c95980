/*
 * Builds an editable field list for a tag class from an XML plugin file, then drives that list
 * through the editor. Load walks the file element by element, and ReadNode turns each element into
 * a typed node. Running fields remember which struct, bitmask or enum is currently open, so each
 * new node gets the right parent or container. Later calls walk Nodes in file order:
 * UpdateMetaVisibility and InitializeMetaControls prepare nodes, ReadMetaValues fills them from
 * the map file, and DisplayMeta lays out their controls. Load must run first, since every other
 * method reads Nodes. A struct always comes before its members in that order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace Dark
{
    public class EntReader
    {
        /// <summary>
        /// Map whose file ReadMetaValues opens; every node ReadNode builds also receives it.
        /// </summary>
        public Map map;
        /// <summary>
        /// Live only while Load runs. ReadNode reads the name and attributes of the reader's
        /// current element, so it must only be called while the reader sits on a start element.
        /// </summary>
        public XmlTextReader Reader;
        /// <summary>
        /// Flat list in file order. Members of a struct follow the struct node itself and point
        /// back to it through Parent. Option elements are kept inside their bitmask or enum and
        /// never appear here.
        /// </summary>
        public List<BaseNode> Nodes;

        /// <summary>
        /// The folder of the plugin files, Plugins\Ent in the program's folder.
        /// </summary>
        public static string entFolder = Application.StartupPath + "\\Plugins\\Ent\\";
        /// <summary>
        /// Set by Load to the file it looked for, even when that file turns out to be missing.
        /// </summary>
        public string entPath;
        /// <summary>
        /// entAuthor, entVersion and entType hold attributes of the plugin element. They are null
        /// when an attribute is absent, and they keep earlier values if a later file has no plugin
        /// element.
        /// </summary>
        public string entAuthor;
        public string entVersion;
        public string entType;
        /// <summary>
        /// Replaced with an empty list on each DisplayMeta call.
        /// </summary>
        public List<Control> RControls;

        /// <summary>
        /// Bitmask whose option children are being collected. ReadNode sets it; it is cleared by
        /// the bitmask's end tag or by the first non-option element that follows.
        /// </summary>
        BitmaskNode atmBitmask;
        EnumNode atmEnum;
        /// <summary>
        /// Set when ReadNode builds a tag node, so that Load can drop an id element that comes
        /// directly after it.
        /// </summary>
        bool TagJustRead = false;
        /// <summary>
        /// Innermost open struct, passed as parent to every node ReadNode builds. A struct start
        /// element pushes a new one, and the matching end tag pops back to its Parent.
        /// </summary>
        StructNode atmStruct = null;


        public EntReader(Map map)
        {
            this.map = map;
        }
        /// <summary>
        /// Returns false only when no plugin file exists for the class; Nodes is then empty, so
        /// nothing of the previous class is shown or saved. Malformed XML throws out of Read.
        /// </summary>
        public bool Load(string iType)
        {
            Nodes = new List<BaseNode>();
            // The class name becomes the file name, so a class X is looked up as entFolder +
            // "X.ent".
            entPath = entFolder + iType +".ent";
            if (!File.Exists(entPath)) return false;

            using FileStream entFile = new FileStream(entPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            Reader = new XmlTextReader(entFile);
            Reader.WhitespaceHandling = WhitespaceHandling.None;
            // Resets the open containers so that a bitmask, enum or struct left open by an earlier
            // file cannot capture this file's nodes.
            atmBitmask = null;
            atmEnum = null;
            atmStruct = null;

            while (Reader.Read())
            {
                
                // Compares the enum value's name. Node kinds other than start and end elements,
                // such as comments or declarations, fall to default and are ignored.
                switch (Reader.NodeType.ToString())
                {
                    case "Element":
                        switch (Reader.Name.ToLower())
                        {
                            case "plugin":
                                entAuthor = Reader.GetAttribute("author");
                                entVersion = Reader.GetAttribute("version");
                                entType = Reader.GetAttribute("class");
                                break;
                            // The revision element makes no node itself, but any child elements it
                            // has still reach the default branch like other fields.
                            case "revision": break;
                            default:
                                // An open bitmask comes first: options go into it, and the first
                                // other element closes it and joins Nodes like any field. A
                                // self-closing bitmask raises no end element, so here its run is
                                // ended by the next element.
                                if (atmBitmask != null)
                                {
                                    BaseNode n = ReadNode(); 
                                    if (n.NodeType == NodeType.Option)
                                        atmBitmask.Nodes.Add((OptionNode)n);
                                    else
                                    {
                                        atmBitmask = null;
                                        Nodes.Add(n);
                                    }

                                }
                                else if (atmEnum != null)
                                {
                                    BaseNode n = ReadNode();
                                    if (n.NodeType == NodeType.Option)
                                        atmEnum.Nodes.Add((OptionNode)n);
                                    else
                                    {
                                        atmEnum = null;
                                        Nodes.Add(n);
                                    }
                                }
                                else if (TagJustRead)
                                {
                                    BaseNode n = ReadNode();
                                    if (n.NodeType != NodeType.ID)
                                        Nodes.Add(n);
                                    TagJustRead = false;
                                    break;
                                }
                                else
                                    Nodes.Add(ReadNode());
                                break;
                        }
                        break;
                    case "EndElement":
                        switch (Reader.Name.ToLower())
                        {
                            case "bitmask":
                            case "bitmask8": 
                            case "bitmask16": 
                            case "bitmask32":
                                atmBitmask = null;
                                break;
                            case "enum":
                            case "enum8": 
                            case "enum16": 
                            case "enum32":
                                atmEnum = null;
                                break;
                            // Pops to the enclosing struct, or to null at the top level.
                            case "struct":
                                atmStruct = atmStruct.Parent;
                                break;
                            case "plugin":
                                break;
                        }
                        break;
                    default: break;
                }
            }
            
            Reader.Close();
            return true;
        }
        /// <summary>
        /// Maps the current element name, compared case-insensitively, to a node. Each node is
        /// built from the element's name, offset and visible attributes, passed as raw strings that
        /// are null when absent, with the open struct as parent. As side effects, structs, bitmasks
        /// and enums also become the open container, and a tag sets TagJustRead. Unknown names
        /// yield a bare BaseNode.
        /// </summary>
        BaseNode ReadNode()
        {
            switch (Reader.Name.ToLower())
            {
                // The new struct's parent is the one that was open before it, so nesting builds a
                // chain: struct A with struct B inside gives B.Parent == A.
                case "struct": return (atmStruct = new StructNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), Reader.GetAttribute("size")));
                case "tag":
                    TagJustRead = true;
                    return new TagNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "id": return new IDNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                // Both element names build the same node type.
                case "script": 
                case "stringid": 
                    return new StringIDNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "unused": return new UnusedNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), Reader.GetAttribute("size"));
                case "undefined": return new UndefinedNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "float": return new FloatNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "int": return new Int32Node(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "uint": return new UInt32Node(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "short": return new ShortNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "ushort": return new UShortNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                case "byte": return new ByteNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"));
                // A width suffix sets the bit count, and the bare name counts as 32; enums below
                // follow the same rule.
                case "bitmask":
                case "bitmask32": return atmBitmask = new BitmaskNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 32);
                case "bitmask16": return atmBitmask = new BitmaskNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 16);
                case "bitmask8": return atmBitmask = new BitmaskNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 8);
                // Options carry only a name and a value, with no map or parent. Load attaches them
                // to the open bitmask or enum.
                case "option": return new OptionNode(Reader.GetAttribute("name"), Reader.GetAttribute("value"));
                case "enum":
                case "enum32": return atmEnum = new EnumNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 32);
                case "enum16": return atmEnum = new EnumNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 16);
                case "enum8": return atmEnum = new EnumNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 8);
                // Fixed lengths are passed in: 32 or 256 for strings, 64 or 256 for unicode.
                case "string32": return new StringNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 32);
                case "string256": return new StringNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 256);
                case "unicode64": return new UnicodeNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 64);
                case "unicode256": return new UnicodeNode(map, atmStruct, Reader.GetAttribute("name"), Reader.GetAttribute("offset"), Reader.GetAttribute("visible"), 256);
                
                default: return new BaseNode();
            }
        }
        /// <summary>
        /// Covers every node, whereas the methods below skip nodes whose IsVisible is false.
        /// </summary>
        public void UpdateMetaVisibility()
        {
            for (int i = 0; i < Nodes.Count; i++)
                Nodes[i].UpdateVisibility();
        }
        public void InitializeMetaControls()
        {
            for (int i = 0; i < Nodes.Count; i++)
                if (Nodes[i].IsVisible)
                    Nodes[i].InitializeControls();
        }
        /// <summary>
        /// Opens the map file once for the whole pass and shares that reader with every node's
        /// ReadValue.
        /// </summary>
        public void ReadMetaValues()
        {
            BinaryReader br = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));

            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].IsVisible)
                {
                    // Top-level nodes are read with -1, and members with their parent's atmChunk.
                    // Because the struct precedes its members in Nodes, the parent is handled
                    // earlier in this same loop. Members of a struct that is hidden or not Enabled
                    // are skipped, so they are not read.
                    if (Nodes[i].Parent == null)
                    {
                        Nodes[i].ReadValue(br, -1);
                    }
                    else
                    {
                        if (Nodes[i].Parent.IsVisible && Nodes[i].Parent.Enabled)
                            Nodes[i].ReadValue(br, Nodes[i].Parent.atmChunk);
                    }
                }
            }
            br.Close();
        }
        /// <summary>
        /// Rebuilds the panel from scratch, stacking controls top-down. Top-level nodes go straight
        /// onto pnl, while struct members go into their struct's own panel, which is grown to fit
        /// along with every enclosing struct.
        /// </summary>
        public void DisplayMeta(Panel pnl)
        {
            // Layout is suspended while controls are rebuilt and resumed once at the end.
            pnl.SuspendLayout();
            pnl.Controls.Clear();
            // The scroll position is reset before placing controls, so the positions below are
            // measured from the top of the content.
            pnl.AutoScrollPosition = new System.Drawing.Point(0, 0);
            RControls = new List<Control>();

            // 12-pixel margin on both axes; y_pos is the next free row on pnl.
            int x_pos = 12;
            int y_pos = 12;
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].IsVisible)
                {
                    // A node whose Visible is false still shows when MetaEditorShownItems[4] is
                    // set. A node whose IsVisible is false never shows.
                    if (!Nodes[i].Visible && !Globals.MetaEditorShownItems[4])
                        continue;
                    // DisplayControls returns the row just below what it placed, which becomes the
                    // next free row.
                    if (Nodes[i].Parent == null)
                        y_pos = Nodes[i].DisplayControls(pnl, x_pos, y_pos);
                    else if(Globals.MetaEditorShownItems[0] && Nodes[i].Parent.Visible)
                    {
                        // Members appear only when MetaEditorShownItems[0] is set and their struct
                        // is Visible. They stack at the struct's yposPanel, and the struct's panel
                        // height follows it.
                        Nodes[i].Parent.yposPanel = Nodes[i].DisplayControls(Nodes[i].Parent.panel, x_pos, Nodes[i].Parent.yposPanel);
                        Nodes[i].Parent.panel.Height = Nodes[i].Parent.yposPanel;
                        StructNode Struct = Nodes[i].Parent;
                        // Each enclosing struct is grown in turn: its next row becomes the child
                        // panel's Bottom plus 12. For example, an inner panel ending at 200 sets
                        // the parent's yposPanel and height to 212, and the same repeats up the
                        // chain.
                        while (Struct.Parent != null)
                        {
                            Struct.Parent.yposPanel = Struct.panel.Bottom + 12;
                            Struct.Parent.panel.Height = Struct.Parent.yposPanel;
                            Struct = Struct.Parent;
                        }
                        // The page continues below the outermost struct, so later top-level nodes
                        // start beneath it.
                        y_pos = Struct.panel.Bottom + 12;

                    }
                }
            }
            // An empty 6-pixel panel after the last row leaves space at the bottom of the scrolled
            // area.
            Panel p = new Panel();
            p.Top = y_pos;
            p.Height = 6;
            pnl.Controls.Add(p);

            pnl.ResumeLayout(true);
        }

    }
}
