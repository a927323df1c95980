/*
 * Pairs a display name with an integer parsed from text; BitmaskNode treats that integer as a bit
 * index.
 */
namespace Dark
{
    public class OptionNode : BaseNode
    {
        public int Value;

        public OptionNode(string Name, string Value)
        {
            this.Name = Name;
            this.Value = int.Parse(Value);
            NodeType = NodeType.Option;
        }
    }
}
