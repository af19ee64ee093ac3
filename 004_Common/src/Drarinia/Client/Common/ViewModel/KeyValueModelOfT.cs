namespace Drarinia.Client.Common.ViewModel
{
    /// <summary>
    /// A key and its value, for lists the user picks from.
    /// </summary>
    public class KeyValueModel<TKey, TValue> : ViewModelBase
    {
        public KeyValueModel(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }

        public TValue Value { get; set; }
    }
}
