/*
 * Plain holders that pair a display text with a nullable integer value and a sort key. The
 * constructors only accept a non-null int, so Value is null only after the parameterless
 * constructor or an explicit set, and SortId stays 0 unless the three-argument constructor or its
 * setter fills it.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Core.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;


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
        public string Text
        {
            get;
            set;
        }

        public int? Value
        {
            get;
            set;
        }

        public int SortId
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Has the same shape as IntItem but derives from ViewModelBase; its auto-properties raise no
    /// change notification of their own.
    /// </summary>
    public class KeyValueModel:ViewModelBase
    {
        public KeyValueModel()
        {
            
        }

        public KeyValueModel(string text, int value)
        {
            Text = text;
            Value = value;
        }
        
        public KeyValueModel(string text, int value,int sortId)
        {
            Text = text;
            Value = value;
            SortId = sortId;
        }
        public string Text
        {
            get;
            set;
        }

        public int? Value
        {
            get;
            set;
        }

        public int SortId
        {
            get;
            set;
        }
    }
}
