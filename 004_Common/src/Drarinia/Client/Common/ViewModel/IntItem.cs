/*
 * A display text paired with a nullable integer and a sort key, with no logic. The parameterless
 * constructor leaves Value null, Text null and SortId 0.
 */
namespace Drarinia.Client.Common.ViewModel
{
    public class IntItem
    {
        public IntItem()
        {

        }

        public IntItem(string text, int value)
        {
            Text = text;
            Value = value;
        }

        public IntItem(string text, int value, int sortId)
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
