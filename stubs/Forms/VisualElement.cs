// 替身：Xamarin.Forms 的可见元素与手势。事件可由调用者触发（SendTapped、SendClicked 等）。
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class FocusEventArgs : EventArgs
    {
        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }

        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement; IsFocused = isFocused;
        }
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Of(nameof(WidthRequest));
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Of(nameof(HeightRequest));

        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public Color BackgroundColor { get; set; } = Color.Default;
        public double WidthRequest { get; set; } = -1;
        public double HeightRequest { get; set; } = -1;
        public double Opacity { get; set; } = 1;
        public double Scale { get; set; } = 1;
        public double AnchorX { get; set; } = 0.5;
        public double AnchorY { get; set; } = 0.5;
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        public Style Style { get; set; }
        /// <summary>
        /// X and Y stay 0; Forms sets them in layout.
        /// </summary>
        public double X { get; } = 0;
        public double Y { get; } = 0;
        /// <summary>
        /// Width and Height echo the requested sizes, which are -1 by default; in Forms they come
        /// from layout.
        /// </summary>
        public double Width => WidthRequest;
        public double Height => HeightRequest;
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// 所在页面的导航
        /// </summary>
        public virtual INavigation Navigation
        {
            get
            {
                for (var e = Parent; e != null; e = e.Parent)
                    if (e is VisualElement v)
                        return v.Navigation;
                return null;
            }
        }

        /// <summary>
        /// 用户离开了这个输入框
        /// </summary>
        public void Unfocus()
        {
            // Raises Unfocused directly; in Forms, Unfocus asks the platform to drop focus and the
            // event follows.
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Of(nameof(VerticalOptions));

        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public Thickness Margin { get; set; }
        public IList<GestureRecognizer> GestureRecognizers { get; } = new List<GestureRecognizer>();

        /// <summary>
        /// 用户点了这个元素：触发它的点击手势
        /// </summary>
        public void SendTapped()
        {
            foreach (var g in new List<GestureRecognizer>(GestureRecognizers))
                (g as TapGestureRecognizer)?.SendTapped(this);
        }
    }

    public class GestureRecognizer : Element
    {
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class PinchGestureUpdatedEventArgs : EventArgs
    {
        public GestureStatus Status { get; set; }
        public double Scale { get; set; } = 1;
        public Point ScaleOrigin { get; set; }
    }

    public class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;

        public void SendPinch(View sender, PinchGestureUpdatedEventArgs e)
        {
            PinchUpdated?.Invoke(sender, e);
        }
    }

    public class Command : System.Windows.Input.ICommand
    {
        readonly Action<object> _execute;

        public Command(Action execute) : this(o => execute()) { }
        public Command(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }
        /// <summary>
        /// Always true, and CanExecuteChanged handlers are dropped, unlike the Forms Command, which
        /// accepts a canExecute function.
        /// </summary>
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _execute(parameter);
    }
}
