// 替身：Xamarin.Forms 的列表、表格与单元格。列表按 ItemsSource 和 ItemTemplate 生成单元格，供调用者读取和点击。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class DataTemplate
    {
        readonly Func<object> _create;

        public DataTemplate(Type type) : this(() => Activator.CreateInstance(type)) { }
        public DataTemplate(Func<object> create)
        {
            _create = create;
        }

        public object CreateContent() => _create();
    }

    public class MenuItem : Element
    {
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Of(nameof(CommandParameter));

        public string Text { get; set; }
        public bool IsDestructive { get; set; }
        public FileImageSource Icon { get; set; }
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        public void Activate()
        {
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ToolbarItem : MenuItem
    {
    }

    public class Cell : Element
    {
        public bool IsEnabled { get; set; } = true;
        public double Height { get; set; } = -1;
        public IList<MenuItem> ContextActions { get; } = new List<MenuItem>();

        public event EventHandler Tapped;

        public void SendTapped()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        protected override IEnumerable<BindableObject> BindingChildren => ContextActions;
    }

    public class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get { return _view; }
            set { _view = value; if (value != null) value.Parent = this; }
        }

        protected override IEnumerable<BindableObject> BindingChildren => base.BindingChildren.Concat(new[] { _view });
    }

    public class EntryCell : Cell
    {
        public string Label { get; set; }
        public string Text { get; set; }
        public string Placeholder { get; set; }
        public Keyboard Keyboard { get; set; } = Keyboard.Default;
    }

    public class ListView : View
    {
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public bool HasUnevenRows { get; set; }

        /// <summary>
        /// 按 ItemsSource 生成的单元格
        /// </summary>
        public IEnumerable<Cell> Cells
        {
            get
            {
                if (ItemsSource == null)
                    yield break;
                foreach (var item in ItemsSource)
                {
                    // Every enumeration builds fresh cells, and a null ItemTemplate throws.
                    // Xamarin.Forms keeps its templated cells and shows items through a default
                    // text cell when no template is set.
                    var cell = (Cell)ItemTemplate.CreateContent();
                    cell.Parent = this;
                    cell.BindingContext = item;
                    yield return cell;
                }
            }
        }

    }

    public class TableSection : List<Cell>
    {
        public string Title { get; set; }

        public TableSection() { }
        public TableSection(string title)
        {
            Title = title;
        }
    }

    public class TableRoot : List<TableSection>
    {
        public string Title { get; set; }

        public TableRoot() { }
        public TableRoot(string title)
        {
            Title = title;
        }
    }

    public enum TableIntent { Menu, Settings, Form, Data }

    public class TableView : View
    {
        public TableRoot Root { get; set; } = new TableRoot();
        public TableIntent Intent { get; set; }
        public bool HasUnevenRows { get; set; }
    }
}
