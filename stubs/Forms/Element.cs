// 替身：Xamarin.Forms 的元素树与绑定。属性保存取值，Children/Content 保存元素树，不布局、不绘制。
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// 可绑定属性：只记下属性名，按名字读写元素上的同名属性
    /// </summary>
    public class BindableProperty
    {
        public string PropertyName { get; }

        BindableProperty(string name)
        {
            PropertyName = name;
        }

        internal static BindableProperty Of(string name) => new BindableProperty(name);
    }

    public class Binding
    {
        public string Path { get; set; }

        public Binding() { }
        public Binding(string path)
        {
            Path = path;
        }
    }

    public class BindableObject
    {
        readonly Dictionary<string, string> _bindings = new Dictionary<string, string>();
        object _bindingContext;
        bool _ownBindingContext;

        public object BindingContext
        {
            get { return _bindingContext; }
            set
            {
                _ownBindingContext = true;
                SetBindingContext(value);
            }
        }

        /// <summary>
        /// 子元素继承 BindingContext
        /// </summary>
        protected virtual IEnumerable<BindableObject> BindingChildren => new BindableObject[0];

        internal void InheritBindingContext(object value)
        {
            if (!_ownBindingContext)
                SetBindingContext(value);
        }

        void SetBindingContext(object value)
        {
            _bindingContext = value;
            ApplyBindings();
            OnBindingContextChanged();
            foreach (var child in BindingChildren)
                child?.InheritBindingContext(value);
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        public void SetBinding(BindableProperty property, string path)
        {
            _bindings[property.PropertyName] = path;
            ApplyBindings();
        }

        public void SetBinding(BindableProperty property, Binding binding)
        {
            SetBinding(property, binding.Path);
        }

        void ApplyBindings()
        {
            if (_bindingContext == null)
                return;
            // Only a plain property name resolves, so a dotted path finds nothing and is skipped.
            // Source changes are not observed either, whereas Xamarin.Forms follows dotted paths
            // and updates on PropertyChanged.
            foreach (var binding in _bindings)
            {
                var source = _bindingContext.GetType().GetProperty(binding.Value);
                if (source != null)
                    SetValue(binding.Key, source.GetValue(_bindingContext));
            }
        }

        void SetValue(string name, object value)
        {
            var info = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (info != null)
            {
                if (value != null && !info.PropertyType.IsInstanceOfType(value))
                {
                    if (info.PropertyType == typeof(string))
                        value = value.ToString();
                    else if (info.PropertyType == typeof(ImageSource))
                        value = ImageSource.FromFile(value.ToString());
                    else
                        value = Convert.ChangeType(value, Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType);
                }
                info.SetValue(this, value);
            }
        }
    }

    public class Element : BindableObject
    {
        public Element Parent { get; set; }
        public string ClassId { get; set; }
    }

    /// <summary>
    /// 子元素集合：加入时设置 Parent
    /// </summary>
    public class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element _owner;

        public ElementCollection(Element owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            if (item != null)
                item.Parent = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            if (item != null)
                item.Parent = _owner;
            base.SetItem(index, item);
        }
    }

    public class Style
    {
        public IList<Setter> Setters { get; } = new List<Setter>();

        public Style(Type targetType)
        {
        }
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }
}
