// Stand-in for Microsoft.Office.Interop.Word (Microsoft Word, a host program that is not rebuilt here).
// It holds only the types and members DormeRex calls; nothing is written to any document.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public enum WdColorIndex { wdBlack = 1 }
    public enum WdFieldType { wdFieldPage = 33 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1 }
    public enum WdLineSpacing { wdLineSpaceSingle = 0 }
    public enum WdParagraphAlignment { wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2 }
    public enum WdUnderline { wdUnderlineSingle = 1 }

    public class Font
    {
        public string Name { get; set; }
        public float Size { get; set; }
        public int Bold { get; set; }
        public WdUnderline Underline { get; set; }
        public WdColorIndex ColorIndex { get; set; }
    }

    public class ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }
        public WdLineSpacing LineSpacingRule { get; set; }
        public float SpaceAfter { get; set; }
        public float SpaceBefore { get; set; }
    }

    public class Fields
    {
        /// <summary>
        /// This stub always returns null and writes nothing to the range, whereas Word inserts the
        /// field, such as a page number, and returns the new Field.
        /// </summary>
        public object Add(Range range, WdFieldType type, ref object text, ref object preserveFormatting) { return null; }
    }

    public class Range
    {
        public Fields Fields { get; } = new Fields();
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
        public Font Font { get; } = new Font();
        public string Text { get; set; }
    }

    public class HeaderFooter
    {
        public Range Range { get; } = new Range();
    }

    public class HeadersFooters
    {
        private readonly HeaderFooter primary = new HeaderFooter();
        /// <summary>
        /// Every index gives the same single header or footer here, while Word keeps a separate one
        /// for each index.
        /// </summary>
        public HeaderFooter this[WdHeaderFooterIndex index] { get { return primary; } }
    }

    public class Section
    {
        public HeadersFooters Headers { get; } = new HeadersFooters();
        public HeadersFooters Footers { get; } = new HeadersFooters();
    }

    public class Sections : IEnumerable
    {
        private readonly List<Section> sections = new List<Section> { new Section() };
        public IEnumerator GetEnumerator() { return sections.GetEnumerator(); }
    }

    public class InlineShapes
    {
        public object AddPicture(string fileName, ref object linkToFile, ref object saveWithDocument, ref object range) { return null; }
    }

    public class Selection
    {
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
        public Font Font { get; } = new Font();
        public InlineShapes InlineShapes { get; } = new InlineShapes();
        /// <summary>
        /// Typing and new paragraphs do nothing in this stub; Word inserts them at the selection.
        /// </summary>
        public void TypeText(string text) { }
        public void TypeParagraph() { }
    }

    public interface _Document
    {
        Sections Sections { get; }
        void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument);
        void Save();
        void SaveAs(ref object fileName, ref object a2, ref object a3, ref object a4, ref object a5, ref object a6, ref object a7, ref object a8,
                    ref object a9, ref object a10, ref object a11, ref object a12, ref object a13, ref object a14, ref object a15, ref object a16);
    }

    public interface Document : _Document { }

    public class Documents
    {
        /// <summary>
        /// This stub always returns null, so any call on the returned document throws a
        /// NullReferenceException; Word opens a new document and returns it.
        /// </summary>
        public Document Add(ref object template, ref object newTemplate, ref object documentType, ref object visible) { return null; }
    }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Selection Selection { get; }
        void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument);
    }

    public interface Application : _Application { }
}
