/*
 * Rich text box that keeps a bindable HasDocument flag in step with its content. On every text
 * change it extracts the plain text of the whole document; the flag is false when that text is
 * empty or only whitespace, and true otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace onlineClass.CustomButton
{
    /// <summary>
    /// 自定义富文本框
    /// </summary>
    public class RSRichTextBoxEx : RichTextBox
    {
        public bool HasDocument
        {
            get { return (bool)GetValue(HasDocumentProperty); }
            set { SetValue(HasDocumentProperty, value); }
        }

        public static readonly DependencyProperty HasDocumentProperty =
            DependencyProperty.Register("HasDocument", typeof(bool),
            typeof(RSRichTextBoxEx), new PropertyMetadata(false));

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            //判断输入框是否有内容
            if (new System.Windows.Documents.TextRange(Document.ContentStart, Document.ContentEnd).Text.Trim().Length == 0)
            {
                HasDocument = false;//无内容
            }
            else
            {
                HasDocument = true;//有内容
            }
            // The flag is updated before the base call raises TextChanged, so TextChanged handlers
            // already see the new value.
            base.OnTextChanged(e);
        }
    }
}
