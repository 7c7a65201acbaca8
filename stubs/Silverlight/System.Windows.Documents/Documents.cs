// Stand-in for Silverlight's System.Windows.Documents and RichTextBox: text elements (Run,
// Paragraph, ...) as plain objects in collections, and a rich text box whose Xaml is kept as the
// string it was given (no elements are made from it); text typed into it goes into its Xaml as a
// run at the end. Selecting all selects the text of its runs, paragraph by paragraph; the
// selection keeps the formatting applied to it.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Windows.Media;

namespace System.Windows.Documents
{
    public abstract class TextElement : DependencyObject
    {
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register("FontSize", typeof(double), typeof(TextElement), new PropertyMetadata(11.0));

        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(TextElement), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public static readonly DependencyProperty FontFamilyProperty =
            DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(TextElement), new PropertyMetadata(new FontFamily("Portable User Interface")));

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public FontWeight FontWeight { get; set; }

        public FontStyle FontStyle { get; set; }
    }

    public abstract class Inline : TextElement
    {
        public TextDecorationCollection TextDecorations { get; set; }
    }

    public sealed class Run : Inline
    {
        public Run()
        {
            Text = "";
        }

        public string Text { get; set; }
    }

    public sealed class InlineCollection : PresentationFrameworkCollection<Inline>
    {
    }

    public abstract class Block : TextElement
    {
        public TextAlignment TextAlignment { get; set; }
    }

    public sealed class Paragraph : Block
    {
        readonly InlineCollection _inlines = new InlineCollection();

        public InlineCollection Inlines
        {
            get { return _inlines; }
        }
    }

    public sealed class BlockCollection : PresentationFrameworkCollection<Block>
    {
    }

    /// <summary>The selection of a rich text box: its text, and the formatting applied to it.</summary>
    public sealed class TextSelection
    {
        readonly Dictionary<DependencyProperty, object> _formatting = new Dictionary<DependencyProperty, object>();

        internal TextSelection()
        {
            Text = "";
        }

        public string Text { get; set; }

        public void ApplyPropertyValue(DependencyProperty formattingProperty, object value)
        {
            _formatting[formattingProperty] = value;
        }

        public object GetPropertyValue(DependencyProperty formattingProperty)
        {
            object value;
            return _formatting.TryGetValue(formattingProperty, out value) ? value : formattingProperty.DefaultValue;
        }
    }
}

namespace System.Windows.Controls
{
    public sealed class ContentChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void ContentChangedEventHandler(object sender, ContentChangedEventArgs e);

    public class RichTextBox : Control
    {
        readonly BlockCollection _blocks = new BlockCollection();
        readonly TextSelection _selection = new TextSelection();

        public RichTextBox()
        {
            Xaml = "";
        }

        public BlockCollection Blocks
        {
            get { return _blocks; }
        }

        public TextSelection Selection
        {
            get { return _selection; }
        }

        /// <summary>No XAML is parsed or written here: the content is kept as the string it was given.</summary>
        public string Xaml { get; set; }

        public bool IsReadOnly { get; set; }

        public bool AcceptsReturn { get; set; }

        public TextWrapping TextWrapping { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

        public event RoutedEventHandler SelectionChanged;

        public event ContentChangedEventHandler ContentChanged;

        /// <summary>Typing goes at the end, as the reader's caret stands there: a run in the last
        /// paragraph of the Xaml (one made when there is none); the content has changed.</summary>
        internal override void TakeText(string text)
        {
            if (IsReadOnly)
                return;
            XNamespace presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XElement section = string.IsNullOrEmpty(Xaml) ? new XElement(presentation + "Section") : XElement.Parse(Xaml);
            XElement paragraph = section.DescendantsAndSelf().LastOrDefault(e => e.Name.LocalName == "Paragraph");
            if (paragraph == null)
                section.Add(paragraph = new XElement(presentation + "Paragraph"));
            paragraph.Add(new XElement(presentation + "Run", new XAttribute("Text", text)));
            Xaml = section.ToString(SaveOptions.DisableFormatting);
            if (ContentChanged != null)
                ContentChanged(this, new ContentChangedEventArgs());
        }

        public void SelectAll()
        {
            string text = "";
            if (!string.IsNullOrEmpty(Xaml))
            {
                IEnumerable<string> paragraphs = XElement.Parse(Xaml).Descendants()
                    .Where(e => e.Name.LocalName == "Paragraph")
                    .Select(p => string.Concat(p.Descendants().Where(e => e.Name.LocalName == "Run")
                        .Select(r => (string)r.Attribute("Text") ?? r.Value)));
                text = string.Join("\r\n", paragraphs);
            }
            _selection.Text = text;
        }
    }
}
