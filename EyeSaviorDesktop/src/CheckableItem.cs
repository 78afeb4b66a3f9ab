/*
 * Holds one value with a bindable Checked flag; both properties raise change notifications through
 * SetProperty.
 */
using Prism.Mvvm;

namespace EyeSaviorDesktop
{
    public class CheckableItem<T> : BindableBase
    {
        public bool Checked
        {
            get => _checked;
            set => SetProperty(ref _checked, value);
        }

        public T Item
        {
            get => _item;
            set => SetProperty(ref _item, value);
        }

        private bool _checked;
        private T _item;

        public CheckableItem()
        {
        }

        public CheckableItem(T item)
        {
            _item = item;
        }
    }
}
