/*
 * Same text, nullable value and sort key as IntItem, but derived from ViewModelBase. Its setters
 * are plain auto-properties and raise no change notification themselves.
 */
namespace Drarinia.Client.Common.ViewModel
{
    public class KeyValueModel : ViewModelBase
    {
        public KeyValueModel()
        {

        }

        public KeyValueModel(string text, int value)
        {
            Text = text;
            Value = value;
        }

        public KeyValueModel(string text, int value, int sortId)
        {
            Text = text;
            Value = value;
            SortId = sortId;
        }

        public string Text { get; set; }

        public int? Value { get; set; }

        public int SortId { get; set; }
    }

}
