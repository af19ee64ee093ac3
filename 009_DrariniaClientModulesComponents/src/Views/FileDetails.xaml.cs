/*
 * Drives a view of file items: a grid whose rows show each item's target text in RichTextBoxes,
 * with find-and-replace highlighting across those boxes and a throttled export button. On Loaded
 * it takes the MemoriesAndFilesViewModel from the file element's DataContext and registers message
 * handlers (find next, replace, replace all, clear, scroll) against a new ViewModelBase. Target
 * boxes add themselves to VRiches as they load. QueryNext picks the next item whose Target
 * contains CacheService.Current.FindText, scrolls to it with ToFileItemsLine, and
 * UpdateKeySelection paints every visible match purple and the current one red. The search
 * position is kept in shared fields that QueryNext and VQuery read and update together, and the
 * grid's vertical offset is used as a zero-based item position throughout.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.Modules.Components.ViewModels;
using Drarinia.Client.Modules.Components.Views;
using Drarinia.Client.Service;
using Drarinia.Client.Service.LocalService;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.ClientService.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// Interaction logic for FileDetails.xaml
    /// </summary>
    public partial class FileDetails : UserControl
    {
        public FileDetails()
        {
            InitializeComponent();
            // Set-up waits for Loaded because file.DataContext and the named template parts are
            // read there, and Unloaded undoes what Loaded subscribed.
            this.Loaded += FileDetails_Loaded;
            this.Unloaded += FileDetails_Unloaded;
        }

        private void FileDetails_Unloaded(object sender, RoutedEventArgs e)
        {
            // The ?. guards cover an Unloaded that comes before the grid or Loaded has created
            // these subscriptions.
            scrollChanged?.Dispose();
            exportBtnClicked?.Dispose();
            // MessageViewModel is the owner passed to every MessageReceive call in Loaded, so its
            // UnLoadedAction is tied to this control leaving the tree.
            MessageViewModel.UnLoadedAction();
        }

        /// <summary>
        /// Holds the Rx subscription to the grid's ScrollChanged events, created in
        /// filedatagrid_Loaded.
        /// </summary>
        private IDisposable scrollChanged;
        /// <summary>
        /// Holds the throttled export-button subscription created in Loaded.
        /// </summary>
        private IDisposable exportBtnClicked;
        /// <summary>
        /// Found by the name "SC" in the grid's template; it stays null until filedatagrid_Loaded
        /// has run.
        /// </summary>
        private ScrollViewer ScrollViewerFile;

        /// <summary>
        /// Set by an as-cast, so it is null if the DataContext is of another type; later members
        /// use it without a null check.
        /// </summary>
        private MemoriesAndFilesViewModel ViewModel { get; set; }
        private ViewModelBase MessageViewModel { get; set; }
        private void FileDetails_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel = file.DataContext as MemoriesAndFilesViewModel;
            MessageViewModel = new ViewModelBase();
            // The payload is parsed as an int through ToString, so a non-numeric payload throws
            // FormatException inside the handler.
            MessageReceiver.MessageReceive(MessageViewModel, "ToFileLine", obj =>
            {
                ToFileItemsLine(int.Parse(obj.ToString()));
            });
            // After an item is committed, the highlights are dropped, the row switches from edit
            // to display, and QueryNext(true) forces a fresh search before scrolling back to the
            // committed item; for an item with Index 5 this calls ToFileItemsLine(4).
            MessageReceiver.MessageReceive(MessageViewModel, "CommitSaveFileItem", (Arg) =>
            {

                var model = Arg as MFModel;
                CurrentTextRange?.ClearAllProperties();
                VTTextRanges?.ForEach(t => t.ClearAllProperties());
                model.IsRightShowEdit = false;
                model.IsRightShowDisplay = true;
                QueryNext(true);

                ToFileItemsLine(model.Index - 1);

            });
            // The search term is copied to txt before ClearReplace(true) blanks FindText, then
            // restored, so QueryNext searches again with the position fields ClearReplace has
            // reset.
            MessageReceiver.MessageReceive(MessageViewModel, "ScrollToTop", (Arg) =>
            {
                ToFileItemsLine(0);
                if (string.IsNullOrEmpty(CacheService.Current.FindText))
                    return;
                string txt = CacheService.Current.FindText.Clone().ToString();


                ClearReplace();
                CacheService.Current.FindText = txt;
                QueryNext();
            });


            // With no current match, either nothing in the list contains the term (info message)
            // or QueryNext selects a match and the same message is sent again so the replace acts
            // on that match.
            MessageReceiver.MessageReceive(MessageViewModel, "ReplaceVirtual", async Arg =>
            {

                if (CurrentTextRange == null)
                {

                    if (!CheckRangeExist())

                    {
                        MessageBase.Info(LanguageManager.Lang.StringMsg_NoMatch);
                        return;
                    }
                    else
                    {
                        QueryNext();
                        MessageBase.Notify("ReplaceVirtual");

                        return;
                    }

                }
                // isreplace makes the next QueryNext skip its step to the next match in the same
                // box, because the replaced match is no longer in that box's match list.
                isreplace = true;
                var rich = currentRich;
                var trange = CurrentTextRange;
                var item = rich.DataContext as MFModel;


                // A null ReplaceText becomes empty, so the match is deleted; setting Text edits
                // the FlowDocument in place.
                trange.Text = (CacheService.Current.ReplaceText == null ? "" : CacheService.Current.ReplaceText);
                // TextRange.Text over a whole FlowDocument ends with a paragraph break, so
                // trimming '\n' and then '\r' turns "abc\r\n" into "abc" before it is saved.
                string targetText = new TextRange(rich.Document.ContentStart, rich.Document.ContentEnd).Text.TrimEnd('\n').TrimEnd('\r');

                UpdateFileItem saveItem = new UpdateFileItem()
                {
                    Id = item.Id,
                    TgtContent = targetText
                };
                // The save is awaited so the box is rebuilt and the model updated only after
                // SaveFileItemAction has completed.
                await ViewModel.SaveFileItemAction(new List<UpdateFileItem>() { saveItem });
                // The box gets a new single-run document from the saved text, so the old highlight
                // formatting and the old TextRanges no longer apply to it.
                rich.Document.Blocks.Clear();
                SetRich(targetText, rich);
                trange.ClearAllProperties();
                (rich.DataContext as MFModel).Target = targetText;

                // SameIndex steps back one but not below zero; at zero IsFirst lets VQuery wrap to
                // the box's first match if the index runs past the end.
                if (SameIndex >= 1)
                    SameIndex--;
                if (SameIndex == 0)
                    IsFirst = true;
                QueryNext();
            });

            MessageReceiver.MessageReceive(MessageViewModel, "ReplaceAllVirtual", async Arg =>
            {

                // Both texts must be non-empty, so unlike the single replace, replace-all never
                // deletes matches.
                if (string.IsNullOrEmpty(CacheService.Current.FindText) || string.IsNullOrEmpty(CacheService.Current.ReplaceText))
                    return;
                // string.Replace changes every occurrence in a Target, for example "a-b-a" with
                // find "a" and replace "x" becomes "x-b-x", and only items containing the term are
                // sent to be saved.
                List<UpdateFileItem> saveItems = ViewModel.MainListsFile.ToList().
                    FindAll(item => item.Target.Contains(CacheService.Current.FindText)).
                    Select(it => new UpdateFileItem() { Id = it.Id, TgtContent = it.Target.Replace(CacheService.Current.FindText, CacheService.Current.ReplaceText) }).ToList();
                await ViewModel.SaveFileItemAction(saveItems);
                CurrentTextRange?.ClearAllProperties();
                VTTextRanges?.ForEach(t => t.ClearAllProperties());
                ViewModel.MainListsFile.ToList().ForEach(IT =>
                {
                    IT.Target = IT.Target.Replace(CacheService.Current.FindText, CacheService.Current.ReplaceText);
                });

                // After the models are updated, each loaded target box is rebuilt from its model's
                // new Target.
                VRiches.ForEach(rich =>
                {
                    rich.Document.Blocks.Clear();
                    SetRich((rich.DataContext as MFModel).Target, rich);
                });
                MessageBase.Info(LanguageManager.Lang.StringMsg_ReplaceAllSuccessed);
            });


            // Shows the no-match message when no item contains the term; otherwise it moves to the
            // next match.
            MessageReceiver.MessageReceive(MessageViewModel, "NextFindVirtual", Arg =>
            {
                if (!CheckRangeExist())

                {
                    MessageBase.Info(LanguageManager.Lang.StringMsg_NoMatch);
                }
                else
                    QueryNext();
            });

            // Blanks FindText, so the following QueryNext finds no range and only repaints the
            // boxes.
            MessageReceiver.MessageReceive(MessageViewModel, "ClearReplace", Arg =>
            {
                CurrentTextRange = null;
                ClearReplace();
                QueryNext();
            });
            // Keeps FindText but resets the search position, so QueryNext starts over with the
            // same term.
            MessageReceiver.MessageReceive(MessageViewModel, "Clear2Replace", Arg =>
            {
                ClearReplace(false);
                QueryNext();


            });
            // Each click is mapped to IsPressed and throttled for 0.2 s, so quick repeated clicks
            // give one export; Throttle emits on a timer thread, so ObserveOn returns to the UI
            // context captured during Loaded.
            exportBtnClicked = Observable.FromEventPattern<RoutedEventArgs>(exportFIBtn, "Click").Select(evt =>
            {
                return exportFIBtn.IsPressed;
            }).Throttle(TimeSpan.FromSeconds(0.2))
            .ObserveOn(SynchronizationContext.Current)
            .Subscribe(t =>
            {
                ExportSingleFile(CacheService.Current.FileLib.ID);
            });

        }



        /// <summary>
        /// CanExportFileItmes works as a gate: it is cleared before the command runs, so further
        /// calls return early until it is set true again.
        /// </summary>
        public void ExportSingleFile(object id)
        {
            if (!ViewModel.CanExportFileItmes)
                return;
            ViewModel.CanExportFileItmes = false;
            ViewModel.ExportFileItemsCommand.Execute(id);

        }

        #region 虚化查找替换
        /// <summary>
        /// Returns true only when FindText is non-empty and some item's Target contains it; when it
        /// returns false it also clears and forgets every highlight range.
        /// </summary>
        private bool CheckRangeExist()
        {
            if (string.IsNullOrEmpty(CacheService.Current.FindText) || !ViewModel.MainListsFile.Skip(0).Any(T => T.Target.Contains(CacheService.Current.FindText)))

            {
                VTTextRanges.ForEach(t => t.ClearAllProperties());
                VTTextRanges.Clear();
                if (CacheService.Current.FindText == null)
                    return false;
                if (!ViewModel.MainListsFile.Skip(0).Any(T => T.Target.Contains(CacheService.Current.FindText)) && !string.IsNullOrEmpty(CacheService.Current.FindText))
                {
                    return false;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Resets the search position, blanks FindText unless clearText is false, and rebuilds each
        /// loaded target box from its model's Target, which removes all highlight formatting.
        /// </summary>
        private void ClearReplace(bool clearText = true)
        {
            IsSameRich = false;
            SameIndex = 0;
            VLastSearchIndex = 0;
            if (clearText)
            {
                CacheService.Current.FindText = "";
            }
            VRiches.ForEach(rich =>
            {
                rich.Document.Blocks.Clear();
                if (rich.DataContext is MFModel)
                {
                    SetRich((rich.DataContext as MFModel).Target, rich);

                }
            });
        }

        /// <summary>
        /// The text goes into one Run in one Paragraph, because VFindWordFromPosition searches run
        /// by run and cannot find a match split across runs; a null rich falls back to currentRich.
        /// </summary>
        private void SetRich(string targetText, RichTextBox rich = null)
        {
            var t = targetText;
            FlowDocument flow = new FlowDocument();
            Paragraph para = new Paragraph();
            Run run = new Run(t);
            para.Inlines.Add(run);
            flow.Blocks.Add(para);
            if (rich == null)
            {
                currentRich.Document = flow;
                return;
            }
            rich.Document = flow;
        }
        /// <summary>
        /// One-based Index of the item holding the current match; because it is one-based,
        /// Skip(VLastSearchIndex) starts at the item after it.
        /// </summary>
        private int VLastSearchIndex = 0;
        /// <summary>
        /// Term of the previous search; when FindText differs from it, QueryNext starts a fresh
        /// search.
        /// </summary>
        private string VSearchText = "";
        private bool isreplace = false;
        /// <summary>
        /// Lets VQuery wrap SameIndex to zero instead of pinning it to the last match.
        /// </summary>
        private bool IsFirst = false;
        /// <summary>
        /// True while the current box still has matches after the current one, so QueryNext stays
        /// in that box.
        /// </summary>
        private bool IsSameRich = false;
        /// <summary>
        /// Position of the current match within its box's list of matches.
        /// </summary>
        private int SameIndex = 0;
        /// <summary>
        /// Set when the current match is the last one in the last matching item, so QueryNext wraps
        /// to the first matching item.
        /// </summary>
        private bool IsLast = false;
        /// <summary>
        /// Set when the current match is the last of several in one box, so QueryNext resets
        /// SameIndex before moving on.
        /// </summary>
        private bool IsRealSameRich = false;
        /// <summary>
        /// Set with IsSameRich; QueryNext consumes it to step SameIndex forward once and search
        /// again.
        /// </summary>
        private bool IsCenterSameRich = false;
        private void QueryNext(bool ischange = false)
        {


            if (!CheckRangeExist())

            {
                ClearReplace(false);
                return;
            }

            int VLocateIndex = 0;
            bool SelectedRange;
            // The same term without ischange continues from the stored position; a new term or a
            // forced change takes the fresh-search branch.
            if (CacheService.Current.FindText == VSearchText && !ischange)
            {

                if (!IsSameRich)
                {
                    // The last match of a multi-match box was shown: SameIndex is reset and the
                    // search runs again, which then takes the IsLast wrap or moves to the
                    // following items.
                    if (IsRealSameRich)
                    {
                        IsRealSameRich = false;
                        SameIndex = 0;
                        QueryNext();
                        return;
                    }

                    else if (IsLast)
                    {
                        // Wraps to the first matching item of the list.
                        IsRealSameRich = false;
                        SameIndex = 0;
                        SelectedRange = ViewModel.MainListsFile.Skip(0).Any(T => T.Target.Contains(CacheService.Current.FindText));
                        if (SelectedRange)
                            VLocateIndex = ViewModel.MainListsFile.Skip(0).FirstOrDefault(T => T.Target.Contains(CacheService.Current.FindText)).Index;
                        IsLast = false;
                    }
                    else
                    {
                        // Searches from the item after the current one: with VLastSearchIndex 3,
                        // Skip(3) starts at the item with Index 4.
                        SelectedRange = ViewModel.MainListsFile.Skip(VLastSearchIndex).Any(T => T.Target.Contains(CacheService.Current.FindText));

                        if (SelectedRange)
                            VLocateIndex = ViewModel.MainListsFile.Skip(VLastSearchIndex).FirstOrDefault(T => T.Target.Contains(CacheService.Current.FindText)).Index;
                    }
                }
                else
                {
                    // Advances to the next match in the same box and runs again; on that pass
                    // IsCenterSameRich is false, so the current item is located again.
                    if (IsCenterSameRich && !isreplace)
                    {
                        IsCenterSameRich = false;
                        SameIndex += 1;
                        QueryNext();
                        return;
                    }

                    else
                    {
                        // At the end of the list, with matches showing and IsLast set, the search
                        // wraps to the first matching item.
                        if ((VLastSearchIndex == ViewModel.MainListsFile.Count) && VTTextRanges.Count != 0 && IsLast)
                        {
                            SelectedRange = ViewModel.MainListsFile.ToList().Skip(0).Any(T => T.Target.Contains(CacheService.Current.FindText));
                            if (SelectedRange)
                                VLocateIndex = ViewModel.MainListsFile.Skip(0).FirstOrDefault(T => T.Target.Contains(CacheService.Current.FindText)).Index;
                            IsLast = false;
                        }
                        else
                        {

                            // Skip(VLastSearchIndex - 1) includes the current item itself, so the
                            // same box is chosen again and VQuery selects vranges[SameIndex].
                            SelectedRange = ViewModel.MainListsFile.Skip(VLastSearchIndex - 1).Any(T => T.Target.Contains(CacheService.Current.FindText));
                            if (SelectedRange)
                                VLocateIndex = ViewModel.MainListsFile.Skip(VLastSearchIndex - 1).FirstOrDefault(T => T.Target.Contains(CacheService.Current.FindText)).Index;
                        }
                    }

                }
            }
            else
            {
                // A fresh search clears the position state and takes its start from the floored
                // vertical offset used as a skip count, so an offset of 12.6 starts at the item
                // with Index 13.
                IsSameRich = false;
                SameIndex = 0;
                VLastSearchIndex = 0;
                ScrollViewerFile?.ScrollToTop();
                VLastSearchIndex = int.Parse(Math.Floor(double.Parse(ScrollViewerFile.VerticalOffset.ToString())).ToString());
                var file = ViewModel.MainListsFile.Skip(VLastSearchIndex).FirstOrDefault(T => T.Target.Contains(CacheService.Current.FindText));
                SelectedRange = file != null;
                if (SelectedRange)
                {

                    VLocateIndex = file.Index;

                }
                else
                {
                    // If nothing matches below the start position, the search falls back to the
                    // top of the list.
                    VLastSearchIndex = 0;
                    file = ViewModel.MainListsFile.Skip(VLastSearchIndex).FirstOrDefault(T => T.Target.Contains(CacheService.Current.FindText));
                    SelectedRange = file != null;
                    if (SelectedRange)
                    {
                        VLocateIndex = file.Index;

                    }
                }
            }
            // On success the item is scrolled to the top (offset Index - 1), the term and position
            // are stored, and the highlights are redrawn.
            if (SelectedRange)

            {
                ToFileItemsLine(VLocateIndex - 1);
                VSearchText = CacheService.Current.FindText;
                VLastSearchIndex = VLocateIndex;
                UpdateKeySelection();
                isreplace = false;
            }
            else
            {
                // With no match, the highlights are cleared but the term is still stored, so the
                // next call is treated as a continuation.
                VTTextRanges.ForEach(t => t.ClearAllProperties());
                VTTextRanges.Clear();
                VSearchText = CacheService.Current.FindText;
            }
        }


        /// <summary>
        /// Clears all earlier highlights, then searches every loaded target box and paints each
        /// match, recording it in VTTextRanges and, in VRanges, the box it came from; the parameter
        /// is not read.
        /// </summary>
        private List<TextRange> VQueryExcept(RichTextBox txtContent)
        {
            VTTextRanges.ForEach(t => t.ClearAllProperties());
            VTTextRanges.Clear();
            VRanges.Clear();

            for (int i = 0; i < VRiches.Count; i++)
            {
                var vranges = VFindWordFromPosition(VRiches[i], CacheService.Current.FindText);
                VTTextRanges.AddRange(vranges);
                vranges.ForEach(T => VRanges.Add(T, VRiches[i]));
                foreach (var trange in vranges)
                {
                    trange.ClearAllProperties();
                    SetKeyRange(trange);
                }

            }

            return VTTextRanges;
        }
        /// <summary>
        /// Style for a match that is not the current one; it differs from SetSelectionRange only in
        /// the background colour.
        /// </summary>
        private static void SetKeyRange(TextRange range)
        {
            range.ClearAllProperties();
            range.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.White));

            range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
            range.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Purple));
        }

        /// <summary>
        /// Repaints all matches, then makes the loaded box whose model Index equals
        /// VLastSearchIndex the current one; if no loaded box has that Index,
        /// TargetRichTextBox_Loaded selects it when it loads.
        /// </summary>
        private void UpdateKeySelection(bool fromScroll = false)
        {
            VQueryExcept(null);

            if (VRiches.Count != 0)
            {
                var rich = VRiches.FirstOrDefault(t => FirstIndexText(t));
                if (rich != null)
                {
                    VQuery(rich);
                }
                else
                {

                }


            }
            // The grid's row selection is cleared after each search step.
            filedatagrid.SelectedItem = null;

        }

        /// <summary>
        /// Collects every non-overlapping occurrence of word in each text run of the box; a null
        /// box or an empty word gives an empty list.
        /// </summary>
        private List<TextRange> VFindWordFromPosition(RichTextBox box, string word)
        {
            // TextPointer注释： TextPointer是指文本指针，在富文本中主要用于指向文档中的某一元素，

            List<TextRange> ListRange = new List<TextRange>();
            if (box == null)
            {
                return ListRange;
            }

            for (TextPointer start = box.Document.ContentStart; start != null; start = start.GetNextContextPosition(LogicalDirection.Forward))
            {

                if (string.IsNullOrEmpty(word)) break;
                if (start.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    //start.GetTextInRun是为了获取当前的文本，
                    //LogicalDirection.Forward 是为了获取文本的下一个方向       
                    var pattern = start.GetTextInRun(LogicalDirection.Forward);
                    // Example: in the run "abab" with word "ab", the first match is at offset 0
                    // and sum becomes 2; the rest of the pattern is "ab", so the second match is
                    // placed at 0 + 2 = 2 and sum becomes 4.
                    int indexInRun = pattern.IndexOf(word);
                    int sum = 0;
                    while (indexInRun >= 0)
                    {

                        //如果indexInRun >= 0 则表是找到了
                        //下面是对TextPointer进行重定位的过程                         
                        TextPointer ptStart = start.GetPositionAtOffset(indexInRun + sum);
                        TextPointer ptEnd = ptStart.GetPositionAtOffset(word.Length);
                        //使用TextRange锁定要查找的文本，并返回给一个List<TextRange>集合。
                        TextRange textRange = new TextRange(ptStart, ptEnd);
                        ListRange.Add(textRange); sum += indexInRun + word.Length;
                        pattern = pattern.Substring(indexInRun + word.Length);
                        indexInRun = pattern.IndexOf(word);
                    }
                }

            }
            return ListRange;
        }


        /// <summary>
        /// The local list hides the field of the same name, so the field keeps the matches from
        /// every box gathered by VQueryExcept.
        /// </summary>
        private List<TextRange> VQuery(RichTextBox txtContent)
        {
            List<TextRange> VTTextRanges = new List<TextRange>();
            var vranges = VFindWordFromPosition(txtContent, CacheService.Current.FindText);
            VTTextRanges.AddRange(vranges);
            currentRanges4Rich = vranges;
            // Replaces any earlier entry for this box with its new match list.
            if (VRichDicRanges.Keys.Contains(txtContent))
            {
                VRichDicRanges.Remove(txtContent);
            }
            VRichDicRanges.Add(txtContent, vranges);
            currentRich = txtContent;
            if (txtContent.DataContext is MFModel)
            {
                var rich = txtContent.DataContext as MFModel;
                rich.RangeCount = vranges.Count;
            }
            // Picks the current match: vranges[0] for a single match, or vranges[SameIndex] for
            // several, and updates the flags that QueryNext reads.
            if (vranges.Count != 0)
            {

                TextRange CRange = vranges[0];
                if (vranges.Count == 1)
                {
                    IsSameRich = false;

                    if (txtContent.DataContext is MFModel)
                    {
                        var rich = txtContent.DataContext as MFModel;
                        // Index values are compared as strings, which matches int equality; when
                        // this item is the last item containing the term, IsLast is set.
                        if (rich.Index.ToString() == ViewModel.MainListsFile.LastOrDefault(T => T.Target.Contains(CacheService.Current.FindText)).Index.ToString())
                        {

                            IsLast = true;
                        }
                    }
                }
                else if (vranges.Count > 1)
                {

                    // A SameIndex at or past the last position wraps to 0 when IsFirst is set and
                    // is pinned to the last match otherwise; with 3 matches and SameIndex 5 it
                    // becomes 2.
                    if (SameIndex >= vranges.Count - 1)
                    {
                        if (IsFirst)
                        {
                            SameIndex = 0;
                        }
                        else
                        {
                            SameIndex = vranges.Count - 1;
                        }
                    }
                    CRange = vranges[SameIndex];
                    IsFirst = false;
                    // Example with 3 matches: SameIndex 0 or 1 keeps the search inside this box,
                    // and SameIndex 2 sets IsRealSameRich so the next step leaves it.
                    if (SameIndex != vranges.Count - 1)
                    {
                        IsSameRich = true;
                        IsCenterSameRich = true;

                        if (txtContent.DataContext is MFModel)
                        {
                            var rich = txtContent.DataContext as MFModel;
                            IsLast = false;
                        }
                    }
                    else if (SameIndex == vranges.Count - 1)
                    {
                        // The last match of the box is current, so the next step moves on and
                        // wraps if this is the last matching item.
                        if (txtContent.DataContext is MFModel)
                        {
                            IsSameRich = false;
                            IsRealSameRich = true;
                            var rich = txtContent.DataContext as MFModel;
                            if (rich.Index.ToString() == ViewModel.MainListsFile.LastOrDefault(T => T.Target.Contains(CacheService.Current.FindText)).Index.ToString())
                            {

                                IsLast = true;
                            }
                        }
                    }
                }
                SetSelectionRange(CRange);
                CurrentTextRange = CRange;
            }

            return VTTextRanges;
        }



        /// <summary>
        /// Style for the current match: the same as SetKeyRange, but with a red background.
        /// </summary>
        private static void SetSelectionRange(TextRange range)
        {
            range.ClearAllProperties();
            range.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.White));

            range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
            range.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Red));
        }
        #endregion


        /// <summary>
        /// True when the box's model Index equals VLastSearchIndex; a box whose DataContext is not
        /// an MFModel gives false.
        /// </summary>
        private bool FirstIndexText(RichTextBox t)
        {
            if ((t.DataContext as MFModel) == null)
                return false;
            return (t.DataContext as MFModel).Index.ToString().Equals((VLastSearchIndex).ToString());
        }
        /// <summary>
        /// Hooks a source text box so that showing it loads the model's Source; the handler is
        /// removed on Unloaded.
        /// </summary>
        private void MSTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            tb.IsVisibleChanged += MemoryAndFile_IsVisibleChanged;
            Button b = tb.Tag as Button;
            tb.Unloaded += (s, ee) =>
            {
                tb.IsVisibleChanged -= MemoryAndFile_IsVisibleChanged;
            };
        }
        /// <summary>
        /// Does the same for the target text box, loading the model's Target.
        /// </summary>
        private void MTTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            tb.IsVisibleChanged += MemoryAndFile_IsVisibleChanged2;
            Button b = tb.Tag as Button;
            tb.Unloaded += (s, ee) =>
            {
                tb.IsVisibleChanged -= MemoryAndFile_IsVisibleChanged2;
            };
        }
        /// <summary>
        /// When the box becomes visible, after a short delay from PrismAsyncHelper.DelayAction, it
        /// is filled from the model, focused, and the caret is put at the end.
        /// </summary>
        private void MemoryAndFile_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                PrismAsyncHelper.DelayAction(() =>
                {
                    (sender as TextBox).Text = ((sender as TextBox).DataContext as MFModel).Source;
                    (sender as TextBox).Focus();
                    (sender as TextBox).SelectionStart = (sender as TextBox).Text.Length;
                }, 0.1);
            }
        }
        private void MemoryAndFile_IsVisibleChanged2(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                PrismAsyncHelper.DelayAction(() =>
                {
                    (sender as TextBox).Text = ((sender as TextBox).DataContext as MFModel).Target;
                    (sender as TextBox).Focus();
                    (sender as TextBox).SelectionStart = (sender as TextBox).Text.Length;
                }, 0.1);
            }
        }
        /// <summary>
        /// Keeps Riches and RichDic in step with the boxes that are loaded; Dictionary.Add throws
        /// if this box is already a key.
        /// </summary>
        private void RichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            RichTextBox txtContent = sender as RichTextBox;
            txtContent.Unloaded += (sene, rrr) =>
            {


                Riches.Remove(txtContent);
                RichDic.Remove(txtContent);
            };
            RichDic.Add(txtContent, txtContent.DataContext as MFModel);
            Riches.Add(txtContent);
        }

        /// <summary>
        /// Registers a target box in VRiches without duplicates, paints its matches, and selects it
        /// through VQuery if it holds the current search position.
        /// </summary>
        private void TargetRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            RichTextBox txtContent = sender as RichTextBox;

            txtContent.IsVisibleChanged += TxtContent_IsVisibleChanged;
            txtContent.Unloaded += (sene, rrr) =>
            {
                VRiches.Remove(txtContent);
                txtContent.Loaded -= RichTextBox_Loaded;
                txtContent.IsVisibleChanged -= TxtContent_IsVisibleChanged;
            };
            if (VRiches.Contains(txtContent))
                VRiches.Remove(txtContent);
            VRiches.Add(txtContent);
            if (txtContent.DataContext is MFModel)
            {
                var txranges = VFindWordFromPosition(txtContent, CacheService.Current.FindText);
                txranges.ForEach(range => SetKeyRange(range));
                // This lets a match be selected when its row loads after QueryNext has already set
                // VLastSearchIndex.
                if ((txtContent.DataContext as MFModel).Index == VLastSearchIndex)
                {
                    ToFileItemsLine(VLastSearchIndex - 1);
                    VQuery(txtContent);
                }
                else
                {

                }
            }
        }

        /// <summary>
        /// When the box is hidden, it searches the box again and clears the formatting of each
        /// match.
        /// </summary>
        private void TxtContent_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var rich = sender as RichTextBox;
            if (!(bool)e.NewValue)
            {
                var ranges = VFindWordFromPosition((sender as RichTextBox), CacheService.Current.FindText);
                ranges.ForEach(range => range.ClearAllProperties());
            }
            else
            {
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            iscommit = true;
        }



        private bool iscommit = false;

        /// <summary>
        /// Matches gathered by Query over Riches, the set that SetSelection steps through.
        /// </summary>
        List<TextRange> textRanges = new List<TextRange>();
        /// <summary>
        /// Match that ReplaceVirtual acts on; null means nothing is selected.
        /// </summary>
        private TextRange CurrentTextRange = null;
        private List<TextRange> currentRanges4Rich = new List<TextRange>();
        /// <summary>
        /// Box holding the current match, set by VQuery and used by ReplaceVirtual and SetRich.
        /// </summary>
        private RichTextBox currentRich = null;
        /// <summary>
        /// Every match across the loaded target boxes, filled by VQueryExcept.
        /// </summary>
        private List<TextRange> VTTextRanges = new List<TextRange>();
        private Dictionary<RichTextBox, MFModel> VRichDic = new Dictionary<RichTextBox, MFModel>();
        /// <summary>
        /// Last match list found by VQuery for each box.
        /// </summary>
        private Dictionary<RichTextBox, List<TextRange>> VRichDicRanges = new Dictionary<RichTextBox, List<TextRange>>();

        /// <summary>
        /// Target boxes that are loaded now; added in TargetRichTextBox_Loaded and removed on
        /// Unloaded.
        /// </summary>
        private List<RichTextBox> VRiches = new List<RichTextBox>();

        private Dictionary<TextRange, RichTextBox> VRanges = new Dictionary<TextRange, RichTextBox>();

        private List<RichTextBox> Riches = new List<RichTextBox>();

        private Dictionary<RichTextBox, MFModel> RichDic = new Dictionary<RichTextBox, MFModel>();

        /// <summary>
        /// Clears the old highlights, sorts Riches by model Index, and paints red on powder blue
        /// every match found; IsZero resets the SetSelection cursor.
        /// </summary>
        private void Query(bool IsZero = true)
        {
            textRanges.ForEach(t => t.ClearAllProperties());
            textRanges.Clear();
            TangeDic.Clear();
            I = IsZero ? 0 : I;
            if (Riches.Count != 0)
            {
                Riches = new List<RichTextBox>(Riches.OrderBy(t => (t.DataContext as MFModel).Index));
            }


            for (int i = 0; i < Riches.Count; i++)
            {
                var ranges = FindWordFromPosition(Riches[i], CacheService.Current.FindText);
                textRanges.AddRange(ranges);
                // The loop covers all of textRanges, so matches from earlier boxes are painted
                // again on each pass.
                foreach (var range in textRanges)
                {

                    range.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Red));
                    range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
                    range.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.PowderBlue));
                }

            }
        }
        int I = 0;
        private void SetSelection()
        {
            // Wraps the cursor, so with 3 ranges a call with I = 3 starts again at 0.
            if (I == textRanges.Count)
            {
                I = 0;
            }
            if (textRanges.Count == 0)
            {
                return;
            }
            textRanges.ToList().ForEach(new Action<TextRange>(T =>
            {
                BrushConverter bc = new BrushConverter();
                BrushConverter bc2 = new BrushConverter();
                Brush b = (Brush)bc2.ConvertFromString("#353535");
                T.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Transparent));
                T.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Red));
            }));
            // The line command runs only when TangeDic knows which box owns the range.
            if (TangeDic.Keys.Any(new Func<TextRange, bool>(T => (object)T == (object)textRanges[I])))
            {
                ViewModel.ToLineCommand.Execute((TangeDic[textRanges[I]].DataContext as MFModel).Index);
            }
            if (I > textRanges.Count - 1)
            {
                I = 0;
                TangeDic[textRanges[I]].Selection.Select(textRanges[I].Start, textRanges[I].End);
                CurrentTextRange = textRanges[I];
                textRanges[I].ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Orange));
                textRanges[I].ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Blue));
            }
            else
            {

                TangeDic[textRanges[I]].Selection.Select(textRanges[I].Start, textRanges[I].End);
                CurrentTextRange = textRanges[I];
                textRanges[I].ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Orange));
                textRanges[I].ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Blue));
                I += 1;
            }
        }
        private Dictionary<TextRange, RichTextBox> TangeDic = new Dictionary<TextRange, RichTextBox>();
        /// <summary>
        /// Same search as VFindWordFromPosition, but each range is also entered in TangeDic with
        /// its box, and a null box is not checked.
        /// </summary>
        private List<TextRange> FindWordFromPosition(RichTextBox box, string word)
        {
            // TextPointer注释： TextPointer是指文本指针，在富文本中主要用于指向文档中的某一元素，

            List<TextRange> ListRange = new List<TextRange>();

            for (TextPointer start = box.Document.ContentStart; start != null; start = start.GetNextContextPosition(LogicalDirection.Forward))
            {

                if (string.IsNullOrEmpty(word)) break;
                if (start.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    //start.GetTextInRun是为了获取当前的文本，
                    //LogicalDirection.Forward 是为了获取文本的下一个方向       
                    var pattern = start.GetTextInRun(LogicalDirection.Forward);
                    int indexInRun = pattern.IndexOf(word);
                    int sum = 0;
                    while (indexInRun >= 0)
                    {

                        //如果indexInRun >= 0 则表是找到了
                        //下面是对TextPointer进行重定位的过程                         
                        TextPointer ptStart = start.GetPositionAtOffset(indexInRun + sum);
                        TextPointer ptEnd = ptStart.GetPositionAtOffset(word.Length);
                        //使用TextRange锁定要查找的文本，并返回给一个List<TextRange>集合。
                        TextRange textRange = new TextRange(ptStart, ptEnd);
                        
                        TangeDic.Add(textRange, box);
                        ListRange.Add(textRange); sum += indexInRun + word.Length;
                        pattern = pattern.Substring(indexInRun + word.Length);
                        indexInRun = pattern.IndexOf(word);
                    }
                }

            }
            return ListRange;
        }


        /// <summary>
        /// The index is used as a vertical offset, that is a zero-based item position, and
        /// FileItemIndex shows it one-based: ToFileItemsLine(0) scrolls to the top and shows 1.
        /// </summary>
        private void ToFileItemsLine(int index, bool addOne = true)
        {

            ScrollViewerFile?.ScrollToVerticalOffset(index);
            ViewModel.FileItemIndex = (index) + 1;
        }








        private void filedatagrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The template part named "SC" is expected to be the grid's ScrollViewer; the cast
            // throws if it is of another type.
            ScrollViewerFile = (ScrollViewer)filedatagrid.Template.FindName("SC", filedatagrid);

            // DistinctUntilChanged drops repeated offsets, and Throttle only passes an offset
            // after 100 ms without scrolling, so the line box is not rewritten on every scroll
            // step. Throttle fires on a timer thread, so ObserveOn comes after it.
            scrollChanged = Observable.FromEventPattern<ScrollChangedEventArgs>(ScrollViewerFile, "ScrollChanged").Select(pattern => ScrollViewerFile.VerticalOffset)
                .DistinctUntilChanged()
                .Throttle(TimeSpan.FromMilliseconds(100))
                .ObserveOn(Application.Current.Dispatcher)
                .Subscribe(T =>
                {
                    // The offset is rounded up before the one-based line is shown: 4.0 shows 5 and
                    // 4.2 shows 6.
                    ViewModel.FileItemIndex = 1 + int.Parse(Math.Ceiling(ScrollViewerFile.VerticalOffset).ToString());
                });
        }


        /// <summary>
        /// Copies the text of the TextBox held in the button's Tag to the clipboard.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Button b = (sender as Button);
            string v = (b.Tag as TextBox).Text;
            Clipboard.SetText(v);
        }

        /// <summary>
        /// Waits synchronously on the UI thread for the user config through .Result, then chooses
        /// one of three tooltips: double language off, source first, or target first.
        /// </summary>
        private void CheckBox_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            UserConfig user = ViewModel.LocalClientService.GetUserConfig().Result;
            if (!user.IsDoubleLang)
            {
                ViewModel.DoubleLangToolTip = LanguageManager.Lang.StringMenu_CloseDoubleLang;
            }
            else if (user.IsBeforePagrah)
                ViewModel.DoubleLangToolTip = LanguageManager.Lang.StringMenu_DoubleLangSourceBefore;
            else
            {
                ViewModel.DoubleLangToolTip = LanguageManager.Lang.StringMenu_DoubleLangTargetBefore;
            }
        }
    }
}
