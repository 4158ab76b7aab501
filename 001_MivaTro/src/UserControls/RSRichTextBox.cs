/*
 * Chat input box that turns embedded emoji images into text and back. Copy and Cut walk the
 * selection symbol by symbol: text runs are written as they are, and each known emoji image is
 * replaced by its key from RSEmoji.emojiDic. Paste first removes the selection with the same walk,
 * then passes the clipboard text to DealEmojistr. DealEmojistr splits text into plain runs and
 * two-character emoji sequences. It inserts runs at the selection start through InsertRun and
 * known emoji as 24×24 images through InsertImage. The bindable Document property is forwarded to
 * the base document, and Cut and DealEmojistr read it, so it must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace MivaTro.UserControls
{
    public class RSRichTextBox : RichTextBox
    {
        #region Document
        /// <summary>
        /// Redeclares Document as a dependency property so it can be data-bound, because the base
        /// RichTextBox.Document cannot be. It defaults to null, and every change goes through
        /// OnDocumentChanged.
        /// </summary>
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(FlowDocument), typeof(RSRichTextBox),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDocumentChanged)));
        /// <summary>
        /// The new modifier hides the base property: code typed as RSRichTextBox reads the bound
        /// value, while code typed as RichTextBox sees the displayed document.
        /// </summary>
        public new FlowDocument Document { get => (FlowDocument)GetValue(DocumentProperty); set => SetValue(DocumentProperty, value); }

        /// <summary>
        /// Casting to RichTextBox is what makes this assignment reach the base Document that the
        /// control displays. Through the RSRichTextBox type it would set this dependency property
        /// again instead.
        /// </summary>
        private static void OnDocumentChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            ((RichTextBox)target).Document = (FlowDocument)e.NewValue;
        }
        #endregion

        /// <summary>
        /// Bindings on the control itself route the standard copy, cut and paste commands, with
        /// their keyboard gestures, to the handlers below instead of the built-in RichTextBox
        /// clipboard handling.
        /// </summary>
        public RSRichTextBox()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, Paste));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, Copy));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, Cut));
        }

        protected virtual void Paste(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.IsReadOnly)
            {
                return;
            }
            this.Paste();
        }

        protected virtual void Copy(object sender, ExecutedRoutedEventArgs e)
        {
            this.Copy();
        }

        /// <summary>
        /// Cut changes the document, so it does nothing when the box is read-only.
        /// </summary>
        protected virtual void Cut(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.IsReadOnly)
            {
                return;
            }
            this.Cut();
        }

        /// <summary>
        /// Builds the clipboard text by walking context positions from the selection start and
        /// spending countNumber, the selection length in symbols. Each text character costs one,
        /// and each element tag or embedded image costs one. For example, selecting "ab" followed
        /// by a known emoji image yields "ab" plus that image's key.
        /// </summary>
        public void Copy()
        {
            TextRange selectionTextRange = new TextRange(this.Selection.Start, this.Selection.End);
            String copyString = selectionTextRange.Text;
            TextPointer startPointer = this.Selection.Start;
            // GetOffsetToPosition counts symbols, not characters: element start and end tags and
            // embedded UI elements each count as one, so this is at least the number of visible
            // characters.
            int stringLenth = this.Selection.Start.GetOffsetToPosition(this.Selection.End);
            int countNumber = stringLenth;
            string returnTxt = "";
            // The loop bound only caps the number of steps; the countNumber check below is what
            // stops the walk.
            for (int i = 0; i < stringLenth; i++)
            {
                if (!(startPointer != null && countNumber > 0))
                {
                    break;
                }

                if (startPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string tempString = startPointer.GetTextInRun(LogicalDirection.Forward);
                    // An exact fit means the selection ends at the end of this run.
                    if (countNumber == tempString.Length)
                    {
                        returnTxt += tempString;
                        countNumber = 0;
                        break;
                    }
                    else if (countNumber > tempString.Length)
                    {
                        returnTxt += tempString;
                        countNumber -= tempString.Length;
                    }
                    else if (countNumber < tempString.Length)
                    {
                        // A run can extend past the selection end, so only the first countNumber
                        // characters are taken. For example, with 3 symbols left and a run
                        // "hello", "hel" is copied and the walk ends.
                        string tempEndString = tempString.Substring(0, countNumber);
                        returnTxt += tempEndString;
                        countNumber = 0;
                        break;
                    }
                }
                else if (startPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.EmbeddedElement)
                {
                    // Embedded elements are assumed to be Image. Its Source string is matched
                    // against the values of emojiDic and the matching key is written in its place;
                    // an image with no match adds nothing to the text.
                    countNumber -= 1;
                    Image result = (Image)startPointer.GetAdjacentElement(System.Windows.Documents.LogicalDirection.Forward);
                    foreach (KeyValuePair<string, string> e in RSEmoji.emojiDic)
                    {
                        if (result.Source.ToString() == e.Value)
                        {
                            returnTxt += e.Key;
                            break;
                        }
                    }
                }
                else
                {
                    // Element start and end tags use one symbol each and add no text.
                    countNumber -= 1;
                }
                // GetNextContextPosition jumps past a whole text run or a single tag, so one
                // iteration handles a full run.
                startPointer = startPointer.GetNextContextPosition(LogicalDirection.Forward);
            }
            // Replaces whatever the clipboard held with the plain text built above.
            Clipboard.SetText(returnTxt);
        }

        /// <summary>
        /// Replaces the selection with clipboard text. The same symbol walk as Copy deletes the
        /// selected text runs and removes the selected known emoji containers. The clipboard text
        /// is then parsed by DealEmojistr and inserted at the selection start, so emoji characters
        /// in it become images again.
        /// </summary>
        public void Paste()
        {
            TextPointer startPointer = this.Selection.Start;
            int stringLenth = this.Selection.Start.GetOffsetToPosition(this.Selection.End);
            int countNumber = stringLenth;
            for (int i = 0; i < stringLenth; i++)
            {
                if (!(startPointer != null && countNumber > 0))
                {
                    break;
                }

                if (startPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string tempString = startPointer.GetTextInRun(LogicalDirection.Forward);
                    if (countNumber == tempString.Length)
                    {
                        countNumber = 0;
                        // DeleteTextInRun removes characters forward from this pointer within the
                        // current run only, which is why deletion proceeds run by run.
                        startPointer.DeleteTextInRun(tempString.Length);
                        break;
                    }
                    else if (countNumber > tempString.Length)
                    {
                        countNumber -= tempString.Length;
                        startPointer.DeleteTextInRun(tempString.Length);
                        countNumber--;
                    }
                    else if (countNumber < tempString.Length)
                    {
                        string tempEndString = tempString.Substring(0, countNumber);
                        countNumber = 0;
                        startPointer.DeleteTextInRun(tempEndString.Length);
                        break;
                    }
                }
                else if (startPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.EmbeddedElement)
                {
                    // The image is removed only when its source is a known emoji; other embedded
                    // images stay and are just counted.
                    countNumber -= 1;
                    Image result = (Image)startPointer.GetAdjacentElement(System.Windows.Documents.LogicalDirection.Forward);
                    bool isFind = false;
                    foreach (KeyValuePair<string, string> e in RSEmoji.emojiDic)
                    {
                        if (result.Source.ToString() == e.Value)
                        {
                            isFind = true;
                            break;
                        }
                    }
                    if (isFind)
                    {
                        // Of the containers RSEmoji.FindImages returns for this box, the one whose
                        // Child is this exact Image instance is removed from its parent's inline
                        // collection, which takes the image out of the document.
                        Collection<InlineUIContainer> foundElement = RSEmoji.FindImages(this);
                        foreach (var foundItem in foundElement)
                        {
                            if (foundItem.SiblingInlines != null)
                            {
                                if (foundItem.Child == result)
                                {
                                    foundItem.SiblingInlines.Remove(foundItem);
                                    // Removing the container also removes its tags from the
                                    // document, so two more symbols are taken off the remaining
                                    // count.
                                    countNumber -= 2;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    countNumber -= 1;
                }
                startPointer = startPointer.GetNextContextPosition(LogicalDirection.Forward);
            }
            // Clipboard.GetText returns an empty string when the clipboard holds no text, and
            // DealEmojistr then inserts nothing.
            string txt = Clipboard.GetText();
            DealEmojistr(txt);
        }

        /// <summary>
        /// Combines Copy and the deletion pass of Paste in one walk. Each selected text run is
        /// appended to the clipboard text and then deleted, and each known emoji image is written
        /// as its emojiDic key and its container removed. Unknown images are counted but neither
        /// copied nor removed.
        /// </summary>
        public void Cut()
        {
            FlowDocument flowDoc = Document;
            System.Windows.Documents.Block block = flowDoc.Blocks.FirstBlock;
            TextRange selectionTextRange = new TextRange(this.Selection.Start, this.Selection.End);
            TextPointer startPointer = this.Selection.Start;
            int stringLenth = this.Selection.Start.GetOffsetToPosition(this.Selection.End);
            int countNumber = stringLenth;
            string returnTxt = "";
            for (int i = 0; i < stringLenth; i++)
            {
                if (!(startPointer != null && countNumber > 0))
                {
                    break;
                }

                if (startPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string tempString = startPointer.GetTextInRun(LogicalDirection.Forward);
                    if (countNumber == tempString.Length)
                    {
                        returnTxt += tempString;
                        countNumber = 0;
                        startPointer.DeleteTextInRun(tempString.Length);
                        break;
                    }
                    else if (countNumber > tempString.Length)
                    {
                        // The text is read before DeleteTextInRun runs, because after deletion the
                        // pointer would see the following content instead.
                        returnTxt += tempString;
                        countNumber -= tempString.Length;
                        startPointer.DeleteTextInRun(tempString.Length);
                        countNumber--;
                    }
                    else if (countNumber < tempString.Length)
                    {
                        string tempEndString = tempString.Substring(0, countNumber);
                        returnTxt += tempEndString;
                        countNumber = 0;
                        startPointer.DeleteTextInRun(tempEndString.Length);
                        break;
                    }
                }
                else if (startPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.EmbeddedElement)
                {
                    countNumber -= 1;
                    Image result = (Image)startPointer.GetAdjacentElement(System.Windows.Documents.LogicalDirection.Forward);
                    bool isFind = false;
                    foreach (KeyValuePair<string, string> e in RSEmoji.emojiDic)
                    {
                        if (result.Source.ToString() == e.Value)
                        {
                            returnTxt += e.Key;
                            isFind = true;
                            break;
                        }
                    }
                    if (isFind)
                    {
                        Collection<InlineUIContainer> foundElement = RSEmoji.FindImages(this);
                        foreach (var foundItem in foundElement)
                        {
                            if (foundItem.SiblingInlines != null)
                            {
                                if (foundItem.Child == result)
                                {
                                    foundItem.SiblingInlines.Remove(foundItem);
                                    countNumber -= 2;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    countNumber -= 1;
                }
                startPointer = startPointer.GetNextContextPosition(LogicalDirection.Forward);
            }
            // The collected text, with emoji keys in place of images, replaces the clipboard
            // content.
            Clipboard.SetText(returnTxt);
        }


        /// <summary>
        /// Inserts plain text at the selection start. Unless the caret sits at the document's first
        /// insertion position, it then moves the caret to just after the inserted text, so that
        /// consecutive calls from DealEmojistr keep their order.
        /// </summary>
        public void InsertRun(string txt, RichTextBox rtb)
        {
            TextPointer posPointer = rtb.CaretPosition.GetPositionAtOffset(0);
            // The offset from the caret to the document's first insertion position is zero only
            // when the caret is at that position, which is the start of the content.
            int stringLenth = posPointer.GetOffsetToPosition(rtb.Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward));

            if (stringLenth == 0)
            {
                rtb.Selection.Start.InsertTextInRun(txt);
                return;
            }
            rtb.Selection.Start.InsertTextInRun(txt);
            // Inside a run each character is one symbol, so this lands right after the inserted
            // text; inserting "abc" moves the caret three positions.
            rtb.CaretPosition = rtb.Selection.Start.GetPositionAtOffset(txt.Length);
        }
        /// <summary>
        /// Creates a 24×24 Image from txt and inserts it in an InlineUIContainer at the caret. txt
        /// must be an absolute URI or absolute file path, because the Uri constructor rejects
        /// relative strings.
        /// </summary>
        public void InsertImage(string txt, RichTextBox rtb)
        {
            string extension = Path.GetExtension(txt);
            BitmapImage bitmap = new BitmapImage(new Uri(txt));
            Image image = new Image();
            image.Source = bitmap;
            image.Width = 24.0;
            image.Height = 24.0;
            // This InlineUIContainer constructor inserts the new container at the given position
            // as it is created.
            InlineUIContainer container = new InlineUIContainer(image, rtb.CaretPosition);
            // Moving the caret past the container makes the next InsertRun or InsertImage land
            // after this image rather than before it.
            rtb.CaretPosition = container.ElementEnd;
        }
        /// <summary>
        /// Appends a vertically centred Run to the end of the given paragraph, independent of the
        /// caret.
        /// </summary>
        public void AddLable(string txt, Paragraph para)
        {
            Run run = new Run(txt);
            run.BaselineAlignment = BaselineAlignment.Center;
            para.Inlines.Add(run);
        }
        /// <summary>
        /// Builds the same 24×24 image as InsertImage but appends it at the end of the paragraph
        /// instead of at the caret.
        /// </summary>
        public void AddImage(string txt, Paragraph para)
        {
            string extension = Path.GetExtension(txt);
            BitmapImage bitmap = new BitmapImage(new Uri(txt));
            Image image = new Image();
            image.Source = bitmap;
            image.Width = 24.0;
            image.Height = 24.0;
            InlineUIContainer container = new InlineUIContainer(image);
            para.Inlines.Add(container);
        }

        /// <summary>
        /// Splits txt into plain text and emoji and inserts them in input order. A character for
        /// which RSEmoji.isNotEmojiCharacter is false opens an emoji sequence, and the next such
        /// character closes it; the collected string is then looked up with RSEmoji.GetEmojiImage.
        /// For example, "hi" followed by a surrogate-pair emoji inserts the run "hi" when the high
        /// surrogate arrives. The pair then becomes an image if known, otherwise text.
        /// </summary>
        public void DealEmojistr(string txt)
        {
            FlowDocument flowDoc = Document;
            System.Windows.Documents.Block block = flowDoc.Blocks.FirstBlock;
            string tempTxt = "";
            string emojiStr = "";
            // Each index holds the start of the text or emoji segment being collected, or -1 when
            // none is open; at most one of them is set at a time.
            int lableIndex = -1;
            int emojiIndex = -1;
            for (int i = 0; i < txt.Length; i++)
            {
                string tempstr = txt.Substring(i, 1);
                // Opening an emoji first flushes any pending plain text, so the output keeps the
                // input order.
                if (!RSEmoji.isNotEmojiCharacter(tempstr.ToCharArray()[0]) && emojiIndex == -1)
                {
                    if (lableIndex != -1)
                    {
                        InsertRun(tempTxt, this);
                    }
                    lableIndex = -1;
                    emojiIndex = i;
                    emojiStr = "";
                    emojiStr += tempstr;
                }
                else if (emojiIndex != -1)
                {
                    emojiStr += tempstr;
                    // The second non-plain character closes the sequence, so a surrogate pair
                    // (high then low) forms one lookup key. Any plain characters between them are
                    // collected into the key too.
                    if (!RSEmoji.isNotEmojiCharacter(tempstr.ToCharArray()[0]))
                    {
                        emojiIndex = -1;
                        // An empty path means there is no image for this key, so the characters
                        // are inserted as text.
                        if (RSEmoji.GetEmojiImage(emojiStr) != "")
                        {
                            InsertImage(RSEmoji.GetEmojiImage(emojiStr), this);
                        }
                        else
                        {
                            InsertRun(emojiStr, this);
                        }
                    }
                }

                //添加文字
                if (emojiIndex == -1 && lableIndex != -1)
                {
                    // One character is added per iteration, and the last character of txt triggers
                    // the final flush because no later character will.
                    tempTxt += tempstr;
                    if (i == txt.Length - 1)
                    {
                        InsertRun(tempTxt, this);
                    }
                }
                //增加文字时判断
                if (RSEmoji.isNotEmojiCharacter(tempstr.ToCharArray()[0]) && emojiIndex == -1 && lableIndex == -1)
                {
                    // This check runs after the append above, so the character that opens a new
                    // text segment is added once: the append needs lableIndex already set, and
                    // only this block sets it.
                    emojiIndex = -1;
                    lableIndex = i;
                    tempTxt = "";
                    tempTxt += tempstr;
                    if (i == txt.Length - 1)
                    {
                        InsertRun(tempTxt, this);
                    }
                }
            }
        }
    }
}
