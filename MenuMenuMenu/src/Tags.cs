using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Menu_Menu_Menu
{
    public class Tags
    {
        public Map map;
        public Tag[] tagsList;
        /// <summary>
        /// This is the index of the selected index, or -1 for none
        /// </summary>
        public int selectedIndex = -1;
        public SortTagsBy sortTagsBy = SortTagsBy.TagType;
        /// <summary>
        /// Contains a list of all the tag types, used for populating the "Tag Types" tree
        /// </summary>
        public List<string> tagTypes = new List<string>();
        public Tags(Map map, BinaryReader br)
        {
            this.map = map;

            #region Read Tags

            //Tags
            long streamLength = br.BaseStream.Length;
            long indexOffset = map.index.offsetOfObjectIndex;
            long objectCount = map.index.objectCount;
            // Every index entry takes at least 16 bytes (4 type chars and 3 integers)
            if (objectCount < 0 || indexOffset < 0 || indexOffset > streamLength || objectCount > (streamLength - indexOffset) / 16)
                throw new InvalidDataException("The tag index lies outside the map file.");
            br.BaseStream.Position = map.index.offsetOfObjectIndex;
            tagsList = new Tag[map.index.objectCount];
            tagTypes.Clear();
            for (int i = 0; i < map.index.objectCount; i++)
            {
                string type = map.Reverse(new string(br.ReadChars(4)));
                if (!tagTypes.Contains(type)) tagTypes.Add(type);
                tagsList[i].Type = type;
                tagsList[i].Ident = br.ReadInt32();
                tagsList[i].RawMetaOffset = br.ReadInt32();
                tagsList[i].MetaOffset = tagsList[i].RawMetaOffset - map.index.secondaryMagic;
                tagsList[i].MetaSize = br.ReadInt32();
            }
            tagTypes.Sort();
            #endregion
            #region Read Filenames

            //Tag File Names
            long fileTableOffset = map.header.fileTableOffset;
            // Every file name takes at least its terminating byte
            if (fileTableOffset < 0 || (objectCount > 0 && objectCount > streamLength - fileTableOffset))
                throw new InvalidDataException("The tag file table lies outside the map file.");
            br.BaseStream.Position = map.header.fileTableOffset;
            for (int a = 0; a < map.index.objectCount; a++)
            {
                tagsList[a].PathOffset = (int)br.BaseStream.Position;
                tagsList[a].Path = "";
                char c;
                while ((c = br.ReadChar()) != 0x00) tagsList[a].Path += new string(c, 1);
                tagsList[a].PathLength = tagsList[a].Path.Length;
            }
            #endregion
        }

        /// <summary>
        /// This tries to find the tag with the given ID.
        /// </summary>
        /// <param name="ID">The ID of the tag</param>
        /// <returns>-1 or the index of the tag</returns>
        public int FindTagIndexByID(int ID)
        {
            for (int a = 0; a < tagsList.Length; a++)
                if (tagsList[a].Ident == ID) return a;
            return -1;
        }

        /// <summary>
        /// This tries to find the tag with the given type and path.
        /// </summary>
        /// <param name="type">The type of the tag</param>
        /// <param name="path">The path of the tag</param>
        /// <returns>-1 or the index of the tag</returns>
        public int FindTagIndexByTypeAndPath(string type, string path)
        {
            for (int a = 0; a < tagsList.Length; a++)
                if (tagsList[a].Type == type && tagsList[a].Path == path) return a;
            return -1;
        }

        /// <summary>
        /// Populates the treenodes as needed, if the tagType string is empty it will sort according to sortTagsBy.
        /// </summary>
        /// <param name="tagType">Type to populate, empty to populate all tags</param>
        /// <returns>All the tree nodes.</returns>
        public TreeNode[] LoadTagsIntoTreenodes(string tagType)
        {
            if (tagType == string.Empty)
            {
                switch (sortTagsBy)
                {
                    case SortTagsBy.TagType:
                        TreeNode[] treeNodes = new TreeNode[tagTypes.Count];
                        for (int i = 0; i < tagTypes.Count; i++)
                        {
                            treeNodes[i] = new TreeNode(tagTypes[i], 1, 1);
                            for (int b = 0; b < tagsList.Length; b++)
                                if (tagsList[b].Type == tagTypes[i])
                                    treeNodes[i].Nodes.Add("", tagsList[b].Path, 2, 2);
                        }
                        return treeNodes;
                    case SortTagsBy.FolderHierarchy:
                        List<TreeNode> nodes = new List<TreeNode>();
                        for (int a = 0; a < tagsList.Length; a++)
                        {
                            string[] splitHeirarchy = tagsList[a].Path.Split('\\');
                            if (splitHeirarchy.Length == 1)
                            {
                                nodes.Add(new TreeNode(splitHeirarchy[0] + "." + tagsList[a].Type, 2, 2));
                                continue;
                            }
                            TreeNode treeNode = null;
                            foreach (TreeNode tempNode in nodes)
                            {
                                if (tempNode.Text == splitHeirarchy[0])
                                {
                                    treeNode = tempNode;
                                    break;
                                }
                            }
                            if (treeNode == null)
                            {
                                treeNode = new TreeNode(splitHeirarchy[0], 1, 1);
                                nodes.Add(treeNode);
                            }
                            for (int b = 1; b < splitHeirarchy.Length - 1; b++)
                            {
                                bool found = false;
                                foreach (TreeNode tempNode in treeNode.Nodes)
                                {
                                    if (tempNode.Text == splitHeirarchy[b])
                                    {
                                        treeNode = tempNode;
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found) treeNode = treeNode.Nodes.Add("", splitHeirarchy[b], 1, 1);
                            }
                            treeNode.Nodes.Add("", splitHeirarchy[splitHeirarchy.Length - 1] + "." + tagsList[a].Type, 2, 2);
                        }
                        return nodes.ToArray();
                    default: return null;
                }
            }
            else
            {
                TreeNode[] treeNodes = new TreeNode[1];
                treeNodes[0] = new TreeNode(tagType);
                for (int i = 0; i < tagsList.Length; i++)
                    if (tagsList[i].Type == tagType)
                        treeNodes[0].Nodes.Add(tagsList[i].Path);
                return treeNodes;
            }
        }

        /// <summary>
        /// Returns an array of strings from the tag they requested. If the tag is an empty string it'll return all tags.
        /// </summary>
        /// <param name="type">Type of tag</param>
        /// <returns>An array of paths for specified tag type.</returns>
        public string[] LoadTagsFromTypeIntoStrings(string type)
        {
            if (type == string.Empty)
            {
                string[] tags = new string[tagsList.Length];
                for (int a = 0; a < tagsList.Length; a++)
                    tags[a] = tagsList[a].Path;
                return tags;
            }
            else
            {
                List<string> tagstringlist = new List<string>();
                for (int a = 0; a < tagsList.Length; a++)
                    if (tagsList[a].Type == type)
                        tagstringlist.Add(tagsList[a].Path);
                return tagstringlist.ToArray();
            }
        }
    }
}
