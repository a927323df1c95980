/*
 * Ways to order tags: by tag type or by folder hierarchy.
 */
namespace Menu_Menu_Menu
{
    public enum SortTagsBy {TagType,FolderHierarchy,}
}
