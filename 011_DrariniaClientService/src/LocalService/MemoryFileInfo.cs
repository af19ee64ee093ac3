/*
 * Carries text shown for a memory page: titles, counts, keyword and page type. Each is held in a
 * backing field and raises a change notification through the inherited RaisePropertyChanged when
 * set.
 */
using Drarinia.Client.Common.ViewModel;
using System;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Service.LocalService
{
    public  class MemoryFileInfo: ViewModelBase
    {
        private string _remainWordsCount;

        /// <summary>
        /// Counts are kept as strings, so the caller formats them before assigning. Nothing here
        /// parses or checks them as numbers.
        /// </summary>
        public string  RemainWordsCount
        {
            get { return _remainWordsCount; }
            set { _remainWordsCount = value;RaisePropertyChanged("RemainWordsCount"); }
        }


        private string _topTitle;

        public string  TopTitle
        {
            get { return _topTitle; }
            set { _topTitle = value;RaisePropertyChanged("TopTitle"); }
        }

        private string _SecondTitle;

        public string SecondTitle
        {
            get { return _SecondTitle; }
            set { _SecondTitle = value;RaisePropertyChanged("SecondTitle"); }
        }

        
        private string _currentListCount;

        public string  CurrentListCount
        {
            get { return _currentListCount; }
            set { _currentListCount = value;RaisePropertyChanged("CurrentListCount"); }
        }

        private string _keyword;

        public string  KeyWord
        {
            get { return _keyword; }
            set { _keyword = value;RaisePropertyChanged("KeyWord"); }
        }

        /// <summary>
        /// Starts as "Memory" until a caller assigns another page type.
        /// </summary>
        private string _pageType = "Memory";

        public string PageType
        {
            get { return _pageType; }
            set { _pageType = value; RaisePropertyChanged("PageType"); }
        }

    }
}
