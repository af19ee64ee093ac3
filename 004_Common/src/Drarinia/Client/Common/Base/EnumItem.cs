/*
 * Pairs a value with a display name; the parameterless constructor leaves both at their defaults.
 */
namespace Drarinia.Client.Common.Base
{
    public class EnumItem<TValue>
    {
        public EnumItem() { }
        public EnumItem(TValue value, string name)
        {
            Value = value;
            Name = name;
        }
        public TValue Value { get; private set; }
        public string Name { get; private set; }
    }
}
