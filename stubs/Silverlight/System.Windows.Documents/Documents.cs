// Stand-in for Silverlight's System.Windows.Documents and RichTextBox: text elements (Run,
// Paragraph, ...) as plain objects in collections, and a rich text box whose Xaml is kept as the
// string it was given (no XAML is parsed or written) and whose selection keeps the formatting
// applied to it.
using System.Collections.Generic;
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

        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(TextElement), new PropertyMetadata(FontWeights.Normal));

        public static readonly DependencyProperty FontStyleProperty =
            DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(TextElement), new PropertyMetadata(FontStyles.Normal));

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

        public FontWeight FontWeight
        {
            get { return (FontWeight)GetValue(FontWeightProperty); }
            set { SetValue(FontWeightProperty, value); }
        }

        public FontStyle FontStyle
        {
            get { return (FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }
    }

    public abstract class Inline : TextElement
    {
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(Inline), null);

        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }
    }

    public sealed class Run : Inline
    {
        public Run()
        {
            Text = "";
        }

        public string Text { get; set; }
    }

    public sealed class LineBreak : Inline
    {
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

        public void SelectAll()
        {
        }
    }
}
