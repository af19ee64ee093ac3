/*
 * Holds one two-sided (left and right) row for data binding: identifiers, left and right names,
 * source and target text with their flags, position and odd/even state, selection, per-side edit
 * and display toggles, and a list of child rows. Apart from Items, every property setter stores
 * its value in a backing field and raises a change notification through the inherited
 * RaisePropertyChanged, so a bound view re-reads it. No setter validates input or compares against
 * the old value, so assigning the same value still notifies. IsCenter is the only value derived
 * from other properties.
 */
using Drarinia.Client.Common.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Service.LocalService
{
    public class MFModel : ModelBase
    {

        private Guid _id;

        /// <summary>
        /// 编号
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged("Id"); }
        }

        private string _info;

        public string Info
        {
            get { return _info; }
            set { _info = value; RaisePropertyChanged("Info"); }
        }

        private string _Code;

        public string Code
        {
            get { return _Code; }
            set { _Code = value; RaisePropertyChanged("Code"); }
        }




        private string _LeftName;

        public string LeftName
        {
            get { return _LeftName; }
            set { _LeftName = value; RaisePropertyChanged("LeftName"); }
        }

        private string _RightName;

        public string RightName
        {
            get { return _RightName; }
            set { _RightName = value; RaisePropertyChanged("RightName"); }
        }


        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// Row position. IsOdd is not derived from it, so whoever sets Index must also set IsOdd if
        /// the two are to agree.
        /// </summary>
        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; RaisePropertyChanged("Index"); }
        }

        private string _source;

        public string Source
        {
            get { return _source; }
            set { _source = value; RaisePropertyChanged("Source"); }
        }

        private string _target;

        public string Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
                RaisePropertyChanged("Target");
            }
        }

        private string _time;

        public string Time
        {
            get { return _time; }
            set { _time = value; RaisePropertyChanged("Time"); }
        }

        /// <summary>
        /// SourceFlag and TargetFlag are plain strings stored as given; nothing here links them to
        /// Source or Target.
        /// </summary>
        private string _sourceFlag;

        public string SourceFlag
        {
            get { return _sourceFlag; }
            set { _sourceFlag = value; RaisePropertyChanged("SourceFlag"); }
        }

        private string _targetFlag;

        public string TargetFlag
        {
            get { return _targetFlag; }
            set { _targetFlag = value; RaisePropertyChanged("TargetFlag"); }
        }

        private bool _isodd;

        /// <summary>
        /// 行Index单双
        /// </summary>
        public bool IsOdd
        {
            get
            {
                return _isodd;
            }
            set
            {
                _isodd = value;
                RaisePropertyChanged("IsOdd");
            }
        }

        private bool _IsChecked;

        /// <summary>
        /// 勾选
        /// </summary>
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { _IsChecked = value; RaisePropertyChanged("IsChecked"); }
        }
        private bool _LocationLine;
        /// <summary>
        /// 是否定位
        /// </summary>
        public bool LocationLine
        {
            get { return _LocationLine; }
            set { _LocationLine = value; RaisePropertyChanged("LocationLine"); }
        }

		/// <summary>
		/// A plain auto-property that starts null. Assigning a new list raises no change
		/// notification, so a bound view does not see the swap. Adding to or removing from the list
		/// does not notify either, because List&lt;T&gt; does not report collection changes.
		/// </summary>
		public List<MFModel> Items { get; set; }


        /// <summary>
        /// A second target text, stored independently of Target. Setting one never touches the
        /// other.
        /// </summary>
        private string _target2;
        public string Target2
        {
            get { return _target2; }
            set { _target2 = value; RaisePropertyChanged("Target2"); }
        }


        /// <summary>
        /// Unlike the other properties, the two modify flags raise their notification with an empty
        /// name rather than their own property name.
        /// </summary>
        private bool _IsLeftModify;

        public bool IsLeftModify
        {
            get { return _IsLeftModify; }
            set
            {
                _IsLeftModify = value;              
               RaisePropertyChanged("");
            }
        }

        private bool _IsRightModify;

        public bool IsRightModify
        {
            get { return _IsRightModify; }
            set
            {
                _IsRightModify = value;          
                RaisePropertyChanged("");
            }
        }




        private bool _IsLeftShowEdit;

        /// <summary>
        /// 是否显示编辑框
        /// </summary>
        public bool IsLeftShowEdit
        {
            get { return _IsLeftShowEdit; }
            set { _IsLeftShowEdit = value; RaisePropertyChanged("IsLeftShowEdit"); }
        }

        /// <summary>
        /// Both sides start with the display part visible (true) and the edit box hidden, since the
        /// ShowEdit fields default to false. The setters do not keep display and edit in step, so
        /// callers must change both to swap one for the other.
        /// </summary>
        private bool _IsLeftShowDisplay=true;

        public bool IsLeftShowDisplay
        {
            get { return _IsLeftShowDisplay; }
            set { _IsLeftShowDisplay = value; RaisePropertyChanged("IsLeftShowDisplay"); }
        }

        private bool _IsLeftCenter=false;

        public bool IsLeftCenter
        {
            get { return _IsLeftCenter; }
            // Also raises IsCenter because IsCenter's getter is computed from this flag. Without
            // that second notification, a binding on IsCenter would keep its stale value.
            set { _IsLeftCenter = value; RaisePropertyChanged("IsLeftCenter"); RaisePropertyChanged("IsCenter"); }
        }

        private bool _IsRightShowEdit;

        /// <summary>
        /// 是否显示编辑框
        /// </summary>
        public bool IsRightShowEdit
        {
            get { return _IsRightShowEdit; }
            set { _IsRightShowEdit = value; RaisePropertyChanged("IsRightShowEdit"); }
        }

        private bool _IsRightShowDisplay = true;

        public bool IsRightShowDisplay
        {
            get { return _IsRightShowDisplay; }
            set { _IsRightShowDisplay = value; RaisePropertyChanged("IsRightShowDisplay"); }
        }

        private bool _IsRightCenter = false;

        public bool IsRightCenter
        {
            get { return _IsRightCenter; }
            set { _IsRightCenter = value; RaisePropertyChanged("IsRightCenter"); RaisePropertyChanged("IsCenter"); }
        }

        private bool _IsCenter = false;
        public bool IsCenter
        {
            // Recomputed on every read as IsLeftCenter & IsRightCenter, overwriting the backing
            // field. For example, left true and right false reads false; only both true reads
            // true.
            get { return _IsCenter =IsLeftCenter & IsRightCenter; }
            // The stored value is replaced on the next read by the getter's recomputation. Setting
            // true while either side flag is false therefore still reads back false.
            set { _IsCenter = value; RaisePropertyChanged("IsCenter"); }
        }

        private object _Tag;

        /// <summary>
        /// 任意对象
        /// </summary>
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; RaisePropertyChanged("Tag");}
        }

        /// <summary>
        /// An integer count stored as given, with no range check, so negative values are accepted.
        /// </summary>
        private int _rangeCount;

        /// <summary>
        /// 存档范围次数
        /// </summary>
        public int RangeCount
        {
            get { return _rangeCount; }
            set { _rangeCount = value; RaisePropertyChanged("RangeCount"); }
        }

        

    }
}
