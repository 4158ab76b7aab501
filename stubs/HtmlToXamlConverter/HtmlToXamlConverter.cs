// Stands in for the HtmlToXamlConverter library (outside code, not served): ConvertHtmlToXaml turns HTML
// text into a FlowDocument XAML string (paragraphs, bold/italic/underline, line breaks), parsed with HtmlAgilityPack.
using System.Security;
using System.Text;
using HtmlAgilityPack;

namespace HTMLConverter
{
    public static class HtmlToXamlConverter
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlString);
            string root = asFlowDocument ? "FlowDocument" : "Section";
            StringBuilder xaml = new StringBuilder();
            xaml.Append("<").Append(root).Append(" xmlns=\"").Append(XamlNamespace).Append("\">");
            StringBuilder paragraph = new StringBuilder();
            AddBlocks(doc.DocumentNode, xaml, paragraph);
            FlushParagraph(xaml, paragraph);
            xaml.Append("</").Append(root).Append(">");
            return xaml.ToString();
        }

        private static bool IsBlock(string name)
        {
            switch (name)
            {
                case "p": case "div": case "li": case "ul": case "ol": case "table": case "tr":
                case "h1": case "h2": case "h3": case "h4": case "h5": case "h6": case "blockquote": case "pre":
                    return true;
            }
            return false;
        }

        // block elements close the open paragraph; everything else becomes inlines of it
        private static void AddBlocks(HtmlNode node, StringBuilder xaml, StringBuilder paragraph)
        {
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Element && IsBlock(child.Name))
                {
                    FlushParagraph(xaml, paragraph);
                    AddBlocks(child, xaml, paragraph);
                    FlushParagraph(xaml, paragraph);
                }
                else
                {
                    AddInline(child, paragraph);
                }
            }
        }

        private static void AddInline(HtmlNode node, StringBuilder paragraph)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                string text = HtmlEntity.DeEntitize(node.InnerText);
                if (text.Trim().Length > 0)
                {
                    paragraph.Append("<Run>").Append(SecurityElement.Escape(text)).Append("</Run>");
                }
                else if (paragraph.Length > 0)
                {
                    // white space between inlines is one space: the paragraph's inlines keep it, a Run would trim it
                    paragraph.Append(" ");
                }
                return;
            }
            if (node.NodeType != HtmlNodeType.Element)
            {
                return;
            }
            string wrap = null;
            switch (node.Name)
            {
                case "br": paragraph.Append("<LineBreak/>"); return;
                case "script": case "style": return;
                case "b": case "strong": wrap = "Bold"; break;
                case "i": case "em": wrap = "Italic"; break;
                case "u": wrap = "Underline"; break;
            }
            if (wrap != null)
            {
                paragraph.Append("<").Append(wrap).Append(">");
            }
            foreach (HtmlNode child in node.ChildNodes)
            {
                AddInline(child, paragraph);
            }
            if (wrap != null)
            {
                paragraph.Append("</").Append(wrap).Append(">");
            }
        }

        private static void FlushParagraph(StringBuilder xaml, StringBuilder paragraph)
        {
            if (paragraph.Length > 0)
            {
                xaml.Append("<Paragraph>").Append(paragraph).Append("</Paragraph>");
                paragraph.Clear();
            }
        }
    }
}
