// 替身：Xamarin.Forms 的控件。属性保存取值；用户操作由调用者经 SendClicked、Text 赋值等触发相应事件。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Forms
{
    public class TextChangedEventArgs : EventArgs
    {
        public string OldTextValue { get; }
        public string NewTextValue { get; }

        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue; NewTextValue = newTextValue;
        }
    }

    public class ToggledEventArgs : EventArgs
    {
        public bool Value { get; }

        public ToggledEventArgs(bool value)
        {
            Value = value;
        }
    }

    public class DateChangedEventArgs : EventArgs
    {
        public DateTime OldDate { get; }
        public DateTime NewDate { get; }

        public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
        {
            OldDate = oldDate; NewDate = newDate;
        }
    }

    public class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };

        /// <summary>
        /// Every string becomes a file source here, while Xamarin.Forms turns an absolute URI with
        /// a non-file scheme into a URI source.
        /// </summary>
        public static implicit operator ImageSource(string file) => FromFile(file);
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public override string ToString() => "File: " + File;

        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };
        public static implicit operator string(FileImageSource source) => source?.File;
    }

    public class StreamImageSource : ImageSource
    {
        public Func<Stream> Stream { get; set; }
    }

    public class Span
    {
        public string Text { get; set; }
    }

    public class FormattedString
    {
        public IList<Span> Spans { get; } = new List<Span>();

        public override string ToString() => string.Concat(System.Linq.Enumerable.Select(Spans, s => s.Text));

        public static implicit operator FormattedString(string text)
        {
            var formatted = new FormattedString();
            formatted.Spans.Add(new Span { Text = text });
            return formatted;
        }
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Of(nameof(Text));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Of(nameof(TextColor));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Of(nameof(FontSize));

        public string Text { get; set; }
        public FormattedString FormattedText { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;
    }

    public class Button : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public int CornerRadius { get; set; } = -1;
        public Color BorderColor { get; set; } = Color.Default;
        public double BorderWidth { get; set; } = -1;
        public int BorderRadius { get; set; } = 5;
        public FileImageSource Image { get; set; }
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        /// <summary>
        /// 用户按了按钮
        /// </summary>
        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            // CanExecute is never consulted, so a Command cannot disable the button, whereas
            // Xamarin.Forms ties IsEnabled to the command's CanExecute.
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InputView : View
    {
        string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                var old = _text;
                _text = value;
                if (old != value)
                    TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
            }
        }

        public Keyboard Keyboard { get; set; } = Keyboard.Default;
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public string Placeholder { get; set; }
        public Color PlaceholderColor { get; set; } = Color.Default;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler Completed;

        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Of(nameof(Text));

        public bool IsPassword { get; set; }
    }

    public class Editor : InputView
    {
    }

    public class SearchBar : InputView
    {
        public event EventHandler SearchButtonPressed;

        /// <summary>
        /// 用户按了搜索键
        /// </summary>
        public void OnSearchButtonPressed()
        {
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Of(nameof(Source));

        public ImageSource Source { get; set; }
        public Aspect Aspect { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; } = Color.Default;
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
        public Color Color { get; set; } = Color.Default;
    }

    public class Switch : View
    {
        bool _isToggled;

        public bool IsToggled
        {
            get { return _isToggled; }
            set
            {
                if (_isToggled == value)
                    return;
                _isToggled = value;
                Toggled?.Invoke(this, new ToggledEventArgs(value));
            }
        }

        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class Picker : View
    {
        int _selectedIndex = -1;
        IList _itemsSource;

        public string Title { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public IList<string> Items { get; }

        public Picker()
        {
            // 与 Xamarin.Forms 相同：Items 变化后 SelectedIndex 保持在 -1..Count-1 之内
            var items = new System.Collections.ObjectModel.ObservableCollection<string>();
            items.CollectionChanged += (s, e) => SelectedIndex = Math.Min(SelectedIndex, items.Count - 1);
            Items = items;
        }

        public IList ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                Items.Clear();
                if (value != null)
                    foreach (var item in value)
                        Items.Add(item?.ToString());
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // There is no clamping: SelectedIndex 5 with three items stays 5, while
                // Xamarin.Forms coerces it into -1..Count-1.
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedIndexChanged;
    }

    public class DatePicker : View
    {
        DateTime _date = DateTime.Today;

        public string Format { get; set; } = "d";
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;

        public DateTime Date
        {
            get { return _date; }
            set
            {
                // Date is not limited by MinimumDate or MaximumDate as it is in Xamarin.Forms; any
                // value is stored and reported.
                var old = _date;
                _date = value;
                if (old != value)
                    DateSelected?.Invoke(this, new DateChangedEventArgs(old, value));
            }
        }

        public event EventHandler<DateChangedEventArgs> DateSelected;
    }
}
