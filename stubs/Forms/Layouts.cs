// 替身：Xamarin.Forms 的布局容器。只保存子元素和设置，不计算位置。
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class ScrolledEventArgs : EventArgs
    {
        public double ScrollY { get; }

        public ScrolledEventArgs(double y)
        {
            ScrollY = y;
        }
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }

        /// <summary>
        /// 子元素（供查找元素树）
        /// </summary>
        public abstract IEnumerable<View> LogicalChildren { get; }

        protected override IEnumerable<BindableObject> BindingChildren => LogicalChildren;
    }

    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout()
        {
            Children = new ElementCollection<T>(this);
        }

        public IList<T> Children { get; protected set; }

        public override IEnumerable<View> LogicalChildren => Children;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public class Grid : Layout<View>
    {
        /// <summary>
        /// Grid positions live in one static table keyed by view and shared by all grids, stored as
        /// column, row, column span and row span. Xamarin.Forms keeps them as attached properties
        /// on each view.
        /// </summary>
        static readonly Dictionary<View, int[]> Cells = new Dictionary<View, int[]>();

        public Grid()
        {
            base.Children = new GridChildren(this);
        }

        public List<RowDefinition> RowDefinitions { get; set; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; set; } = new List<ColumnDefinition>();
        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;

        public new GridChildren Children => (GridChildren)base.Children;

        /// <summary>
        /// There is no range check here: Xamarin.Forms rejects a negative row or column, or a span
        /// below one, with ArgumentException.
        /// </summary>
        public static void SetRow(View view, int row) => Cell(view)[1] = row;
        public static void SetColumn(View view, int column) => Cell(view)[0] = column;
        public static void SetRowSpan(View view, int span) => Cell(view)[3] = span;
        public static void SetColumnSpan(View view, int span) => Cell(view)[2] = span;

        static int[] Cell(View view)
        {
            lock (Cells)
            {
                int[] cell;
                if (!Cells.TryGetValue(view, out cell))
                    Cells[view] = cell = new[] { 0, 0, 1, 1 };
                return cell;
            }
        }

        public class GridChildren : ElementCollection<View>
        {
            public GridChildren(Element owner) : base(owner) { }

            public void Add(View view, int left, int top)
            {
                base.Add(view);
                SetColumn(view, left);
                SetRow(view, top);
            }

            public void Add(View view, int left, int right, int top, int bottom)
            {
                Add(view, left, top);
                SetColumnSpan(view, right - left);
                SetRowSpan(view, bottom - top);
            }

        }
    }

    /// <summary>
    /// 相对布局的约束：不布局，所以不计算
    /// </summary>
    public class Constraint
    {
        public static Constraint Constant(double size) => new Constraint();
        public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint();
    }

    public class RelativeLayout : Layout<View>
    {
        public RelativeLayout()
        {
            base.Children = new RelativeChildren(this);
        }

        public new RelativeChildren Children => (RelativeChildren)base.Children;

        public class RelativeChildren : ElementCollection<View>
        {
            public RelativeChildren(Element owner) : base(owner) { }

            public void Add(View view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null)
            {
                base.Add(view);
            }
        }
    }

    public class ScrollView : Layout
    {
        View _content;

        public View Content
        {
            get { return _content; }
            set { _content = value; if (value != null) value.Parent = this; }
        }

        public ScrollOrientation Orientation { get; set; }
        public double ScrollY { get; private set; }

        public event EventHandler<ScrolledEventArgs> Scrolled;

        public override IEnumerable<View> LogicalChildren => _content == null ? Enumerable.Empty<View>() : new[] { _content };

        /// <summary>
        /// 用户滑动到 y
        /// </summary>
        public void SendScrolled(double y)
        {
            ScrollY = y;
            Scrolled?.Invoke(this, new ScrolledEventArgs(y));
        }
    }

    public class ContentView : Layout
    {
        View _content;

        public View Content
        {
            get { return _content; }
            set { _content = value; if (value != null) value.Parent = this; }
        }

        public override IEnumerable<View> LogicalChildren => _content == null ? Enumerable.Empty<View>() : new[] { _content };
    }

    public class Frame : ContentView
    {
        public bool HasShadow { get; set; } = true;
        public Color OutlineColor { get; set; } = Color.Default;
        public Color BorderColor { get; set; } = Color.Default;
        public float CornerRadius { get; set; } = -1;
    }
}
